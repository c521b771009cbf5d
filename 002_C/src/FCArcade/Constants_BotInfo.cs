/*
 * Widget ids for the generic item and buff display, plus a minimum bot cash amount and a bot
 * purchase amount.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        /* GUI Id mappings for generic buff display */
        public const int GUI_ITEM_BG = 0x0B65677D;
        public const int GUI_ITEM_ICON = 0x0847B4C2;
        public const int GUI_LBL_ITEM_TITLE = 0x06E50A97;
        public const int GUI_LBL_ITEM_DESC = 0x0469A755;
        public const int GUI_DIVIDER = 0x05E2FB92;
        public const int GUI_LBL_ITEM_POINTS = 0x039DE772;

        /// <summary>
        /// Both are plain integers; this file gives no unit for either.
        /// </summary>
        public const int MIN_BOT_CASH = 300;
        public const int BOT_BUY = 50;
    }
}
