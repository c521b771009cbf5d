/*
 * Keeps a per-mode table of leaderboard entries and turns it into short status and target messages
 * for the game's UI. update is meant to run repeatedly: outside the splash and game scenes it
 * restarts the friend load and the score sync on a timer, and on every call it expires stale
 * entries. syncScore and the friend-list callbacks only flip the started/done flags and
 * timestamps; getLeaderboardString and getNextLeaderboardTarget read those flags, the score table
 * and the saved profile to pick a message. m_nMode and m_nScore are shared state that callers set
 * just before syncScore reads them.
 */
namespace FCArcade {
    /// <summary>Represents a high score in the ColourClash Leaderboard</summary>
    public struct HighScore {
        /// <summary>
        /// A nonzero member id is what marks this entry as occupied; valid() checks nothing else.
        /// </summary>
        public uint nCCMemberId;
        public string sName;
        public uint nAvatarId;
        public bool bPlayer;
        public ulong nScore;
        /// <summary>
        /// Texture handle for the entry's picture, with -1 meaning none is loaded; clear() hands
        /// any other value to the texture manager and resets it to -1.
        /// </summary>
        public int nPic;
        /// <summary>
        /// Defaults to -1; in getLeaderboardString type 5, the number shown is this value plus two.
        /// </summary>
        public int nRank;
        /// <summary>
        /// Read by Leaderboard.update to expire the entry and by GetMemberOrOldestScore to choose
        /// the slot to replace.
        /// </summary>
        public int nLastSyncTime;
        public bool bIsFriend;

        /// <summary>
        /// Every field is set before clear() runs; because nPic is already -1, that clear() call
        /// never unloads a texture.
        /// </summary>
        public HighScore(int dummy = 0) {
            nPic = -1;
            nCCMemberId = 0;
            nAvatarId = 0;
            sName = "";
            bPlayer = false;
            bIsFriend = false;
            nScore = 0;
            nRank = -1;
            nLastSyncTime = 0;
            clear();
        }
        /// <summary>
        /// Resets the entry to the empty state that valid() reports as false, releasing its picture
        /// first if one is held.
        /// </summary>
        public void clear() {
            nCCMemberId = 0;
            nAvatarId = 0;
            sName = "";
            bPlayer = false;
            bIsFriend = false;
            nScore = 0;
            nRank = -1;
            nLastSyncTime = 0;
            if (nPic != -1) {
                GlobalMembers.mgrTexture.unload(ref nPic);
                nPic = -1;
            }
        }
        public bool valid() {
            return nCCMemberId != 0;
        }
    };

    /// <summary>
    /// Bundles the owning Leaderboard, the mode and the friends flag into one object;
    /// syncScoreCallback unboxes it and casts pParent back to Leaderboard.
    /// </summary>
    public struct LeaderboardSyncInfo {
        public object pParent;
        public int nMode;
        public bool bFriends;
        public LeaderboardSyncInfo(object parent, int mode, bool friends) {
            pParent = parent;
            nMode = mode;
            bFriends = friends;
        }
    };

    public class Leaderboard {
        /// <summary>
        /// Started/done pairs for the two background jobs; the matching time fields are stamped
        /// when a job starts and set the pace for update.
        /// </summary>
        public bool m_bScoreSyncStarted, m_bScoreSyncDone, m_bScoreSyncFriendsDone;
        public int m_nScoreSyncTime;
        public bool m_bFriendsLoadStarted, m_bFriendsLoadDone;
        public int m_nFriendsLoadTime;
        protected int m_nMode; //Game mode used for m_pScores and all the sync & update functions
        protected ulong m_nScore; //To be inserted into all game modes and all sorting lists
        /// <summary>
        /// Indexed [game mode, slot]: 10 modes by 30 slots; a slot counts as empty while its
        /// nCCMemberId is 0.
        /// </summary>
        public HighScore[,] m_pScores = new HighScore[10, 30];
        public Leaderboard() {
            m_bScoreSyncStarted = false;
            m_bScoreSyncDone = false;
            m_bScoreSyncFriendsDone = false;
            m_nScoreSyncTime = 0;
            m_bFriendsLoadStarted = false;
            m_bFriendsLoadDone = false;
            m_nFriendsLoadTime = 0;
            m_nMode = 0;
        }
        public void unload() {
            clearScores();
        }
        /// <summary>
        /// Throttles refreshes to gaps of more than 300 time units, and expires entries older than
        /// three such gaps.
        /// </summary>
        public void update() {
            int now = GlobalMembers.time();
            if (!GlobalMembers.g_pEng.getScene("splash", false).m_bActive
                && !GlobalMembers.g_pEng.getScene("game", false).m_bActive) {
                // Each time this fires, loadFriends clears m_bFriendsLoadDone, so the score sync
                // below waits until a friend-list callback sets it again.
                if ((now > (m_nFriendsLoadTime + 300)))
                    loadFriends();
                if ((now > (m_nScoreSyncTime + 300)) && (m_bFriendsLoadDone))
                    syncAllScores();
            }
            // Recomputed from scratch on each call: it ends true only if some valid entry in any
            // mode is a friend.
            m_bScoreSyncFriendsDone = false;
            for (int i = 0; i < 10; i++) {
                for (int j = 0; j < 30; j++) {
                    // score is a copy of the struct, so the expiry below clears the array element
                    // itself; clearing the copy would leave the table unchanged.
                    HighScore score = m_pScores[i, j];
                    if (score.valid()) {
                        m_bScoreSyncFriendsDone |= score.bIsFriend;
                        // For example, an entry synced at time 1000 is cleared once now passes
                        // 1900.
                        if (now > (score.nLastSyncTime + 300 * 3)) {
                            m_pScores[i, j].clear();
                        }
                    }
                }
            }
        }
        // Load sorted lists from CC given the chosen game mode, and optionally a center entry.
        public void loadScores(int nGameMode, ulong nCenterScore) {
            // syncScore reads m_nMode, so both fields must be set before the call.
            m_nMode = nGameMode;
            m_nScore = nCenterScore;
            syncScore(true, true);
        }
        // Load the list of friends
        public void loadFriends() {
            // Only flags and a timestamp are set here; m_bFriendsLoadDone becomes true again
            // through one of the friend-list callbacks at the end of the class.
            m_bFriendsLoadStarted = true;
            m_bFriendsLoadDone = false;
            m_nFriendsLoadTime = GlobalMembers.time();
        }
        public void syncAllScores() {
            // The time is read before the loop, so the next interval in update counts from the
            // start of this sync pass.
            int now = GlobalMembers.time();
            for (int i = 1; i < 10; i++) //Don't sync sets!
            {
                syncScoresFromAverage(i, false);
            }
            m_nScoreSyncTime = now;
        }
        // Template to integrate with game's leaderboard UI
        public bool getLeaderboardString(int nGameMode, ref int type, ref WideStr str) {
            WideStr tmp = new WideStr(64);
            WideStr tmp2 = new WideStr(64);
            if (nGameMode < 0 || nGameMode >= 10) {
                str.strcpy("");
                return true;//Stop looking for a another string.
            }
            if (type < 0 || type >= 7)
                type = 0;
            // Type 0 compares against the previous personal best: a new best reports it; otherwise
            // a gap below 2000 gives a "points away" message, and a larger gap gives the plain
            // previous best.
            if (type == 0 && GlobalMembers.g_GameState.nPrevBestScore > 0) {
                if ((GlobalMembers.g_GameState.nPrevBestScore > 0)
                    && (GlobalMembers.g_GameState.bBestScore)) {
                    tmp.formatNumber(GlobalMembers.g_GameState.nPrevBestScore, false);
                    str.strcpy(GlobalMembers.mgrStrings.formatString(251, tmp.getBuffer(), null, null)); //"New high score of %s", nNext));
                    return true;
                } else {
                    // Example: previous best 15000 and current score 13800 give delta 1200, so
                    // message 614 is filled with 1200 and 15000. A negative delta matches neither
                    // branch and falls through to return false.
                    int delta = (int)(GlobalMembers.g_GameState.nPrevBestScore - GlobalMembers.g_GameState.nScoreL);
                    if (delta >= 0 && delta < 2000) {
                        tmp.formatNumber(delta, false);
                        tmp2.formatNumber(GlobalMembers.g_GameState.nPrevBestScore, false);
                        str.strcpy(GlobalMembers.mgrStrings.formatString(614, tmp.getBuffer(), tmp2.getBuffer(), null)); //"Only %s points away from %s", delta, hs)
                        return true;
                    } else if (delta >= 0) {
                        tmp.formatNumber(GlobalMembers.g_GameState.nPrevBestScore, false);
                        str.strcpy(GlobalMembers.mgrStrings.formatString(612, tmp.getBuffer(), null, null)); //"Previous highscore was %s", nHS)
                        return true;
                    }
                }
            } else if (type == 1) {
                if (GlobalMembers.g_GameState.bBestScore && GlobalMembers.g_GameState.nPrevBestScore > 0) {
                    // Only reached after a new best; for example, a score of 16200 over a previous
                    // best of 15000 reports 1200 points above it.
                    int delta = (int)(GlobalMembers.g_GameState.nScoreL - GlobalMembers.g_GameState.nPrevBestScore);
                    if (GlobalMembers.g_GameState.nPrevBestScore > 0 && delta > 0) {
                        tmp.formatNumber(delta, false);
                        str.strcpy(GlobalMembers.mgrStrings.formatString(611, tmp.getBuffer(), null, null)); //"%s points above highscore", delta));
                        return true;
                    }
                }
            } else if (type == 2) {
                // Returns true without writing str, so whatever it already held stays in place.
                if (GlobalMembers.g_GameState.bRankPromotion) {
                    return true;
                }
            } else if (type == 3) {
                if (m_bScoreSyncDone) {
                    // Finds the smallest other-player score that is still above the current score,
                    // which is the next entry to overtake in this mode.
                    int minOffset = -1;
                    ulong nMinScore = 0;
                    for (int j = 0; j < 30; j++) {
                        HighScore score = m_pScores[nGameMode, j];
                        if (!score.valid()) continue;
                        if (!score.bPlayer && score.nScore > GlobalMembers.g_GameState.nScoreL) {
                            if ((minOffset == -1) || (score.nScore < nMinScore)) {
                                minOffset = j;
                                nMinScore = score.nScore;
                            }
                        }
                    }
                    if (minOffset != -1) {
                        HighScore score = m_pScores[nGameMode, minOffset];
                        // Example: nearest higher score 20500 against current 19000 gives nDelta
                        // 1500.
                        int nDelta = (int)(score.nScore - GlobalMembers.g_GameState.nScoreL);
                        if (nDelta >= 0) {
                            tmp.formatNumber(nDelta, false);
                            tmp2.formatNumber(score.nScore, false);
                            str.strcpy(GlobalMembers.mgrStrings.formatString(614, tmp.getBuffer(), tmp2.getBuffer(), null)); //"Only %s points away from %s", delta, score
                            return true;
                        }
                    }
                }
            } else if (type == 4) {
                if (m_bScoreSyncDone) {
                    // Mirrors type 3 in the other direction: it takes the largest nonzero
                    // other-player score below the current score and reports the margin over it.
                    int maxOffset = -1;
                    ulong nMaxScore = 0;
                    for (int j = 0; j < 30; j++) {
                        HighScore score = m_pScores[nGameMode, j];
                        if (!score.valid()) continue;
                        if (!score.bPlayer && score.nScore != 0 && score.nScore < GlobalMembers.g_GameState.nScoreL) {
                            if ((maxOffset == -1) || (score.nScore > nMaxScore)) {
                                maxOffset = j;
                                nMaxScore = score.nScore;
                            }
                        }
                    }
                    if (maxOffset != -1) {
                        HighScore score = m_pScores[nGameMode, maxOffset];
                        int nDelta = (int)(GlobalMembers.g_GameState.nScoreL - score.nScore);
                        if (nDelta >= 0) {
                            tmp.formatNumber(nDelta, false);
                            str.strcpy(GlobalMembers.mgrStrings.formatString(611, tmp.getBuffer(), null, null)); //"%s points above highscore", delta
                            return true;
                        }
                    }
                }
            } else if (type == 5) {
                if (m_bScoreSyncDone) {
                    bool bPlayer = false;
                    int nPlayerRank = -1; //To insert a coming rank
                    // If more than one valid entry is flagged as the player, the last one in slot
                    // order sets the rank.
                    for (int j = 0; j < 30; j++) {
                        HighScore score = m_pScores[nGameMode, j];
                        if (!score.valid()) continue;
                        if (score.bPlayer) {
                            nPlayerRank = score.nRank + 1;
                            bPlayer = true;
                        }
                    }
                    // With no player entry, the rank comes from the nearest higher score, so the
                    // player is placed just under that entry.
                    if (nPlayerRank < 0) {
                        int minOffset = -1;
                        ulong nMinScore = 0;
                        for (int j = 0; j < 30; j++) {
                            HighScore score = m_pScores[nGameMode, j];
                            if (!score.valid()) continue;
                            if (!score.bPlayer && score.nScore > GlobalMembers.g_GameState.nScoreL) {
                                if ((minOffset == -1) || (score.nScore < nMinScore)) {
                                    minOffset = j;
                                    nMinScore = score.nScore;
                                }
                            }
                        }
                        if (minOffset != -1) {
                            HighScore upper = m_pScores[nGameMode, minOffset];
                            nPlayerRank = upper.nRank + 1;
                            bPlayer = false;
                        }
                    }
                    // The value is raised once more before formatting, so an entry with nRank 4
                    // shows as 6. Message 578 is used when the player's own entry was found, and
                    // 575 when the rank was taken from the entry above.
                    if (nPlayerRank >= 0 && nPlayerRank < 1000000) {
                        ++nPlayerRank;
                        tmp.formatNumber(nPlayerRank, false);
                        if (!bPlayer)
                            str.strcpy(GlobalMembers.mgrStrings.formatString(575, tmp.getBuffer(), null, null));
                        else
                            str.strcpy(GlobalMembers.mgrStrings.formatString(578, tmp.getBuffer(), null, null));
                        return true;
                    }
                }
            }
            return false;
        }
        // Template to integrate with game's leaderboard UI
        public bool getNextLeaderboardTarget(int nGameMode, ulong nCurrentScore, ulong nLastTarget, ref ulong nTargetScore, ref WideStr str) {
            WideStr tmp = new WideStr(256);
            if ((nGameMode < 0) || (nGameMode == 0) || (nGameMode >= 10)) {
                return false;
            }
            // A rival only counts if it leads the current score by more than this margin; mode 5
            // uses the smaller margin of 2000.
            ulong nMinDelta = 10000;
            if (nGameMode == 5) nMinDelta = 2000;
            ulong nOwnBest = GlobalMembers.g_pProfile.getVarL(GlobalMembers.g_pSaveNames[52][0]
                , GlobalMembers.g_pProfile.getName(SaveVars.SV_BEST_SCORE, nGameMode), 0);
            if (nOwnBest == 0) return false;
            ulong nPersonalAvg = 0;
            {
                // calc score history
                ulong nTotalScore = 0;
                int nTotalEmpty = 0;
                for (int i = 0; i < 50; i++) {
                    ScoreInfo info = GlobalMembers.g_pProfile.m_pScoreHistory[nGameMode, i];
                    // Only history slots with a positive date are averaged; fewer than five such
                    // entries leave the average at 0, meaning no average.
                    if (info.nDate > 0) {
                        // i'm aware of the herd mentality aspect when averaging like this,
                        // but it still gives a nice moving target for personal bests
                        nTotalScore += info.nScore;
                        nTotalEmpty++;
                    }
                }
                // only give an average if we have enough info to, and if it's less than the highscore
                if (nTotalEmpty >= 5) {
                    nPersonalAvg = nTotalScore / (ulong)(nTotalEmpty);
                    // Unlike syncScoresFromAverage, an average above the best is dropped here, not
                    // capped.
                    if (nPersonalAvg > nOwnBest)
                        nPersonalAvg = 0;
                }
            }
            int nNearestFriend = -1;
            ulong nFriendScore = 0;
            ulong nNearestFriendMin = 0;
            WideStr sNearestFriend = new WideStr(256);
            // Among friends who lead by more than nMinDelta, keeps the lowest score, i.e. the
            // closest friend ahead.
            for (int j = 0; j < 30; j++) {
                HighScore score = m_pScores[nGameMode, j];
                if (!score.valid()) continue;
                if (!score.bPlayer && score.bIsFriend
                    && score.nScore > (nCurrentScore + nMinDelta)) {//It's not me and it's currently better.
                    if ((nNearestFriend == -1) || (score.nScore < nFriendScore)) {
                        nNearestFriend = j;
                        nFriendScore = score.nScore;
                    }
                }
            }
            HighScore friend;
            if (nNearestFriend != -1) {
                friend = m_pScores[nGameMode, nNearestFriend];
                nNearestFriendMin = friend.nScore;
                sNearestFriend.strcpy(friend.sName);
            }
            // The index and score trackers are reused for the same search over non-friend entries.
            nNearestFriend = -1;
            nFriendScore = 0;
            ulong nFriendRigidMin = 0;
            WideStr sNearestRigid = new WideStr(256);
            for (int j = 0; j < 30; j++) {
                HighScore score = m_pScores[nGameMode, j];
                if (!score.valid()) continue;
                if (!score.bPlayer && !score.bIsFriend
                    && score.nScore > (nCurrentScore + nMinDelta)) {//It's not me and it's currently better.
                    if ((nNearestFriend == -1) || (score.nScore < nFriendScore)) {
                        nNearestFriend = j;
                        nFriendScore = score.nScore;
                    }
                }
            }
            if (nNearestFriend != -1) {
                HighScore rigid = m_pScores[nGameMode, nNearestFriend];
                nFriendRigidMin = rigid.nScore;
                sNearestRigid.strcpy(rigid.sName);
            }
            // Each candidate below counts as 0 when absent, and the first one that beats the
            // current score and is no higher than every present candidate wins. Example: current
            // 30000, best 52000, average 41000, friend 45000, no other entry: the best fails
            // against the average, and the average wins with target 41000 and message 250.
            if ((nOwnBest > nCurrentScore)
                && ((nOwnBest <= nPersonalAvg) || (nPersonalAvg == 0))
                && ((nOwnBest <= nNearestFriendMin) || (nNearestFriendMin == 0))
                && ((nOwnBest <= nFriendRigidMin) || (nFriendRigidMin == 0))) {
                // Craft a message to tell the player to beat some numbers.
                nTargetScore = nOwnBest;
                tmp.formatNumber(nOwnBest, false);
                str.strcpy(GlobalMembers.mgrStrings.formatString(251, tmp.getBuffer(), null, null)); //"New high score of %s", nNext));
                return true;
            }
            // The average must also reach nMinDelta, so small averages are never offered as
            // targets.
            if (nPersonalAvg > nCurrentScore && nPersonalAvg >= nMinDelta
                && ((nPersonalAvg <= nOwnBest) || (nOwnBest == 0))
                && ((nPersonalAvg <= nNearestFriendMin) || (nNearestFriendMin == 0))
                && ((nPersonalAvg <= nFriendRigidMin) || (nFriendRigidMin == 0))) {
                // Craft a message to tell the player to beat some numbers.
                nTargetScore = nPersonalAvg;
                tmp.formatNumber(nPersonalAvg, false);
                str.strcpy(GlobalMembers.mgrStrings.formatString(250, tmp.getBuffer(), null, null));
                return true;
            }
            // Message 610 is filled with the stored name and then the score of that entry.
            if ((nNearestFriendMin > nCurrentScore)
                && ((nNearestFriendMin <= nOwnBest) || (nOwnBest == 0))
                && ((nNearestFriendMin <= nPersonalAvg) || (nPersonalAvg == 0))
                && ((nNearestFriendMin <= nFriendRigidMin) || (nFriendRigidMin == 0))) {
                // Craft a message to tell the player to beat some numbers.
                nTargetScore = nNearestFriendMin;
                tmp.formatNumber(nNearestFriendMin, false);
                str.strcpy(GlobalMembers.mgrStrings.formatString(610, sNearestFriend.getBuffer(), tmp.getBuffer(), null));
                return true;
            }
            if ((nFriendRigidMin > nCurrentScore)
                && ((nFriendRigidMin <= nOwnBest) || (nOwnBest == 0))
                && ((nFriendRigidMin <= nPersonalAvg) || (nPersonalAvg == 0))
                && ((nFriendRigidMin <= nNearestFriendMin) || (nNearestFriendMin == 0))) {
                // Craft a message to tell the player to beat some numbers.
                nTargetScore = nFriendRigidMin;
                tmp.formatNumber(nFriendRigidMin, false);
                str.strcpy(GlobalMembers.mgrStrings.formatString(610, sNearestRigid.getBuffer(), tmp.getBuffer(), null));
                return true;
            }
            return false;
        }
        // Clear out the scores, images, etc.
        protected void clearScores() {
            // Clears every slot in place, so any held picture textures are released through
            // HighScore.clear.
            for (int i = 0; i < 10; ++i) {
                for (int j = 0; j < 30; j++) {
                    m_pScores[i, j].clear();
                }
            }
        }
        // Special function to update the rankings sorted by friends or global.
        protected void syncScore(bool bFriends, bool bQueueSync) {
            // Mode -1 skips the sync entirely, leaving the flags and sync time as they were.
            if (m_nMode == -1) return; // Hack: global score is buggy
            m_bScoreSyncStarted = true;
            m_bScoreSyncDone = false;
            // Stamping the time here also delays update's next syncAllScores by another full
            // interval.
            m_nScoreSyncTime = GlobalMembers.time();
            CC_BinaryBlob_Class Blob = new CC_BinaryBlob_Class();
            bFriends = false;
            string blobCat = GlobalMembers.g_pProfile.getVarS(GlobalMembers.g_pSaveNames[40][0],
                  GlobalMembers.g_pSaveNames[40][1], "");
            // syncScoreCallback expects this kind of payload, as a boxed LeaderboardSyncInfo, in
            // its pPointer argument.
            LeaderboardSyncInfo payload = new LeaderboardSyncInfo(this, m_nMode, bFriends);
        }
        protected void syncScoresFromAverage(int nGameMode, bool bQueueSync) {
            // Works out a centre score for one mode from the saved best and the score history,
            // then starts a sync around it.
            ulong nBest = GlobalMembers.g_pProfile.getVarL(GlobalMembers.g_pSaveNames[52][0],
                GlobalMembers.g_pProfile.getName(SaveVars.SV_BEST_SCORE, nGameMode), 0);
            ulong nPersonalAvg = 0;
            {
                // calc score history
                ulong nTotalScore = 0;
                int nTotalEmpty = 0;
                for (int i = 0; i < 50; i++) {
                    ScoreInfo info = GlobalMembers.g_pProfile.m_pScoreHistory[nGameMode, i];
                    if (info.nDate > 0) {
                        // i'm aware of the herd mentality aspect when averaging like this,
                        // but it still gives a nice moving target for personal bests
                        nTotalScore += info.nScore;
                        nTotalEmpty++;
                    }
                }
                // only give an average if we have enough info to, and if it's less than the highscore
                if (nTotalEmpty >= 5) {
                    // Here an average above the best is capped to the best; for example, five
                    // games totalling 60000 average 12000, and against a best of 10000 that
                    // becomes 10000.
                    nPersonalAvg = nTotalScore / (ulong)(nTotalEmpty);
                    if (nPersonalAvg > nBest) nPersonalAvg = nBest;
                }
            }
            // When there is no usable average, the saved best is used; if that is also 0, no sync
            // is started for this mode.
            if (nPersonalAvg == 0) nPersonalAvg = nBest;
            if (nPersonalAvg > 0) {
                // Both fields are shared with syncScore and must be set before it runs; afterwards
                // m_nMode keeps the last mode synced.
                m_nMode = nGameMode;
                m_nScore = nPersonalAvg;
                syncScore(false, bQueueSync);
            }
        }
        // Scores are sorted by the CC service, but not grouped by which game mode they were played in.
        // This will sort the scores that were updated from the recent CC response.
        protected void mergeScores(int nGameMode, CC_BinaryBlob_Class b, bool bFriends) {
        }
        protected HighScore GetMemberOrOldestScore(int nGameMode, uint ccMemberId) {
            // Returns the first slot in the mode that is empty or already holds this member.
            // Otherwise it returns the slot with the smallest nLastSyncTime, with the earlier slot
            // winning ties because the comparison is strict.
            int iOldest = -1;
            int firstSyncTime = 0;
            for (int j = 0; j < 30; j++) {
                HighScore score = m_pScores[nGameMode, j];
                if (!score.valid() || (score.nCCMemberId == ccMemberId))
                    return score;
                if (iOldest == -1 || firstSyncTime > score.nLastSyncTime) {
                    iOldest = j;
                    firstSyncTime = score.nLastSyncTime;
                }
            }
            // HighScore is a struct, so the caller gets a copy; edits reach the table only if
            // written back to m_pScores.
            var result = m_pScores[nGameMode, iOldest];
            return result;
        }
        protected static void syncScoreCallback(CC_BinaryBlob_Class b, object pPointer) {
            // pPointer must be a boxed LeaderboardSyncInfo whose pParent is a Leaderboard;
            // anything else makes these casts throw InvalidCastException.
            var userdata = (LeaderboardSyncInfo)pPointer;
            Leaderboard l = (Leaderboard)(userdata.pParent);
            l.m_bScoreSyncDone = true;
        }
        // Let subclasses do platform-specific callbacks.
        protected virtual void CC_FriendListLoaded() {
            // On success, marking the load done lets update run syncAllScores again.
            m_bFriendsLoadDone = true;
        }
        /// <summary>
        /// Errors also mark the load as done, so a failed friend load still lets score syncing go
        /// ahead.
        /// </summary>
        protected virtual void CC_FriendListError() {
            m_bFriendsLoadDone = true;
        }
        protected virtual void CC_GC_FriendListLoaded() {
            m_bFriendsLoadDone = true;
        }
        protected virtual void CC_GC_FriendListError() {
            m_bFriendsLoadDone = true;
        }
    }
}
