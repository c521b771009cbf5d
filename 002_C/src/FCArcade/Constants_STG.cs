/*
 * Colour table sizes for stages and for the infinite-mode hues.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        #region Far East
        public const int NUM_STAGE_COLOURS = 10;
        #endregion
        public const int NUM_INF_HUES = 5;
        public const int NUM_INF_HUE_VARIANTS = 4;
        /// <summary>
        /// This is derived from the two values above: 5 hues times 4 variants gives 20 colours.
        /// </summary>
        public const int NUM_INF_COLOURS = (NUM_INF_HUES * NUM_INF_HUE_VARIANTS);
    }
}
