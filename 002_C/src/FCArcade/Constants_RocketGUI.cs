/*
 * A wait widget id, intro timings, a leveling debug switch, and a duration for each leveling
 * transition step.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        public const int GUI_WAIT = 0x0990250F;

        //Intro
        public const int SLIDE_WAIT_TIME = 800;
        public const int NEXT_WAIT_TIME = 150;
        public const int BOT_DIST = 140;

        /// <summary>
        /// This is a plain int switch that is set to 0 here.
        /// </summary>
        public const int DEBUG_LEVELING = 0;

        //Transition
        public const int GLOW_SCORE_TIME = 500;
        public const int GLOW_LINK_TIME = 200;
        public const int GLOW_BAR_TIME = 200;
        public const int GLOW_FADE_TIME = 400;
        public const int CRYSTAL_IN_TIME = 400;
        public const int CRYSTAL_CHARGE_TIME = 800;
        public const int CRYSTAL_ZAP_TIME = 1200;
        /// <summary>
        /// XP_GAIN uses 999999, far above every other step, the same value as the XP_GAIN_STATE
        /// entry in g_nStateTime.
        /// </summary>
        public const int XP_GAIN_TIME = 999999;
        public const int XP_FULL_TIME = 500;
        public const int LEVEL_UP_TIME = 500;
        public const int LEVEL_SHINE_TIME = 800;
        public const int LEVEL_INFO_IN_TIME = 500;
        public const int LEVEL_INFO_WAIT_TIME = 2000;
        public const int LEVEL_INFO_FADE_TIME = 200;
        /// <summary>
        /// LEVEL_DONE and NEXT_BOT last only 1.
        /// </summary>
        public const int LEVEL_DONE_TIME = 1;
        public const int XP_DONE_TIME = 500;
        public const int SCALE_TIME = 150;
        public const int NEXT_BOT_TIME = 1;
    }
}
