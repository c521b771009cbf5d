/*
 * Game-area size, per-game capacity limits, stage timing and cargo timing.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        #region Game
        //MAX definitions
        public const int MAX_STAGES = 9;
        /// <summary>
        /// The game area is a fixed 480 by 320.
        /// </summary>
        public const int GAME_WIDTH = 480;
        public const int GAME_HEIGHT = 320;
        public const int NUM_PLANES = 32;
        public const int MAX_FLAMES = 3;
        public const int MAX_RUNWAYS = 8;
        public const int MAX_PLANE_TYPES = 32;
        public const int MAX_SPAWN_POINTS = 20;
        public const int MAX_TURRET_POINTS = 12;
        public const int MAX_PHASE_SPAWNS = 12;
        public const int MAX_SPAWN_TYPES = 3;
        public const int MAX_SET_PHASES = 24;
        public const int MAX_SETS = 25;
        /// <summary>
        /// Both callsigns equal NO_ID, which is -1 in Constants_Object.cs. They therefore compare
        /// equal to each other and to any unset id.
        /// </summary>
        public const int CALLSIGN_KYLIE = NO_ID;
        public const int CALLSIGN_SPAWN = NO_ID;
        #endregion
        #region Stage
        public const int MULTIPLIER_RESET_TIME = 1500;
        #endregion
        #region Constants
        /// <summary>
        /// These are written as seconds times 1000, giving 30000 for the cooldown and 25000 for the
        /// lifetime.
        /// </summary>
        public const int CARGO_COOLDOWN = (30 * 1000);
        public const int CARGO_LIFETIME = (25 * 1000);
        #endregion
    }
}
