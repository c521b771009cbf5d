using System;

namespace FCArcade
{
    // one game in the score history (Profile.m_pScoreHistory)
    public class ScoreInfo
    {
        public ulong nScore;
        public ulong nCoins;
        public int nDate;                       // seconds from the epoch, -1 or 0 when empty
        public int nTime;                       // game length in ms
        public int nShips;                      // planes landed
        public short nStage;
        public short nProgress;                 // stage progress in percent
        public short nMothership;
        /// <summary>
        /// Three entries, one per bot slot, allocated with each instance.
        /// </summary>
        public int[] nBots = new int[3];        // equipped bots, -1 for none
        public bool bSynced;
    }
}
