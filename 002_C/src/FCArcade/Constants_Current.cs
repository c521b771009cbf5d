/*
 * Save-slot keys, game identity, achievement name strings and array component indexes for the
 * rocket game. Everything here is a compile-time constant that other code reads by name. Nothing
 * is computed, so editing a value changes only the places that reference it.
 */
using System;

namespace FCArcade
{
    internal static partial class DefineConstants
    {

        public const int MAX_RESTORE_DEVICES = 3;
        /// <summary>
        /// The two save keys are short, distinct strings, "sy" and "pf", so the system data and the
        /// profile data never share a key.
        /// </summary>
        public const string SAVE_SYSTEM = "sy";
        public const string SAVE_PROFILE = "pf";

        /**** Default values for render functions *******/
        public const float DEFAULT_INDICATOR_OFFSET = 2.0f;

        /**** Game configuration *********************************************************/
        public const string APP_NAME = "FCRocket";
        /// <summary>
        /// The game id and version are unsigned, so any value they are compared against or written
        /// with must also be treated as uint.
        /// </summary>
        public const uint FCR_GAME_ID = 9;
        public const uint FCR_GAME_VERSION = 1124;


        /* Leaderboard Achievements */
        #region Leaderboard Achievements
        public const int MAX_BOT_VISITORS = 10;

        /// <summary>
        /// The constant names do not always match their string values. For example, QUICK_SMART
        /// holds "Finger_Zinger" and STAGE_9 holds "Edge_of_the_Universe". Go by the string value
        /// when matching an achievement id, not by the constant's name.
        /// </summary>
        public const string CC_ACHIEVEMENT_LAND_1000 = "Land_1000";
        public const string CC_ACHIEVEMENT_LAND_10000 = "Land_10000";
        public const string CC_ACHIEVEMENT_QUICK_SMART = "Finger_Zinger";
        public const string CC_ACHIEVEMENT_FULL_SCREEN_AHEAD = "Full_Screen_Ahead";
        public const string CC_ACHIEVEMENT_POINTY_PLANE_1 = "Pointy_Plane_1";
        public const string CC_ACHIEVEMENT_POINTY_PLANE_2 = "Pointy_Plane_2";
        public const string CC_ACHIEVEMENT_MALT_RUNWAY_1 = "Malt_Runway_1";
        public const string CC_ACHIEVEMENT_MALT_RUNWAY_2 = "Malt_Runway_2";
        public const string CC_ACHIEVEMENT_PROFESSIONAL_PILOT = "Professional_Pilot";
        public const string CC_ACHIEVEMENT_EXPERT_PILOT = "Expert_Pilot";
        public const string CC_ACHIEVEMENT_MASTER_PILOT = "Master_Pilot";
        public const string CC_ACHIEVEMENT_PROCRASTINATOR = "Procrastinator";
        public const string CC_ACHIEVEMENT_CATCH_THEM_ALL = "Catching_Them_All";
        public const string CC_ACHIEVEMENT_MAX_THEM_ALL = "Maxing_Them_All";
        public const string CC_ACHIEVEMENT_CERTIFIED_PILOT = "Certified_Pilot";
        public const string CC_ACHIEVEMENT_EXPLORER = "Explorer";
        public const string CC_ACHIEVEMENT_STAGE_9 = "Edge_of_the_Universe";
        public const string CC_ACHIEVEMENT_STAGE_21 = "The_Fourth_Dimension";

        #endregion
        /* Define for read/write array indexes */
        #region Array indexes
        public const int X = 0;
        /// <summary>
        /// There are three naming sets for the same indexes 0 to 3. Y, J and G all select index 1
        /// of a four-element array, and W, L and A all select index 3. Only the names differ, not
        /// the slot.
        /// </summary>
        public const int Y = 1;
        public const int Z = 2;
        public const int W = 3;
        public const int I = 0;
        public const int J = 1;
        public const int K = 2;
        public const int L = 3;
        public const int R = 0;
        public const int G = 1;
        public const int B = 2;
        public const int A = 3;
        #endregion
    }
}
