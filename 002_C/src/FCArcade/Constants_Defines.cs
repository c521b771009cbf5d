/*
 * Game-mode counts and flags, runway tolerances, map property codes, plane and projectile UIDs,
 * and score timings. GF values are bit flags that can be combined with OR. UIDs are plain integers
 * grouped by game mode. Several groups reuse the same numbers, so a UID alone does not identify
 * one kind of object.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        /// <summary>
        /// There are four modes, numbered 0 to 3. The leaderboard range runs from 1 to 3 inclusive,
        /// so mode 0 falls outside it.
        /// </summary>
        public const int GAME_MODE_NUM = 4;
        public const int FIRST_LB_GAME_MODE = 1;
        public const int LAST_LB_GAME_MODE = 3;

        /// <summary>
        /// Each flag is a single bit, starting at bit 1: INFINITE is 2, ODYSSEY is 4, and so on up
        /// to STARDUST at 512. Bit 0 is never used.
        /// </summary>
        public const int GF_INFINITE = (1 << 1);
        public const int GF_ODYSSEY = (1 << 2);
        public const int GF_RESCUE = (1 << 3);
        public const int GF_WAR = (1 << 4);
        public const int GF_BLITZ = (1 << 5);
        public const int GF_SNAKES = (1 << 6);
        public const int GF_ONETOUCH = (1 << 7);
        public const int GF_ASTEROIDS = (1 << 8);
        public const int GF_STARDUST = (1 << 9);
        /// <summary>
        /// GF_ALL refers to GF_SIMPLE before it is declared. C# resolves constants regardless of
        /// their order in the file. GF_SIMPLE already contains SNAKES, ASTEROIDS and STARDUST, so
        /// both come to 2+4+...+512 = 1022 (0x3FE).
        /// </summary>
        public const int GF_ALL = (GF_SIMPLE | GF_SNAKES | GF_ASTEROIDS | GF_STARDUST);
        public const int GF_SIMPLE = (GF_INFINITE | GF_ODYSSEY | GF_RESCUE | GF_WAR | GF_BLITZ | GF_SNAKES | GF_ONETOUCH | GF_ASTEROIDS | GF_STARDUST);


        /// <summary>
        /// The value is stored squared, 16*16 = 256, so it can be compared directly with a squared
        /// distance without taking a square root.
        /// </summary>
        public const float RUNWAY_DIST_TOLERANCE_SQUARED = (16 * 16);
        public const int RUNWAY_ANGLE_TOLERANCE = 45;

        public const int HIGHLIGHT_COUNT = 45;
        public const int NUM_BOTS = 14;
        public const int NUM_SHIPS = 16;
        
        /// <summary>
        /// Property codes are not contiguous: spawn is 1, turret is 2 and runway is 101.
        /// </summary>
        public const int MAP_PROP_SPAWN = 1;
        public const int MAP_PROP_TURRET = 2;
        public const int MAP_PROP_RUNWAY = 101;

        public const int NUM_THEMES = 7;
        
        //Plane Names/UIDS
        public const int UID_ASTEROID = 0;
        /// <summary>
        /// The UIDs skip numbers and are not in order. For example, FAST_YELLOW is 42 while its
        /// neighbours sit between 1 and 18. Only the exact values matter.
        /// </summary>
        public const int UID_SLOW_GREEN = 1;
        public const int UID_SLOW_YELLOW = 2;
        public const int UID_SLOW_RED = 3;
        public const int UID_FAST_RED = 4; 
        public const int UID_FAST_GREEN = 5;
        public const int UID_BULLET = 6;
        public const int UID_CARRIER = 9;
        public const int UID_FAST_YELLOW = 42;
        public const int UID_SNAKE = 11;
        public const int UID_SMALL_SNAKE = 12;
        public const int UID_SMALL_SNAKE2 = 10;
        public const int UID_PARASITE = 18;
        public const int UID_SPLITTER = 13;
        public const int UID_SPLITTER_ALT = 33;
        public const int UID_SHOOTER = 14;
        public const int UID_DROPPER = 15;
        public const int UID_DRONE = 16;
        public const int UID_DRONE_ALT = 36;
        public const int UID_PLAYER_MISSILE = 61;
        public const int UID_BOSS_MISSILE = 66;
        public const int UID_CARGO_MONEY = 71;
        public const int UID_CARGO_MISSILE = 72;
        public const int UID_SPACE_COIN = 73;
        /// <summary>
        /// Written in hex, the four bonus UIDs are 100 to 103.
        /// </summary>
        public const int UID_BONUS_1 = 0x64;
        public const int UID_BONUS_2 = 0x65;
        public const int UID_BONUS_3 = 0x66;
        public const int UID_BONUS_4 = 0x67;

        /// <summary>
        /// The rescue UIDs 61 to 63 overlap other groups. 61 is also PLAYER_MISSILE and
        /// WAR_SHIP_MISSILE.
        /// </summary>
        public const int UID_RESCUE_PERSON_GREEN = 61;
        public const int UID_RESCUE_PERSON_YELLOW = 62;
        public const int UID_RESCUE_PERSON_RED = 63;

        //We decided to borrow snakes for our own ships
        public const int UID_SNAKES_SLOW_GREEN = 1;
        /// <summary>
        /// These reuse the base plane values 1 to 5 and 42. LONG_YELLOW is 6, which is the same as
        /// UID_BULLET.
        /// </summary>
        public const int UID_SNAKES_SLOW_YELLOW = 2;
        public const int UID_SNAKES_SLOW_RED = 3;
        public const int UID_SNAKES_FAST_RED = 4;
        public const int UID_SNAKES_FAST_GREEN = 5;
        public const int UID_SNAKES_LONG_YELLOW = 6;
        public const int UID_SNAKES_FAST_YELLOW = 42;


        //first and second army enemies
        public const int UID_WAR_SHOOTER = 1;
        /// <summary>
        /// The war enemies 1 to 5 take the same numbers as the base planes SLOW_GREEN through
        /// FAST_GREEN.
        /// </summary>
        public const int UID_WAR_LASERER = 2;
        public const int UID_WAR_LAUNCHER = 3;
        public const int UID_WAR_DROPPER = 4;
        public const int UID_WAR_TURRET = 5;
        //Projectiles
        public const int UID_WAR_BULLET = 30;
        /// <summary>
        /// The war projectiles sit in a separate block, 30 to 32.
        /// </summary>
        public const int UID_WAR_MISSILE = 31;
        public const int UID_WAR_MINE = 32;
        //Cargos
        public const int UID_WAR_SHIP_MISSILE = 61;
        /// <summary>
        /// The cargo values 72 and 73 are the same as UID_CARGO_MISSILE and UID_SPACE_COIN in the
        /// base group.
        /// </summary>
        public const int UID_WAR_CARGO_MISSILE = 72;
        public const int UID_WAR_SPACE_COIN = 73;
        public const int UID_WAR_SATELLITE = 80;
        /// <summary>
        /// The stardust UIDs are 50 and 51. They do not collide with any other UID in this file.
        /// </summary>
        public const int UID_STARDUST_1 = 50;
        public const int UID_STARDUST_2 = 51;

        //Score
        #region Score
        public const int SCORE_BUFFER_SIZE = 20;
        #endregion
        /// <summary>
        /// All five timings below are in milliseconds, as their own comments say. For example, the
        /// score bounce waits 100 ms and then runs for 600 ms.
        /// </summary>
        public const int LEADERBOARD_RESULT_SWITCH_DELAY = 4000; //miliseconds
        public const int FIREWORK_DURATION = 1500; //miliseconds
        public const int FIREWORK_COOLDOWN = 5000; //miliseconds
        public const int SCORE_FLIP_TIME = 50; //miliseconds
        public const int SCORE_BOUNCE_WAIT = 100; //miliseconds
        public const int SCORE_BOUNCE_TIME = 600; //miliseconds
        public const int SCORE_SPARKLE_SIZE = 15;//pixels
        /// <summary>
        /// These are plain integers. No unit is given in this file.
        /// </summary>
        public const int COINS_INTERVAL = 200;
        public const int COINS_PER_TOKEN = 1;
    }
}
