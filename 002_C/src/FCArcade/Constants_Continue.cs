namespace FCArcade
{
    internal static partial class DefineConstants
    {        
        /// <summary>
        /// This is in milliseconds per state, whereas CONTINUE_TIMEOUT below counts per-second
        /// calls.
        /// </summary>
        public const int CONTINUE_FADE_TIME = 4000;//4 Seconds in each continue state
        public const int CONTINUE_TIMEOUT = 10;//Called per second, aborts
    }
}
