/*
 * Buffer lengths, sentinel ids, frame tick times and single-bit masks shared across the game.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        public const int MAX_EXE_NAME_LEN = 1024;
        public const int MAX_BUILD_STR_LEN = 256;
        public const int STR_LEN = 256;
        /// <summary>
        /// NO_ID and NONE are both -1. INVALID_ID is -2 and differs from both, so a test for -1
        /// never matches it.
        /// </summary>
        public const int NO_ID = -1;
        public const int INVALID_ID = -2;
        public const int NONE = -1;
        /// <summary>
        /// 1000/60 is about 16.67 ms, which is written here as 17.
        /// </summary>
        public const int TICK_TIME_HIGH_END = 17;//typically 60fps
        /// <summary>
        /// This uses integer division, so 1000/30 gives 33, not 33.33.
        /// </summary>
        public const int TICK_TIME_LOW_END = 1000/30;

        /// <summary>
        /// Each BIT_nn equals 1 &lt;&lt; nn. For example, BIT_04 is 16 and BIT_10 is 1024.
        /// </summary>
        public const int BIT_00 = 1 << (0);
        public const int BIT_01 = 1 << (1);
        public const int BIT_02 = 1 << (2);
        public const int BIT_03 = 1 << (3);
        public const int BIT_04 = 1 << (4);
        public const int BIT_05 = 1 << (5);
        public const int BIT_06 = 1 << (6);
        public const int BIT_07 = 1 << (7);
        public const int BIT_08 = 1 << (8);
        public const int BIT_09 = 1 << (9);
        public const int BIT_10 = 1 << (10);
        public const int BIT_11 = 1 << (11);
        public const int BIT_12 = 1 << (12);
        public const int BIT_13 = 1 << (13);
        public const int BIT_14 = 1 << (14);
        public const int BIT_15 = 1 << (15);
        public const int BIT_16 = 1 << (16);
        public const int BIT_17 = 1 << (17);
        public const int BIT_18 = 1 << (18);
        public const int BIT_19 = 1 << (19);
        public const int BIT_20 = 1 << (20);
        public const int BIT_21 = 1 << (21);
        public const int BIT_22 = 1 << (22);
        public const int BIT_23 = 1 << (23);
        public const int BIT_24 = 1 << (24);
        public const int BIT_25 = 1 << (25);
        public const int BIT_26 = 1 << (26);
        public const int BIT_27 = 1 << (27);
        public const int BIT_28 = 1 << (28);
        public const int BIT_29 = 1 << (29);
        public const int BIT_30 = 1 << (30);
        /// <summary>
        /// Shifting 1 into bit 31 of an int sets the sign bit. BIT_31 is therefore int.MinValue
        /// (-2147483648), which is negative. Test it with != 0, not &gt; 0.
        /// </summary>
        public const int BIT_31 = (1 << (31));
    }
}
