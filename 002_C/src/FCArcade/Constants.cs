using System;
using System.Linq;
using System.Text;

namespace FCArcade
{
    static partial class DefineConstants
    {
        /// <summary>
        /// Each MIN/MAX pair bounds a random range, so keep MIN at or below MAX.
        /// </summary>
        public const float MSD_CONFETTI_MIN_SPEED = 75.200005f;
        public const float MSD_CONFETTI_MAX_SPEED = 185.2998f;
        public const float MSD_CONFETTI_MIN_SCALE = 0.3f;
        public const float MSD_CONFETTI_MAX_SCALE = 1.2f;
        /// <summary>
        /// MIN and MAX alpha are both 1, so the range collapses and every piece is fully opaque.
        /// </summary>
        public const float MSD_CONFETTI_MIN_ALPHA = 1;
        public const float MSD_CONFETTI_MAX_ALPHA = 1;
        public const int MSD_CONFETTI_MIN_ANIM_INTERVAL = 50;
        public const int MSD_CONFETTI_MAX_ANIM_INTERVAL = 100;
        public const int MSD_CONFETTI_SPAWN_INTERVAL = 25;
        public const int MSD_CONFETTI_ANGLE_Y = 20;
        public const int MSD_CONFETTI_ANGLE_X = 30;
        public const int MSD_CONFETTI_FINAL_ANGLE_X = 30;
        public const int MSD_CONFETTI_FINAL_ANGLE_Y = 20;
        public const int MSD_BENCHMARK_NUM_TYPES = 10;
        public const int MSD_BENCHMARK_NUM_PLANES = 32;
        public const float MSD_STAGETIME_SCALE = 1;
        public const int MSD_STAGETIME_MAX = 0;
        public const int MSD_SNAKE_LENGTH = 8;
        public const float MSD_SNAKE_GAP = 25;
        public const float MSD_BACKGROUND_SPEED = 0.39f;
        public const float MSD_BACKGROUND_INC = 0.015f;
        /// <summary>
        /// Start lives and lives count are separate constants with the same value (3), so changing
        /// one does not change the other.
        /// </summary>
        public const int MSD_START_LIVES = 3;
        public const int MSD_NUM_LIVES = 3;
        public const int MSD_PAUSER_TIME = 10;
        public const float MSD_GUI_EDIT_ALPHA = 0.5f;
        public const float MSD_GUI_FAKE_OFFSET_X = 0;
        public const float MSD_GUI_FAKE_OFFSET_Y = 0;
        public const int MSD_SPEED_MULTIPLY = 1;
        public const int MSD_SETTING_SPACING = 40;
        /* *************************************************** */
        public const int RAND_MAX = 65536;
        //Save file checksum
        public const int GAME_SAVE_MAGIC = 0x0F00D101;
        public const int GAME_SAVE_VERSION = 126;
        //Timings
        public const int HAND_WAIT = 2000;//Time until player is expected to act
        public const int HAND_TIME = 1500;//Speed of hand appearing

        /// <summary>
        /// Every warning phase time below is less than WARNING_DURATION (2000 ms).
        /// </summary>
        public const int WARNING_DURATION = 2000;//Time line is active
        public const int WARNING_LINE_CONVERGE_TIME = 400;//Time for line to appear
        public const int WARNING_LINE_SHRINK_TIME = 1200;//Time for lines to shrink
        public const int WARNING_FADE_TIME = 1600;//Time for line to fade out
        
        public const int TIP_MSG_TIME = 2000;//Speed of tip messages fading in/out
        public const int TIP_MIN_TIME = 6000;//Time between tip messages
        
        /// <summary>
        /// BOT_OUT_TIME equals BOT_IN_TIME plus BOT_STAY_TIME (500 + 1500 = 2000).
        /// </summary>
        public const int BOT_IN_TIME = 500;
        public const int BOT_STAY_TIME = 1500;
        public const int BOT_OUT_TIME = 2000;
        
        /// <summary>
        /// TRANSITION_HALF is half of this value (3000 / 2 = 1500) but is not derived from it, so
        /// edit both together.
        /// </summary>
        public const int BONUS_RUNWAY_TRANSITION_TIME = 3000;
        public const int TRANSITION_HALF = 1500;
        public const int MAX_TOUCHES = 3;
        public const float MOTHERSHIP_OUTSIDE_RIGHT = 350;
        public const float MOTHERSHIP_OUTSIDE_LEFT = -500;
        public const int MAX_WARNINGS = 10;
        public const int MAX_RUNWAY_ARROW_DISPLAY = 8;
        public const int MAX_OGLE_PUPILS = 5;
        public const int CLEAR_TIME = 5000;//Delay to overclear screen after regained control
        /// <summary>
        /// 30000 ms is 30 seconds.
        /// </summary>
        public const int DEATH_EASE_IN_TIME = 30000;//Time to ease up before player dies

        //Gui Ids
        public const int GUI_SLOT_BG = 0x0BA8B1ED;
        public const int GUI_SLOT_BOT = 0x097C3D29;
        public const int GUI_SLOT_PLUS = 0x037E607C;
        public const int GUI_SLOT_PRICE = 0x070E441F;
        public const int GUI_LBL_SLOT_PRICE = 0x016C4DD5;
        public const int GUI_SLOT_RING = 0x037F6B88;
        public const int GUI_BTN_SLOT_EQUIP = 0x027222EE;
        public const int GUI_BOT_LABEL = 0x07BC6E49;
        public const int GUI_BTN_SLOT_CLOUD = 0x024B1C01;
        public const int GUI_BTN_SLOT_UNEQUIP = 0x08413DD7;
        public const int GUI_BOT_LABEL_BG = 0x044E72FE;
        public const int GUI_BOT_LABEL_NAME = 0x02719E21;
        public const int GUI_BTN_BOT_LABEL_INFO = 0x044E7E78;
        public const int GUI_BOT_LABEL_XP = 0x044E75DD;

        public const int NUM_CURRENCY = 3;
		
        //Stats Save File
        public const int HISTORY_SAVE_MAGIC = 0x0376F762;
        public const int HISTORY_SAVE_VERSION_RELEASE_1 = 7;
		public const int HISTORY_SAVE_VERSION = 8;
        public const int MAX_HISTORY_VALUES = 50;
        
        public const int TELEMETRY_SAVE_MAGIC = 0x48911011;
        public const int TELEMETRY_SAVE_VERSION = 1;
        
        //Value types
        public const int VAR_SAVE = 0;
        public const int VAR_NAME = 1;
		
        //Plane constants
        public const float PLANE_TOUCH_TOLERANCE_SQUARED = 32*32;//Distance to start runway

        public const int MIN_SPAWN_WAIT = 2000;//How long a item stays in spawn without further spawning in that position
        public const int SPAWN_COLLISION_IMMUNITY = 1200;//How long a item entering directly from spawn is immune to other items
        public const int SPAWN_ENTRY_IMMUNITY = 400;//Delay in initial spawning immunity
        public const int SPAWN_ENTRY_TIME = 2000;//Delay between spawns at game start (converging lines)
        public const int UNKWOWN_ENTRY_TIME = -10000;//-10000 Special case to prevent error in plane age during start from overflow
        public const int PATH_HIGHLIGHT_TIME = 700;//Time Path is highlighted - bright white coming in
        public const int PATH_FADE_TIME = 400;//Time Path is faded - highlight dim coming out
        
        public const int NUM_PLANE_RANKS = 8;
        public const int MAX_PLANE_HEALTH = 3;
        public const float COIN_SPEED_MULTIPLIER = 4.0f;
        //WGUI specific define constants
        public const int GUI_BTN_CLOSE = 0x00FD77C5;
        public const int GUI_FRAME = 0x0D1FC930;
        public const int GUI_GLOW = 0x09878E93;
        public const int GUI_XP_FRAME = 0x0F69CA52;
        public const int GUI_XP_FILL = 0x09F7C05C;
        public const int GUI_IMG_RECHARGE_GLOW = 0x01E457C3;
        public const int GUI_BTN_BATTERY = 0x101AA7CC;
        public const int GUI_BATTERY = 0x070424F5;
        public const int GUI_LBL_ENERGY = 0x06CBCA0C;
        public const int GUI_LBL_CHARGE = 0x01B2B42C;
        public const int GUI_LBL_TOTAL_XP = 0x0AEE622A;
        public const int GUI_LBL_TITLE = 0x0D29CEE6;
        public const int GUI_LBL_LEVEL = 0x0C96E0FC;
        public const int GUI_SCROLL_DESC = 0x01D91692;
        public const int GUI_LBL_DESC = 0x0F0D0003;
        public const int GUI_IMG_BUFF = 0x09F25A42;
        public const int GUI_BOT_CLOUD = 0x071FD340;
        public const int GUI_NEXT = 0x098B4899;
        public const int GUI_LBL_NEXT_TITLE = 0x0C647FA1;
        public const int GUI_LBL_NEXT = 0x0F127C83;
        public const int GUI_CURRENCY = 0x00F84A6E;
        public const int STAGE_FADE_START = 100;
        public const int STAGE_FADE_IN = 200;
        public const int STAGE_FADE_OUT = 1500;
        public const int STAGE_FADE_END = 2500;

        public const int MAX_BOT_LEVEL = 10;//Used for splitting level to XP (10<<1)
        //Time to recharge batteries/crystals
        public const int BOT_RECHARGE_TIME = 3600;//One Hour (60*60)
        public const int SCORE_PER_XP = 10;//Every 10 pts is a xp

        //Strings in bot info
        public const int BOT_TEXT_TITLE = 0;
        public const int BOT_TEXT_SIMPLE = 3;
        public const int BOT_TEXT_DESC = 1;
        public const int BOT_TEXT_NEXT = 2;
        public const int BOT_TEXT_USE = 4;
        
        //SAVE DEFINES
        public const int GAME_VERSION = 0x00000001;
        //Default music
        public const string DEFAULT_MUSIC = "sound/music_game.mp3";
        public const string SHOP_MUSIC = "sound/music_shop.mp3";
        public const int LOOP_MUSIC_DELAY = 90000;//If a sound is playing, wait 1-and-a-half mins before interupting it
        public const int EVENT_TIME = 2000;//Milliseconds between event sounds being played.
        //QuickshopGUI
        public const int GUI_QUICKSHOP_OK = 12;
        public const int GUI_QUICKSHOP_CANCEL = 13;

        public const int FONT_EFFECT_OFFSET = 8;

        //Bot shop defines
        public const uint KEY_SIZE = 21+4+4;//21 bytes for the Guid in a .net environment + 4 bytes for sale starting time + 4 for ending
        /// <summary>
        /// Totals 12 bytes (4 + 4 * 2).
        /// </summary>
        public const uint BRD_HEADER_SIZE = 4+(4*2);//4 bytes magic, 4 bytes version, 4 bytes for number of enteries
        public const float BOT_GAP = 120;
        //Bot & Crystal info
        public const bool ENABLE_MOTHERSHIP_SELECTION = true;
        //Other
        public const float BILLBOARD_GAP = 0.6f;
        public const int BILLBOARD_BUY = 50;
        public const int BORED_TIMEOUT = 3000;
        
        public const int STAGE_SCROLL_FONT = 2;
        public const int MIN_SKIP_TIME = 1000;
        public const float BOX_W = 220;
        public const float BOX_H = 36;

        public const int GUI_ACHIEVEMENT_ICON = 0x04FCEFE0;
        public const int GUI_ACHIEVEMENT_TITLE = 0x091AAE1B;
        public const int GUI_ACHI_BG = 0x0FF86CE8;

        //Friend Achievements
        public const int MAX_ICONS = 3;

        public const int GUI_LBL_FRIEND_RANKING = 0x040FC88B;
        public const int GUI_IMG_FRIEND_PHOTO = 0x03397A00;
        public const int GUI_LBL_FRIEND_NAME = 0x0F126A05;
        public const int GUI_LBL_FRIEND_SCORE = 0x0D1457A0;
        public const int GUI_BTN_FRIEND_DETAIL = 0x05906F79;
        public const int GUI_BTN_FRIEND_SCROLLFRAME = 0x05098294;
        /**** Baseclass ************************************************/
        public const float PI = (float)(Math.PI);
        public const float PI2 = (float)(Math.PI * 2.0);
        public const int NUM_SPARKS = 4;
        public const int TIP_WAIT_TIME = 5000;
        public const int TIP_FADE_IN_TIME = 6500;
        public const int TIP_FADE_OUT_TIME = 8000;
        public const int OK_WAIT_TIME = 3000;
        public const int RADAR_SPIN_TIME = 2500;
        public const int SHIP_SPIN_TIME = 20000;
		/// <summary>
		/// Math.Abs throws OverflowException for int, long, sbyte and short when given MinValue,
		/// because its positive form does not fit.
		/// </summary>
		public static decimal ABS(decimal x) {return Math.Abs(x);}
		public static double ABS(double x) {return Math.Abs(x);}
		public static float ABS(float x) {return Math.Abs(x);}
		public static int ABS(int x) {return Math.Abs(x);}
		public static long ABS(long x) {return Math.Abs(x);}
		public static sbyte ABS(sbyte x) {return Math.Abs(x);}
		public static short ABS(short x) {return Math.Abs(x);}
		/// <summary>
		/// x is evaluated once. int and long products wrap silently unless checked. sbyte and short
		/// are squared as int and then truncated: SQR((sbyte)12) = 144, which casts to -112.
		/// </summary>
		public static decimal SQR(decimal x) {return x*x;}
		public static double SQR(double x) {return x*x;}
		public static float SQR(float x) {return x*x;}
		public static int SQR(int x) {return x*x;}
		public static long SQR(long x) {return x*x;}
		public static sbyte SQR(sbyte x) {return (sbyte)(x*x);}
		public static short SQR(short x) {return (short)(x*x);}
        /**** Rocket **********************************************************/
        #region Bot Defines

        public static Vec2D BOT_CLOUD_OFFSET = new Vec2D(-45, 58);
        public static int MAX_VALUE_NAME_LENGTH = 32;
        #endregion
        
        /// <summary>
        /// These initializers run when the class's static fields or methods are first used, not
        /// when consts are read, so GlobalMembers.g_pEng must be set by then. The screen size is
        /// read once and not updated afterwards.
        /// </summary>
        public static float SCROLL_START = GlobalMembers.g_pEng.getScreenHeight(false) - 70;
        /// <summary>
        /// The shift is integer division by 4: a width of 480 gives 480 - 120 = 360.
        /// </summary>
        public static float VALUE_X = GlobalMembers.g_pEng.getScreenWidth(false) - (GlobalMembers.g_pEng.getScreenWidth(false) >> 2);
        /// <summary>
        /// Integer division by 8: a width of 480 gives 480 - 60 = 420.
        /// </summary>
        public static float DEFAULT_X = GlobalMembers.g_pEng.getScreenWidth(false) - (GlobalMembers.g_pEng.getScreenWidth(false) >> 3);

        #region Util defines
        /// <summary>
        /// The DateTimeKind is Unspecified, not Utc.
        /// </summary>
        public static DateTime Epoch = new System.DateTime(1970, 1, 1);
        #endregion

        /// <summary>
        /// The values 0 to 17 index g_nStateTime, and NUM_LEVELING_STATE is the count (18). Adding
        /// or reordering states means editing that array in the same order.
        /// </summary>
        public enum LevelingState
        {
            GLOW_SCORE_STATE = 0,//Score Gets bigger
            GLOW_LINK_STATE =1,//Way to better battery/crystal
            GLOW_BAR_STATE = 2,//To XP bar
            GLOW_FADE_STATE =3,//Jump back to better battery
            CRYSTAL_IN_STATE =4,//Jump back to crystal
            CRYSTAL_CHARGE_STATE =5,//Crystal recharge
            CRYSTAL_ZAP_STATE =6,//Transfer to energy added to xp bar
            XP_GAIN_STATE =7,//XP being added to bar
            XP_FULL_STATE =8,//XP Completed
            LEVEL_UP_STATE =9,//Level Up Animation
            LEVEL_SHINE_STATE =10,//Level star shine animation after level up
            LEVEL_INFO_IN_STATE =11,//New Level Info display goes
            LEVEL_INFO_WAIT_STATE =12,//Player reads 'cool' new info
            LEVEL_INFO_FADE_STATE =13,//Old info is replaced
            LEVEL_DONE_STATE =14,//Returns to normal state
            XP_DONE_STATE =15,//Sends back an arg back to previous function
            SCALE_DOWN_STATE =16,//Scale Animation for value label
            NEXT_BOT_STATE =17,//Next Bot animation
            NUM_LEVELING_STATE =18//count
        } ;

        /// <summary>
        /// Holds one duration in ms per LevelingState, in enum order, for 18 entries. The values
        /// repeat the *_TIME constants but are not linked to them.
        /// </summary>
        public static int[] g_nStateTime = new int[]{
            500,//GLOW_SCORE_STATE
            200,//GLOW_LINK_STATE
            200,//GLOW_BAR_STATE
            400,//GLOW_FADE_STATE
            400,//CRYSTAL_IN_STATE
            800,//CRYSTAL_CHARGE_STATE
            1200,//CRYSTAL_ZAP_STATE
            999999,//XP_GAIN_STATE
            500,//XP_FULL_STATE
            500,//LEVEL_UP_STATE
            800,//LEVEL_SHINE_STATE
            500,//LEVEL_INFO_IN_STATE
            2000,//LEVEL_INFO_WAIT_STATE
            200,//LEVEL_INFO_FADE_STATE
            1,//LEVEL_DONE_STATE
            500,//XP_DONE_STATE
            150,//SCALE_STATE
            1,//NEXT_BOT_STATE
        };
        
        #region Newly defined constants
        /// <summary>
        /// The int -23769 has its bytes reinterpreted as uint, giving 2^32 - 23769 = 4294943527.
        /// BitConverter uses machine byte order both ways, so the result is the same on any
        /// endianness.
        /// </summary>
        public static uint SAFE_BRD_FILE = BitConverter.ToUInt32(BitConverter.GetBytes(-23769), 0);
        #endregion

        public static int MAX_PARTICLES = 16;
        public static int MAX_PARTICLE_TEXT = 64;



    }
}
