using System;

namespace FCArcade
{
    internal static partial class DefineConstants
    {
    
        /* These definitions control the appearance and timing of the asteroid */
        public const float BOMB_MAX_SCALE = 5.8f;
        #region Satellite
        //Satallite Defines/Tweaks (Asteroids, Onetouch [Plane_Props'Satellite'.cs])

        public const int SATELLITE_USE_CHARGE = 1;
        /// <summary>
        /// Angles here are in degrees, like the per-second angle speeds.
        /// </summary>
        public const float SATELLITE_VIEW_ANGLE = 180;
        public const float SATELLITE_SPEED_COEFF = 1.1f;//reduce to increase view range reduction
        public const float SATELLITE_ACCELERATION = 40.0f;
        public const float SATELLITE_ANGLE_SPEED = 25.0f; //Angle per second
        public const float SATELLITE_CHARGE_SPEED = 80.0f;//Higher = Slower
        public const int SATELLITE_BUFF_MAX = 3;
        public const float SATELLITE_BUFF_SIZE = 0.3f;
        public const float SATELLITE_BUFF_SPEED = 0.2f;
        #endregion
        #region Shooters

        //Shooters
        //This serves as our Swarm shooters for each plane type, then for shooters, lasers and bullets
        public const float SHOOTER_ANGLE = 45;
        public const float SHOOTER_RANGE = 150;
        public const int SHOOTER_AIM_TIME = 1000;//How long the shooter takes to lock on to target
        /// <summary>
        /// Five bullets 250 ms apart span 4 * 250 = 1000 ms from the first to the last.
        /// </summary>
        public const int SHOOTER_BARRAGE_COUNT = 5;//Bullets per barrage
        public const int SHOOTER_BARRAGE_GAP = 250;//250
        public const int SHOOTER_COOLDOWN = 1000;

        //Laser Shooters (Slow/Gapped Shooter)
        public const float LASERER_ANGLE = 60;
        public const float LASERER_RANGE = 150;
        public const int LASERER_AIM_TIME = 1000;
        public const int LASERER_SHOOT_TIME = 1500;
        public const int LASERER_COOLDOWN = 1500;

        //Launcher (Slow, class speed missile)
        public const int LAUNCHER_AIM_TIME = 1500;
        public const float LAUNCHER_MISSILE_AGILITY = 0.3f;

        //Dropper (Slow, Human class speed dropper)
        public const int DROPPER_COOLDOWN = 5000;
        public const float DROPPER_RANGE = 60;

        //Minelayer (Slow, Fast mine layer)
        public const int MINE_ARM_TIME = 1000;//Time Mine takes to arm
        /// <summary>
        /// A mine arms after 1000 ms, and if unharmed it blows at 4000 ms.
        /// </summary>
        public const int MINE_DISARM_TIME = 4000;//Time mine takes to blow if unharmed
        public const int MINE_ALERT_TIME = 1000;//Time mine is in alerted state
        public const float MINE_RANGE = 35;//Proximity of mine

        //Turret
        public const int TURRET_SIEGE_TIME = 1000;//Time turret takes to shut down engines
        public const float TURRET_ANGLE_SPEED = 100;//Degrees per second, only for aiming not animation
        public const float TURRET_RANGE = 150;//Range turret can shoot player plane
        public const int TURRET_COOLDOWN = 2000;
    }
#endregion
    
}
