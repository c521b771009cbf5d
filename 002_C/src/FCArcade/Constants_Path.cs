/*
 * Path length limit, resampling parameters and three end-of-path behaviours.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        /* Path defines */
        #region Path
        public const int MAX_PATH_LENGTH = 128;
        /// <summary>
        /// Resampling uses a step length of 8 together with a minimum angle.
        /// </summary>
        public const float RESAMPLE_LENGTH = 8;
        public const float RESAMPLE_MIN_ANGLE = 171.88734f;
        /// <summary>
        /// There are three end modes, 0 to 2: stop, bounce and loop.
        /// </summary>
        public const int PATH_END_STOP = 0;
        public const int PATH_END_BOUNCE = 1;
        public const int PATH_END_LOOP = 2;
        #endregion
    }
}
