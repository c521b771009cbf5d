/*
 * Slide and fade speeds, the hint rotation time, and widget ids for the help intro screen.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        /// <summary>
        /// Sliding out is twice as fast as sliding in (2.0 against 1.0), and fading is six times as
        /// fast.
        /// </summary>
        public const float SLIDE_IN_SPEED = 1.0f;
        public const float SLIDE_OUT_SPEED = 2.0f;
        public const float FADE_SPEED = 6.0f;

        /// <summary>
        /// The hint switch time is 3000, which fits the millisecond timings used elsewhere in this
        /// class.
        /// </summary>
        public const int HINT_SWITCH_TIME = 3000;

        /* GUI Mappings for Help Intro*/
        public const int GUI_GRADIENT_TOP = 0x02E2E09A;
        /// <summary>
        /// These are widget ids. The values are opaque integers and must be used exactly as given.
        /// </summary>
        public const int GUI_SLIDE_FRAME_BTM = 0x005FAF82;
        public const int GUI_DOCK = 0x0985F49B;
        public const int GUI_FADE_FRAME_BTM = 0x00B8511F;
        public const int GUI_CRYSTAL_RECESS = 0x083D69A6;
        public const int GUI_WIDGET = 0x02913A30;
        public const int GUI_MR_OGLE = 0x0B330D94;
        public const int GUI_BTN_PLAY = 0x010E6530;
        public const int GUI_BTN_CRYSTAL = 0x01ABA10B;
        public const int GUI_SLIDE_FRAME_TOP = 0x005FFB72;
        public const int GUI_FADE_FRAME_TOP = 0x00B89D0F;
        public const int GUI_SLOT = 0x098E231C;
        public const int GUI_TITLE = 0x0E188187;
        public const int GUI_HINT = 0x09880E0D;
        public const int GUI_BTN_EXIT = 0x01089114;

    }
}
