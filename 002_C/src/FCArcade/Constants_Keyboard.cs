/*
 * Layout sizes, a minimum scroll distance, and the maximum name length for the keyboard screen.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        

        public const float SCROLL_WIDTH = 60;
        public const float BTN_EXIT_HEIGHT = 45;

        public const int MIN_SCROLL_DIST = 30;
        public const int MAX_NAME_LENGTH = 32;
    }
}
