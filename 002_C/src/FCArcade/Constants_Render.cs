/*
 * A rank blink time and a set of integer options for monitor placement.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        /*Plane Rendering */
        public const int RANK_BLINK_TIME = 500;

        //Option for movemonitorto
        public const int MONITOR_CENTER = 1;
        /// <summary>
        /// MONITOR_CLIP and MONITOR_AREA are both 0, so the two cannot be told apart by value.
        /// </summary>
        public const int MONITOR_CLIP = 0;
        public const int MONITOR_WORKAREA = 2;

        public const int MONITOR_AREA = 0;
    }
}
