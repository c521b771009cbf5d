/*
 * Background level offsets per screen, leaderboard score limits and a friend-count threshold.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        #region Textures

        /* Define background offset (numbers of levels more than the first */
        public const float BG_OFFSET_MAIN = 0;
        /// <summary>
        /// The offsets are fractions of a level. Loading uses 3, which equals BG_NUM_LEVELS, while
        /// most other screens sit at 0.5 or 0.7.
        /// </summary>
        public const float BG_OFFSET_MODE = .5f;
        public const float BG_OFFSET_LOADING = 3;
        public const float BG_OFFSET_MORE = .5f;
        public const float BG_OFFSET_STORE = .7f;
        public const float BG_OFFSET_STATS = .7f;
        public const float BG_OFFSET_ACHI = .7f;
        public const float BG_OFFSET_HELP = .7f;
        public const float BG_OFFSET_OPTIONS = .7f;
        public const int BG_NUM_LEVELS = 3;
        #endregion
        #region Memberscore
        /// <summary>
        /// At most 30 scores are kept for display, and 10 are synced.
        /// </summary>
        public const int MAX_LEADERBOARD_SCORES = 30;
        public const int MAX_SYNC_SCORES = 10;
        #endregion
        #region Friend Achievements
        /// <summary>
        /// The threshold is three friends.
        /// </summary>
        public const int ACHIEVE_HIP_CAT_FRIEND_COUNT = 3;
        #endregion
    }
}
