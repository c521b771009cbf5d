/*
 * Keeps a player's saved state in two FMUserData stores: "sy" for settings such as language and
 * volumes, and "pf" for the active member's progress. It also keeps a per-mode table of recent
 * results in a separate encrypted file. The constructor builds the table and calls reset(true);
 * loadSys and loadProfile then fill the stores, read that file and upgrade old profiles.
 * scoreLevel folds each finished run into the stores and table and ends in saveAll, whose history
 * byte order must match the reader in loadProfile. Achievements move between the achievement
 * manager, "pf" and the gamer services, and syncProfile packs a binary snapshot for the signed-in
 * gamer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;

namespace FCArcade
{
    /// <summary>
    /// Every variable is addressed by a pair of strings from GlobalMembers.VAR or VAR_INDEX.
    /// Element 0 names the store (it is what clearArray passes to getSave) and element 1 names the
    /// value inside it. The literal "pf" calls below use the same pair form directly.
    /// </summary>
    public class Profile : FMUserData
    {
        /// <summary>
        /// The first index is the game mode, 0 to 3, and the second is the slot, 0 to 49, with slot
        /// 0 the newest, since scoreLevel shifts entries down and inserts at 0. A slot counts as
        /// filled only when nDate is above 0. reset marks empty slots with -1 and resetOriProfile
        /// with 0, and both values fail that test. The field is public because restoreFromProfile
        /// reads another profile's table.
        /// </summary>
        public ScoreInfo[,] m_pScoreHistory= new ScoreInfo[4, 50];
        /// <summary>
        /// Taken only in GetAchievementsCallback, so achievement results arriving through callbacks
        /// are merged into the local list one at a time.
        /// </summary>
        object achievementsLockObject = new object();
        public Profile()
        {
            // Each slot gets its own ScoreInfo before reset(true) runs, because reset and every
            // later method only write into existing entries and never allocate them.
            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 50; i++)
                {
                    m_pScoreHistory[j, i] = new ScoreInfo();
                }
            }
            // Passing true also clears the "sy" store and writes its defaults, which later calls
            // to reset() skip.
            reset(true);
        }
        
        
        //========================================================
        //	reset - called when profile is created
        //========================================================
        public void reset(bool bInit = false)
        {
            // Only the constructor and cheatEraseData pass true. Both language entries start at -1
            // and both volumes at 1.0. loadSys falls back to the same 1.0, so a missing volume
            // also means full volume.
            if (bInit)
            {
                clear("sy"); // Reset flags only at profile creation - otherwise we lose our logged in flags!
                String[] str;

                // Language
                str = GlobalMembers.VAR(SaveVars.SV_LAST_SAVED_LANGUAGE);
                setVarI(str[0], str[1], -1);

                // OS Language
                str = GlobalMembers.VAR(SaveVars.SV_LAST_OS_LANGUAGE);
                setVarI(str[0], str[1], -1);
		
                // Volumes
                str = GlobalMembers.VAR(SaveVars.SV_VOL_MUSIC);
                setVarF(str[0], str[1], 1.0f);
                str = GlobalMembers.VAR(SaveVars.SV_VOL_SFX);
                setVarF(str[0], str[1], 1.0f);
            }

            // Clear profile
            clear("pf");

            // Very important that this is done AFTER we set the profile back to defaults
            for (int i = 0; i < 50; i++)
            {
                // Only nScore and nDate are rewritten; coins, bots, stage and the other fields
                // keep whatever they held. That is enough for every reader here, since they all
                // decide emptiness from nDate, and -1 fails the nDate > 0 test.
                for (int j = 0; j < 4; j++)
                {
                    m_pScoreHistory[j, i].nScore = 0;
                    m_pScoreHistory[j, i].nDate = -1;
                }
            }
        }

        //========================================================
        //	loadSys
        //========================================================
        public void loadSys(bool fromBackup = false)
        {
            // The backup name is the normal one with ".bak" appended. Whatever the load leaves in
            // "sy", the two volumes are read back with a 1.0 default and passed to the sound
            // manager.
            if (fromBackup)
                load ("sy", "sys.sav.bak");
            else
                load("sy", "sys.sav");

            String[] str;

            str = GlobalMembers.VAR(SaveVars.SV_VOL_SFX);
            float sfxVol = getVarF(str[0], str[1], 1.0f);
            str = GlobalMembers.VAR(SaveVars.SV_VOL_MUSIC);
            float musicVol = getVarF(str[0], str[1], 1.0f);

            // A channel is switched off outright when its volume is 0.001 or below, and the volume
            // is still passed on afterwards. For example, an SFX volume of 0.0 disables effects,
            // while 0.5 enables them at half level.
            GlobalMembers.mgrSound.enableSFX(sfxVol > 0.001f);
            GlobalMembers.mgrSound.enableMusic(musicVol > 0.001f);

            GlobalMembers.mgrSound.setSoundVolume(sfxVol);
            GlobalMembers.mgrSound.setMp3Volume(musicVol);
        }


        //========================================================
        //	loadProfile
        //========================================================
        public void loadProfile(bool bFromeBackup = false)
        {
            // The file name carries the active member id, so id 3 loads "prof_3.sav" or, from
            // backup, "prof_3.sav.bak". The "pf" store is closed before the load runs.
            string fname = String.Format("prof_{0}.sav", GlobalMembers.g_nActiveMemberId);

            // Selected Profile is not encrypted
            close("pf", true);
            if (bFromeBackup)
                fname += ".bak";
            load("pf", fname);

            // Very important that this is done AFTER we load the profile
            if (!getVarB("pf", "forcedProfileReset1"))
            {
                // A profile without the forcedProfileReset1 flag, including one whose file did not
                // exist, goes through reset() once. That clears the whole "pf" store and empties
                // the history table, so anything the load just brought in is dropped. The flag is
                // written after the reset so it survives it, and the reset does not repeat for
                // that file.
                reset();
                setVarB("pf", "forcedProfileReset1", true);
            }

            // Achievement state is copied out of "pf" only on a normal load, using the
            // "<name>.achieved" and "<name>.time" keys that saveAll writes. bSeen is set equal to
            // bAchieved, so every achievement restored as earned also starts as seen.
            if (!bFromeBackup)
            {
                var achievementList = GlobalMembers.mgrAchievements.getList();
                foreach (var achieve in achievementList)
                {
                    fname = String.Format("{0}.{1}", achieve.pNameW, "achieved");
                    achieve.bAchieved = getVarB("pf", fname);
                    fname = String.Format("{0}.{1}", achieve.pNameW, "time");
                    achieve.tAchieved = getVarI("pf", fname);
                    achieve.bSeen = achieve.bAchieved;
                }
            }

            // The history file is decrypted with the shared profile key and named like the
            // profile, for example "prof_history_3.sav". If it cannot be opened or a header check
            // fails, the table keeps the contents it had before this call, which after a forced
            // reset means empty.
            FMCryptFile inFile = new FMCryptFile(GlobalMembers.pProfileKey);
            fname = String.Format("prof_history_{0}.sav", GlobalMembers.g_nActiveMemberId);
            if (bFromeBackup)
                fname += ".bak";

            if (inFile.openRead(fname, true, true))
            {
                // The order that you read these bytes out must be same as order written out in saveAll!

                // Load this profile's score history
                int magic = inFile.getInt();
                int version = inFile.getInt();
                // The header is three ints read in the order saveAll writes them: magic, version,
                // then the number of mode blocks that follow.
                int types = inFile.getInt();

                if (magic != 58128226)
                {
                    helper.dlog(new string[] { "History load failed - magic wrong!" });
                }
                else if ((version != 8) && (version != 7))
                { // v6 had a bug so check for it.
                    helper.dlog(new string[] { "History load failed - version wrong!" });
                }
                else if (types > 4)
                {
                    helper.dlog(new string[] { "History load failed - types value wrong!" });
                }
                else
                {
                    // Each mode block starts with a record count from 0 to 50. A count outside
                    // that range is logged, and the break leaves the mode loop, so earlier modes
                    // keep their loaded records and later ones are not read at all.
                    for (int i = 0; i < types; i++)
                    {
                        int n = inFile.getInt();
                        if ((n < 0) || (n > 50))
                        {
                            helper.dlog(new string[] { "History load failed - values wrong!" });
                            break;
                        }

                        // Only the first n slots are read; slots from n up to 49 keep their
                        // earlier values. A record is two longs (score, coins), three ints (date,
                        // time, ships), two or three shorts, three bot ints and a bool.
                        for (int j = 0; j < 50; j++)
                        {
                            if (j < n)
                            {
                                m_pScoreHistory[i, j].nScore = inFile.getLong();
                                m_pScoreHistory[i, j].nCoins = inFile.getLong();
                                m_pScoreHistory[i, j].nDate = inFile.getInt();
                                m_pScoreHistory[i, j].nTime = inFile.getInt();
                                m_pScoreHistory[i, j].nShips = inFile.getInt();
                                m_pScoreHistory[i, j].nStage = inFile.getShort();
                                m_pScoreHistory[i, j].nProgress = inFile.getShort();
                                // Version 7 records have no mothership short, so the value is set
                                // to 0 without reading and the stream stays aligned. Version 8
                                // reads it, matching what saveAll writes.
                                if (version == 7)
                                    m_pScoreHistory[i, j].nMothership = 0;
                                else
                                    m_pScoreHistory[i, j].nMothership = inFile.getShort();

                                for (int k = 0; k < 3; k++)
                                {
                                    m_pScoreHistory[i, j].nBots[k] = inFile.getInt();
                                }

                                m_pScoreHistory[i, j].bSynced = inFile.getBool();
                            }
                        }
                    }
                }

                // Close is only reached when openRead succeeded; a failed open skips the whole
                // block.
                inFile.close();
            }

            // Upgrade profile:

            String[] str;
            // In the upgrade step, SV_VERSION is compared with 1124 and, when it differs,
            // rewritten to 1124 at the end, so each later load skips the block.
            str = GlobalMembers.VAR(SaveVars.SV_VERSION);
            int prevVersion = getVarI(str[0], str[1]);	// if not set, default is 0

            str = GlobalMembers.VAR(SaveVars.SV_GAMES_PLAYED);
            int gamesPlayed = getVarI(str[0], str[1]);

            // New games will have version = 0 and games played = 0, so don't change anything
            if (gamesPlayed == 0)
            {
                str = GlobalMembers.VAR(SaveVars.SV_VERSION);
                setVarI(str[0], str[1], 1124);
                return;
            }

            if (prevVersion != 1124)
            {
		
                // Only a stored version of 0 gets the bot adjustment. "bi" defaults to -1 when
                // absent, so bot data counts as present only when it is 2 or more. Example:
                // version 0, 12 games played and "bi" of 3 sets SV_BOT_INTRO_GAMES to 100, then
                // the version becomes 1124. A profile with "bi" of 1 only gets the new version.
                if (prevVersion == 0)
                {
                    bool bHasBotArcadeData = (getVarI("pf", "bi", -1) > 1);
                    str = GlobalMembers.VAR(SaveVars.SV_BOT_INTRO_GAMES);
                    int nBotGamesPlayed = getVarI(str[0], str[1]);
                    if (bHasBotArcadeData)
                    {
                        // -> had to add this because this is the first time we added bots
                        str = GlobalMembers.VAR(SaveVars.SV_BOT_INTRO_GAMES);
                        setVarI(str[0], str[1], 100);
                    }
                }

                str = GlobalMembers.VAR(SaveVars.SV_VERSION);
                setVarI(str[0], str[1], 1124);
            }
        }


        //========================================================
        //	resetOriProfile - reset progress, if status sync failed
        //========================================================
        public void resetOriProfile()
        {
            // Zeroes the player's progress in place: resources, global and per-mode counters,
            // scores, dates, stage limits, the whole history table, bot equipment, buffs, owned
            // slots and ships, and bot intro flags. The "sy" store and the achievement list are
            // not touched, and nothing is written to disk here.
            String[] str;

            // Resources
            str = GlobalMembers.VAR(SaveVars.SV_CASH);
            setVarL(str[0], str[1], 0);
            str = GlobalMembers.VAR(SaveVars.SV_BATTERIES);
            setVarL(str[0], str[1], 0);
            str = GlobalMembers.VAR(SaveVars.SV_POWERCRYSTALS);
            setVarL(str[0], str[1], 0);

            // Progress
            // Populate
            str = GlobalMembers.VAR(SaveVars.SV_GAMES_PLAYED);
            setVarI(str[0], str[1], 0);
            str = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
            setVarI(str[0], str[1], 0);
            str = GlobalMembers.VAR(SaveVars.SV_LONGEST_TIME);
            setVarI(str[0], str[1], 0);
            str = GlobalMembers.VAR(SaveVars.SV_FB_LIKE);
            setVarB(str[0], str[1], false);
	
            // Need to populate this into an array
            int num = 4;
            // Each of the four mode indices is cleared together with that mode's fifty history
            // slots and its three bot equipment entries.
            for (int i = 0; i < num; i++)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, i);
                setVarB(str[0], str[1], false);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_MAX, i);
                setVarI(str[0], str[1], 0);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_GAMES_PLAYED, i);
                setVarI(str[0], str[1], 0);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_PLANES_LANDED, i);
                setVarI(str[0], str[1], 0);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_SCORE, i);
                setVarL(str[0], str[1], 0);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_DATE, i);
                setVarI(str[0], str[1], 0);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, i);
                setVarL(str[0], str[1], 0);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_DATE, i);
                setVarI(str[0], str[1], 0);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_LONGEST_TIME, i);
                setVarI(str[0], str[1], 0);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_LONGEST_DATE, i);
                setVarI(str[0], str[1], 0);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_GAMES_PLAYED, i);
                setVarI(str[0], str[1], 0);

                for (int j = 0; j < 50; j++)
                {
                    // Here every field is zeroed, including nDate, which is set to 0 rather than
                    // -1. Both values fail the nDate > 0 test, so the slot reads as empty either
                    // way.
                    m_pScoreHistory[i, j].nScore = 0;
                    m_pScoreHistory[i, j].nDate = 0;
                    m_pScoreHistory[i, j].nShips = 0;
                    m_pScoreHistory[i, j].nTime = 0;
                    m_pScoreHistory[i, j].nCoins = 0;

                    m_pScoreHistory[i, j].nBots[0] = 0;
                    m_pScoreHistory[i, j].nBots[1] = 0;
                    m_pScoreHistory[i, j].nBots[2] = 0;

                    m_pScoreHistory[i, j].nStage = 0;
                    m_pScoreHistory[i, j].nProgress = 0;
                    m_pScoreHistory[i, j].nMothership = 0;

                    m_pScoreHistory[i, j].bSynced = false;
                }

                // Bots
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_EQUIP_1, i);
                // Each of the three bot equipment entries for this mode index is set to -1 rather
                // than 0.
                setVarI(str[0], str[1], -1);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_EQUIP_2, i);
                setVarI(str[0], str[1], -1);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_EQUIP_3, i);
                setVarI(str[0], str[1], -1);
            }
            // Of the 14 buffs, only those with a valid level entry get their level, XP, energy and
            // recharge date zeroed. clearArray then deletes every value in that store whose name
            // contains the SV_BUFF_LEVEL name.
            for (int i = 0; i < 14; i++)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_LEVEL, i);
                if (isValid(str[0], str[1]))
                {
                    str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_LEVEL, i);
                    setVarI(str[0], str[1], 0);
                    str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_XP, i);
                    setVarL(str[0], str[1], 0);
                    str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_ENERGY, i);
                    setVarI(str[0], str[1], 0);
                    str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_RECHARGE_DATE, i);
                    setVarI(str[0], str[1], 0);
                }
            }
            clearArray(SaveVars.SV_BUFF_LEVEL);

            // Owned slots and ships are wiped with clearArray and then written back explicitly as
            // false, 3 slots and 16 ships, so those keys exist again after the reset.
            clearArray(SaveVars.SV_SLOT_OWNED);
            for (int i = 0; i < 3; i++)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_SLOT_OWNED, i);
                setVarB(str[0], str[1], false);
            }

            clearArray(SaveVars.SV_SHIP_OWNED);
            for (int i = 0; i < 16; i++)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, i);
                setVarB(str[0], str[1], false);
            }

            // Intro flags for bots 0, 1, 2 and 5 are cleared through VAR_INDEX. The loop after
            // them clears indices 0 to 5 under names built by getName, such as "<name>_4", in the
            // store named by g_pSaveNames.
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 0);
            setVarB(str[0], str[1], false);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, 0);
            setVarB(str[0], str[1], false);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 1);
            setVarB(str[0], str[1], false);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, 1);
            setVarB(str[0], str[1], false);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 2);
            setVarB(str[0], str[1], false);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, 2);
            setVarB(str[0], str[1], false);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 5);
            setVarB(str[0], str[1], false);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, 5);
            setVarB(str[0], str[1], false);
	
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, 0);
            setVarB(str[0], str[1], false);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 0);
            setVarB(str[0], str[1], false);

            for (int i = 0; i < 6; i++)
            {
                setVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_SHOWN][0], getName(SaveVars.SV_BOT_INTRO_SHOWN, i), false);
                setVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_GIFTED][0], getName(SaveVars.SV_BOT_INTRO_GIFTED, i), false);
            }

            // The current bot slot goes back to 0 and coin gain is switched back on, matching the
            // true default that isEnabledGainCoin returns when the value is absent.
            setVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CURRENT_BOT_SLOT][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CURRENT_BOT_SLOT][1], 0);

            str = GlobalMembers.VAR(SaveVars.SV_ENABLE_GAIN_COIN);
            setVarB(str[0], str[1], true);
        }


        //========================================================
        //	restoreFromProfile
        //========================================================
        public void restoreFromProfile(Profile restoreProfile)
        {
            // Copies progress from another loaded profile into this one; a null source changes
            // nothing. Values missing in the source arrive as 0 or false, except coin gain, which
            // defaults to true. The history table is copied too, but the achievement list and the
            // "sy" store are not.
            if (restoreProfile == null)
            {
                return;
            }
	
	
            String[] str;

            // Resources
            str = GlobalMembers.VAR(SaveVars.SV_CASH);
            setVarL(str[0], str[1], restoreProfile.getVarL(str[0], str[1], 0));
            str = GlobalMembers.VAR(SaveVars.SV_BATTERIES);
            setVarL(str[0], str[1], restoreProfile.getVarL(str[0], str[1], 0));
            str = GlobalMembers.VAR(SaveVars.SV_POWERCRYSTALS);
            setVarL(str[0], str[1], restoreProfile.getVarL(str[0], str[1], 0));

            // Progress
            // Populate
            str = GlobalMembers.VAR(SaveVars.SV_GAMES_PLAYED);
            setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
            str = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
            setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
            str = GlobalMembers.VAR(SaveVars.SV_LONGEST_TIME);
            setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
            str = GlobalMembers.VAR(SaveVars.SV_FB_LIKE);
            setVarB(str[0], str[1], restoreProfile.getVarB(str[0], str[1]));

            int nCurBotSlot = restoreProfile.getVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CURRENT_BOT_SLOT][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CURRENT_BOT_SLOT][1], 0);
            setVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CURRENT_BOT_SLOT][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CURRENT_BOT_SLOT][1], nCurBotSlot);

            // Need to populate this into an array
            int num = 4;
            for (int i = 0; i < num; i++)
            {
                // Per mode, the keys that resetOriProfile clears are copied from the source, apart
                // from the bot equipment entries, which are left as they are.
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, i);
                setVarB(str[0], str[1], restoreProfile.getVarB(str[0], str[1], false));
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_MAX, i);
                setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_GAMES_PLAYED, i);
                setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_PLANES_LANDED, i);
                setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_SCORE, i);
                setVarL(str[0], str[1], restoreProfile.getVarL(str[0], str[1], 0));
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_DATE, i);
                setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, i);
                setVarL(str[0], str[1], restoreProfile.getVarL(str[0], str[1], 0));
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_DATE, i);
                setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_LONGEST_TIME, i);
                setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_LONGEST_DATE, i);
                setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));

                // History is copied field by field into this table's existing entries, with the
                // three bot ids copied one element at a time rather than by taking the source's
                // entries.
                for (int j = 0; j < 50; j++)
                {
                    m_pScoreHistory[i, j].nScore = restoreProfile.m_pScoreHistory[i, j].nScore;
                    m_pScoreHistory[i, j].nDate = restoreProfile.m_pScoreHistory[i, j].nDate;
                    m_pScoreHistory[i, j].nShips = restoreProfile.m_pScoreHistory[i, j].nShips;
                    m_pScoreHistory[i, j].nTime = restoreProfile.m_pScoreHistory[i, j].nTime;
                    m_pScoreHistory[i, j].nCoins = restoreProfile.m_pScoreHistory[i, j].nCoins;

                    m_pScoreHistory[i, j].nBots[0] = restoreProfile.m_pScoreHistory[i, j].nBots[0];
                    m_pScoreHistory[i, j].nBots[1] = restoreProfile.m_pScoreHistory[i, j].nBots[1];
                    m_pScoreHistory[i, j].nBots[2] = restoreProfile.m_pScoreHistory[i, j].nBots[2];

                    m_pScoreHistory[i, j].nStage = restoreProfile.m_pScoreHistory[i, j].nStage;
                    m_pScoreHistory[i, j].nProgress = restoreProfile.m_pScoreHistory[i, j].nProgress;
                    m_pScoreHistory[i, j].nMothership = restoreProfile.m_pScoreHistory[i, j].nMothership;

                    m_pScoreHistory[i, j].bSynced = restoreProfile.m_pScoreHistory[i, j].bSynced;
                }
            }
	
            // All four buff arrays are deleted from this profile first. Each of the 14 buffs is
            // then copied only when the source has a valid level entry for it, so a buff the
            // source never stored stays absent here instead of keeping this profile's old value.
            clearArray(SaveVars.SV_BUFF_LEVEL);
            clearArray(SaveVars.SV_BUFF_XP);
            clearArray(SaveVars.SV_BUFF_ENERGY);
            clearArray(SaveVars.SV_BUFF_RECHARGE_DATE);
            for (int i = 0; i < 14; i++)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_LEVEL, i);
                if (restoreProfile.isValid(str[0], str[1]))
                {
                    str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_LEVEL, i);
                    setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
                    str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_XP, i);
                    setVarL(str[0], str[1], restoreProfile.getVarL(str[0], str[1], 0));
                    str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_ENERGY, i);
                    setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
                    str = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_RECHARGE_DATE, i);
                    setVarI(str[0], str[1], restoreProfile.getVarI(str[0], str[1], 0));
                }
            }

            // Slots and ships follow the same pattern: delete every matching key, then write all 3
            // slot and 16 ship flags from the source, defaulting to false.
            clearArray(SaveVars.SV_SLOT_OWNED);
            for (int i = 0; i < 3; i++)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_SLOT_OWNED, i);
                setVarB(str[0], str[1], restoreProfile.getVarB(str[0], str[1], false));
            }

            clearArray(SaveVars.SV_SHIP_OWNED);
            for (int i = 0; i < 16; i++)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, i);
                setVarB(str[0], str[1], restoreProfile.getVarB(str[0], str[1], false));
            }

            // Bot intro flags are switched on from the games count just restored. Above 2 games
            // sets intro 0, above 4 adds intro 1, and above 5 adds intros 2 and 5; for example, 5
            // games sets 0 and 1 but not 2 or 5. The loop further down then copies the source's
            // flags for indices 0 to 5 under getName names.
            str = GlobalMembers.VAR(SaveVars.SV_GAMES_PLAYED);
            int nGamesPlayed = getVarI(str[0], str[1]);
            if (nGamesPlayed > 2)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 0);
                setVarB(str[0], str[1], true);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, 0);
                setVarB(str[0], str[1], true);
            }
            if (nGamesPlayed > 4)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 1);
                setVarB(str[0], str[1], true);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, 1);
                setVarB(str[0], str[1], true);
            }
            if (nGamesPlayed > 5)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 2);
                setVarB(str[0], str[1], true);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, 2);
                setVarB(str[0], str[1], true);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 5);
                setVarB(str[0], str[1], true);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, 5);
                setVarB(str[0], str[1], true);
            }

            // Coin gain defaults to true here, unlike the other flags, matching isEnabledGainCoin.
            str = GlobalMembers.VAR(SaveVars.SV_ENABLE_GAIN_COIN);
            setVarB(str[0], str[1], restoreProfile.getVarB(str[0], str[1], true));
	
            for (int i = 0; i < 6; i++)
            {
                bool bIntroShown = restoreProfile.getVarB(GlobalMembers.g_pSaveNames[(int)(SaveVars.SV_BOT_INTRO_SHOWN)][0], getName(SaveVars.SV_BOT_INTRO_SHOWN, i), false);
                setVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_SHOWN][0], getName(SaveVars.SV_BOT_INTRO_SHOWN, i), bIntroShown);

                bool bIntroGifted = restoreProfile.getVarB(GlobalMembers.g_pSaveNames[(int)(SaveVars.SV_BOT_INTRO_GIFTED)][0], getName(SaveVars.SV_BOT_INTRO_GIFTED, i), false);
                setVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_GIFTED][0], getName(SaveVars.SV_BOT_INTRO_GIFTED, i), bIntroGifted);
            }

            nCurBotSlot = restoreProfile.getVarI(GlobalMembers.g_pSaveNames[(int)(SaveVars.SV_CURRENT_BOT_SLOT)][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CURRENT_BOT_SLOT][1], 0);
            setVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CURRENT_BOT_SLOT][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CURRENT_BOT_SLOT][1], nCurBotSlot);
        }



        //========================================================
        //	saveAll - called on each quit
        //========================================================
        public void saveAll()
        {
            // Achievement states are written into "pf" first, under the keys loadProfile reads, so
            // that save("pf") includes them. Both stores are then saved before the history file is
            // written.
            string fname;
            var achievementList = GlobalMembers.mgrAchievements.getList();
            foreach (var achieve in achievementList)
            {
                fname = String.Format("{0}.{1}", achieve.pNameW, "achieved");
                setVarB("pf", fname, achieve.bAchieved);
                fname = String.Format("{0}.{1}", achieve.pNameW, "time");
                setVarI("pf", fname, achieve.tAchieved);
            }
            
            save("sy");
            save("pf");

            // The history file uses the same key and name pattern that loadProfile reads; if
            // openWrite fails, no history is written.
            FMCryptFile outFile = new FMCryptFile(GlobalMembers.pProfileKey);
            fname = String.Format("prof_history_{0}.sav", GlobalMembers.g_nActiveMemberId);
            if (outFile.openWrite(fname, true))
            {
                // Save all 4 profile score histories - can refactor later, to save just one of them per save.

                // The order that you write these bytes out must be same as order read back in loadProfile()

                outFile.setInt(58128226);    // Magic
                outFile.setInt(8);  // Version
                outFile.setInt(4);	// Mode count - for future expansion

                // For each mode, the loop below looks for the highest filled slot, scanning from
                // 49 down to 1 and stopping at the first nDate above 0; slot 0 is never tested.
                // Example: slots 0 to 6 filled give max 6 and a count of 7. An empty mode ends
                // with max 0 and a count of 1, so slot 0 is always written. Empty slots below the
                // highest filled one are written too.
                for (int i = 0; i < 4; i++)
                {
                    int max;
                    // Find the last entry that was set - write count of how many we're writing
                    for (max = 49; max > 0; max--)
                    {
                        if (m_pScoreHistory[i, max].nDate > 0)
                        {
                            break;
                        }

                    }

                    // 'max' is the index where they have been set, so add 1 to get count to save
                    max++;

                    outFile.setInt(max);

                    // Record fields go out in the order loadProfile reads for version 8: two
                    // longs, three ints, three shorts including nMothership, three bot ints and
                    // the synced flag.
                    for (int j = 0; j < max; j++)
                    {
                        outFile.setLong(m_pScoreHistory[i, j].nScore);
                        outFile.setLong(m_pScoreHistory[i, j].nCoins);
                        outFile.setInt(m_pScoreHistory[i, j].nDate);
                        outFile.setInt(m_pScoreHistory[i, j].nTime);
                        outFile.setInt(m_pScoreHistory[i, j].nShips);
                        outFile.setShort(m_pScoreHistory[i, j].nStage);
                        outFile.setShort(m_pScoreHistory[i, j].nProgress);
                        outFile.setShort(m_pScoreHistory[i, j].nMothership);

                        for (int k = 0; k < 3; k++)
                        {
                            outFile.setInt(m_pScoreHistory[i, j].nBots[k]);
                        }

                        outFile.setBool(m_pScoreHistory[i, j].bSynced);
                    }
                }
		
                outFile.close();
            }
        }





        //========================================================
        //	scoreLevel
        //========================================================
        public void scoreLevel()
        {
            // Called once a run ends. The coins earned in the run are added to cash first. Then
            // stage progress, last and best results, the history table and longest time are
            // updated for the current mode, and everything is saved.
            gainCurrency((int)SaveVars.SV_CASH, GlobalMembers.g_GameState.nCoinsEarnt);

            int mode = ((int)GlobalMembers.g_GameState.nMode);

            // Both record flags start false and are set again below only when this run beats a
            // stored value.
            GlobalMembers.g_GameState.bBestScore = false;
            GlobalMembers.g_GameState.bLongestTime = false;

            // Check max stage
            String[] str;

            str = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_MAX, mode);
            int maxStage = getVarI(str[0], str[1]);

            // Determine the selected stage as the next one if the player beat this one;
            //  and pass that as max stage if it is greater than starred stage.
            // If this level was failed, this stage will not unlock or star
            int nSelectedStage = (GlobalMembers.g_GameState.bPass ? (GlobalMembers.g_GameState.nCurStage + 1) : GlobalMembers.g_GameState.nCurStage);
            // Example: with a stored max stage of 5, passing stage 5 gives 6, so both the max and
            // the selected stage become 6. Failing stage 5 gives 5, which is not greater, so
            // nothing changes. The selected stage only moves when the max rises.
            if (nSelectedStage > maxStage)
            {
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_MAX, mode);
                setVarI(str[0], str[1], nSelectedStage);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_SEL, mode);
                setVarI(str[0], str[1], nSelectedStage);
            }

            // Last score
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_SCORE, mode);
            setVarL(str[0], str[1], GlobalMembers.g_GameState.nScoreL);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_DATE, mode);
            setVarI(str[0], str[1], GlobalMembers.time());

            str = GlobalMembers.VAR(SaveVars.SV_LAST_SCORE);
            setVarL(str[0], str[1], GlobalMembers.g_GameState.nScoreL);
            str = GlobalMembers.VAR(SaveVars.SV_LAST_DATE);
            setVarI(str[0], str[1], GlobalMembers.time());


            // Score history, best history

            // Calc number of scores in history.  Note this will be wrong if the latest scor
            // happens to be 0, but we could tolerate that.  I can't think of an elegant way
            // to handle that - we could set all scores to 0xff to mark as empty, as that would
            // never be a real score.  Maybe later.
            int n = 48;	// Last in history would already have been moved "down" one if 50 scores in table
            // When the scan finds a filled slot, n stays at that index and count is n + 1. With no
            // filled slot, n ends at -1, count stays 0 and the next loop does not run. Example:
            // slots 0 to 9 filled give n = 9 and count = 10.
            int count = 0;

            while (n >= 0)
            {
                // Find last items that were set
                if (m_pScoreHistory[mode, n].nDate > 0)
                {
                    count = n + 1;
                    break;
                }
                n--;
            }

            // Find other details - place on the table, and average score
            GlobalMembers.g_GameState.nBestIn = 50;
            // The second loop walks from n down to 0, adding every score to the sum and moving
            // nBestIn to any slot whose score is at least the new one. Because it walks downwards,
            // the smallest such index wins. Example: history scores 300, 100, 500 and a new score
            // of 200 give nBestIn 0 and a sum of 900, averaged to 300. If no stored score reaches
            // the new one, nBestIn stays 50.
            GlobalMembers.g_GameState.nAvgScoreL = 0;
            while (n >= 0)
            {
                if (m_pScoreHistory[mode, n].nScore >= GlobalMembers.g_GameState.nScoreL)
                {
                    GlobalMembers.g_GameState.nBestIn = n;
                }
                GlobalMembers.g_GameState.nAvgScoreL += m_pScoreHistory[mode, n].nScore;
                n--;
            }

            if (count > 0)
            {
                // Dividing only when count is above 0 avoids a division by zero for a mode with no
                // history; the average then stays 0.
                GlobalMembers.g_GameState.nAvgScoreL /= (ulong)count;
            }

            int gamesPlayed;
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_GAMES_PLAYED, mode);
            gamesPlayed = GlobalMembers.g_pProfile.getVarI(str[0], str[1]);
            // nBestIn is capped at the mode's games played. Example: after 3 games with no higher
            // stored score, 50 becomes 3.
            if (GlobalMembers.g_GameState.nBestIn > gamesPlayed)
            {
                GlobalMembers.g_GameState.nBestIn = gamesPlayed;
            }


            // Copy new score into current history
            int j = 49;
            // The shift starts at slot 49, or at 48 when slot 49 holds a score equal to the mode's
            // best. In the second case slot 49 is kept and the old slot 48 is overwritten, so the
            // best result sitting at the tail is not pushed out. The best compared here is the
            // value stored before this run. An empty slot 49 has score 0, and against a best of 0
            // it also takes the 48 path.
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, mode);
            if (m_pScoreHistory[mode, j].nScore == getVarL(str[0], str[1]))
            {
                j--;
            }

            // Each pass copies slot j - 1 into slot j, moving every entry one place older; the
            // previous content of the starting slot is lost.
            for (; j > 0; j--)
            {
                m_pScoreHistory[mode, j].nScore = m_pScoreHistory[mode, j - 1].nScore;
                m_pScoreHistory[mode, j].nCoins = m_pScoreHistory[mode, j - 1].nCoins;
                m_pScoreHistory[mode, j].nDate = m_pScoreHistory[mode, j - 1].nDate;
                m_pScoreHistory[mode, j].nTime = m_pScoreHistory[mode, j - 1].nTime;
                m_pScoreHistory[mode, j].nShips = m_pScoreHistory[mode, j - 1].nShips;

                m_pScoreHistory[mode, j].nStage = m_pScoreHistory[mode, j - 1].nStage;
                m_pScoreHistory[mode, j].nProgress = m_pScoreHistory[mode, j - 1].nProgress;
                m_pScoreHistory[mode, j].nMothership = m_pScoreHistory[mode, j - 1].nMothership;


                for (int i = 0; i < 3; i++)
                {
                    m_pScoreHistory[mode, j].nBots[i] = m_pScoreHistory[mode, j - 1].nBots[i];
                }

                m_pScoreHistory[mode, j].bSynced = m_pScoreHistory[mode, j - 1].bSynced;
            }

            // insert new
            m_pScoreHistory[mode, 0].nScore = GlobalMembers.g_GameState.nScoreL;
            m_pScoreHistory[mode, 0].nCoins = GlobalMembers.g_GameState.nCoinsEarnt;
            m_pScoreHistory[mode, 0].nDate = GlobalMembers.time();
            m_pScoreHistory[mode, 0].nTime = GlobalMembers.g_GameState.nTime;
            m_pScoreHistory[mode, 0].nShips = GlobalMembers.g_GameState.nLanded;

            m_pScoreHistory[mode, 0].nStage = (short)(GlobalMembers.g_GameState.nCurStage);
            // Stage progress becomes a rounded percentage: 0.456 gives 45.6 + 0.5 = 46.1, which
            // the short cast truncates to 46.
            m_pScoreHistory[mode, 0].nProgress = (short)(GlobalMembers.g_GameState.fStageProgress * 100.0f + 0.50f);
            m_pScoreHistory[mode, 0].nMothership = (short)(GlobalMembers.g_GameState.nShip);

            for (int i = 0; i < 3; i++)
            {
                m_pScoreHistory[mode, 0].nBots[i] = GlobalMembers.g_GameState.nBotEquip[i];
            }

            m_pScoreHistory[mode, 0].bSynced = false;

            // Best Score / Date
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, mode);
            // A new best needs a strictly higher score; an equal score is not a record. In both
            // branches, nPrevBestScore holds the stored best, read before any overwrite.
            if (getVarL(str[0], str[1]) < GlobalMembers.g_GameState.nScoreL)
            {
                GlobalMembers.g_GameState.bBestScore = true;
                GlobalMembers.g_GameState.nPrevBestScore = getVarL(str[0], str[1]);
                setVarL(str[0], str[1], GlobalMembers.g_GameState.nScoreL);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_DATE, mode);
                setVarI(str[0], str[1], GlobalMembers.time());
            }
            else
            {
                GlobalMembers.g_GameState.bBestScore = false;
                GlobalMembers.g_GameState.nPrevBestScore = getVarL(str[0], str[1]);
            }

            // Duplicate globally for player badge
            str = GlobalMembers.VAR(SaveVars.SV_BEST_SCORE);
            // The global best only follows a higher score and sets no flag on the game state.
            if (getVarL(str[0], str[1]) < GlobalMembers.g_GameState.nScoreL)
            {
                setVarL(str[0], str[1], GlobalMembers.g_GameState.nScoreL);
                str = GlobalMembers.VAR(SaveVars.SV_BEST_DATE);
                setVarI(str[0], str[1], GlobalMembers.time());
            }


            // Longest time
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_LONGEST_TIME, mode);
            // The longest time follows the same strict test. Unlike the score branch,
            // nPrevLongestTime is only updated when a new record is set, so otherwise it keeps its
            // earlier value.
            if (getVarI(str[0], str[1]) < GlobalMembers.g_GameState.nTime)
            {
                GlobalMembers.g_GameState.bLongestTime = true;
                GlobalMembers.g_GameState.nPrevLongestTime = getVarI(str[0], str[1]);
                setVarI(str[0], str[1], GlobalMembers.g_GameState.nTime);
                str = GlobalMembers.VAR_INDEX(SaveVars.SV_LONGEST_DATE, mode);
                setVarI(str[0], str[1], GlobalMembers.time());
            }
	
            // Duplicate globally for player badge	
            str = GlobalMembers.VAR(SaveVars.SV_LONGEST_TIME);
            if (getVarI(str[0], str[1]) < GlobalMembers.g_GameState.nTime)
            {
                setVarI(str[0], str[1], GlobalMembers.g_GameState.nTime);
                str = GlobalMembers.VAR(SaveVars.SV_LONGEST_DATE);
                setVarI(str[0], str[1], GlobalMembers.time());
            }

            // Every finished run rewrites both stores and the whole history file.
            saveAll();
        }

        //========================================================
        //	landPlane - called when a plane landed OK on the build pad
        //========================================================
        public bool landPlane(PlaneCast nCast)
        {
            // If a law enforcement/security craft - don't bother with any award crace
            switch (nCast)
            {
                // These four casts leave every counter untouched and return false; any other cast
                // is counted and returns true.
                case PlaneCast.CAST_PLANE_BOMB:
                case PlaneCast.CAST_MISSILE_PLAYER:
                case PlaneCast.CAST_CARGO_MISSILES:
                case PlaneCast.CAST_ADRIFT_PERSON:
                    return false;
                default:
                    break;
            }

            int dwCount = 0;
            String[] str;
            str = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
            // The global count is taken from what incVarI returns and drives the achievements; the
            // per-mode counter and the run's nLanded are raised alongside it.
            dwCount = incVarI(str[0], str[1]);
            str = GlobalMembers.VAR_INDEX(SaveVars.SV_PLANES_LANDED, (int)(GlobalMembers.g_GameState.nMode));
            incVarI(str[0], str[1]);
            GlobalMembers.g_GameState.nLanded++;

            // Both thresholds use >=, so achieve is called again on every landing past them;
            // whether it counts as new depends on the achievement manager's return value.
            if (dwCount >= 1000)
            {
                // First 1000 crafts landed!
                achieve("Land_1000");
            }

            if (dwCount >= 10000)
            {
                achieve("Land_10000");
            }
	
            return true;
        }

        //========================================================
        //	crashPlane - called when a plane crashed (mid air)
        //========================================================
        public void crashPlane(PlaneCast nCast)
        {
            // Ignore cast_adrift_person and cast_plane_bomb
            // as gameplay is designed so it's not near misses

            if (nCast == PlaneCast.CAST_ADRIFT_PERSON || nCast == PlaneCast.CAST_PLANE_BOMB)
                return;

            // Only the run's crash counter changes; nothing in the stores is written.
            GlobalMembers.g_GameState.nCrashed++;
        }


        public void achieve(string nName, bool syncToXBOX_Live = true)
        {
            // Does nothing when USE_TRIAL_VERSION is set. A name is added to the run's
            // vAchievements and pushed to the gamer services only when the achievement manager
            // returns a value above 0 for it.
            if (GlobalMembers.USE_TRIAL_VERSION)
                return;
            if (GlobalMembers.mgrAchievements.achieve(nName) > 0)
            {
                GlobalMembers.g_GameState.vAchievements.Add(nName);

                // Sync to XBOX_Live
                // Note:  syncToLive will be set at various calls of achieve - false when the local profile have it's own save data and would be overwritten again after achieving (with default game's savedata)
                if (syncToXBOX_Live)
                {
                    // The condition reduces to USE_XBOX_SERVICE or SIM_UPDATE_VER being true; for
                    // example, service off with SIM_UPDATE_VER on still syncs.
                    if (GlobalMembers.USE_XBOX_SERVICE || (!GlobalMembers.USE_XBOX_SERVICE && GlobalMembers.SIM_UPDATE_VER))
                    {
                        syncAchievement(nName);
                    }
                }
            }
        }


        //========================================================
        //	Profile::getCurrency
        //========================================================
        public ulong getCurrency(int nVar)
        {
            String[] str;
            // nVar is a SaveVars value passed as an int and cast back to pick the variable;
            // balances are read as unsigned longs.
            str = GlobalMembers.VAR((SaveVars)nVar);
            return getVarL(str[0], str[1]);
        }


        //========================================================
        //	Profile::gainCurrency
        //========================================================
        public void gainCurrency(int nVar, ulong nGain)
        {
            String[] str;
            str = GlobalMembers.VAR((SaveVars)nVar);
            // The gain is added to the stored balance and written straight back; nothing is saved
            // to disk here.
            ulong nCurAmount = getVarL(str[0], str[1]);
            nCurAmount += nGain;
            setVarL(str[0], str[1], nCurAmount);
        }



        //========================================================
        //	Profile::loseCurrency
        //========================================================
        public void loseCurrency(int nVar, ulong nLose)
        {
            String[] str;
            str = GlobalMembers.VAR((SaveVars)nVar);
            ulong nCurAmount = getVarL(str[0], str[1]);
            // The balance never goes below 0, because a loss equal to or above it sets 0. Example:
            // 30 with a loss of 50 gives 0; 50 with a loss of 20 gives 30.
            if (nLose >= nCurAmount)
            {
                nCurAmount = 0;
            }
            else
            {
                nCurAmount -= nLose;
            }
            setVarL(str[0], str[1], nCurAmount);
        }


        public void enableGainCoin(bool isEnable)
        {
            String[] str;
            str = GlobalMembers.VAR(SaveVars.SV_ENABLE_GAIN_COIN);
            // Writes the flag that isEnabledGainCoin reads back.
            setVarB(str[0], str[1], isEnable);
        }

        public bool isEnabledGainCoin()
        {
            String[] str;
            str = GlobalMembers.VAR(SaveVars.SV_ENABLE_GAIN_COIN);
            // An unset flag reads as true, so coin gain is on for a profile that never stored it.
            return getVarB(str[0], str[1], true);
        }

        public void gainCoins(long nDCoins, bool bInGame = false)
        {
            // In the tutorial mode, while the "game" scene is active, the call returns without
            // adding coins.
            bool isTutorial = (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SCHOOL);
            bool isGameinProgress = GlobalMembers.g_pEng.getScene("game", false).m_bActive;
            if (isTutorial)
            {
                if (isGameinProgress)
                {
                    return; // doesn't add coins during tutorial
                }
            }

            // In game, coins only accumulate in the run's nCoinsEarnt; cash itself changes when
            // scoreLevel adds that total.
            if (bInGame)
            {
                GlobalMembers.g_GameState.nCoinsEarnt += (ulong)nDCoins;
            }
        }

        public void loseCoins(long nDCoins)
        {
            // With isInfinityCoin set, the balance is left alone, but the purchase sound still
            // plays.
            if (!GlobalMembers.isInfinityCoin)
            {
                loseCurrency((int)SaveVars.SV_CASH, (ulong)nDCoins);
            }
            GlobalMembers.mgrSound.play(3);	// SFX_PURCHASE_04	//coins consumed
        }

        public ulong getCoins()
        {
            return getCurrency((int)SaveVars.SV_CASH);
        }

        public string getName(SaveVars nVar, int nIndex)
        {
            // Builds an indexed name from the variable's base name; index 4 gives "<name>_4".
            return String.Format("{0}_{1}", GlobalMembers.g_pSaveNames[(int)nVar][1], nIndex);
        }


        //========================================================
        //	clearArray - clear all array variables
        //========================================================
        public void clearArray(SaveVars nVar)
        {
            // Finds the store named by element 0 of the variable's save name. An index outside
            // m_vSaves, or a store that is not open, makes the call do nothing.
            int nSaveIndex = getSave(GlobalMembers.g_pSaveNames[(int)nVar][0]);
            if ((nSaveIndex < 0) || (nSaveIndex >= m_vSaves.Count))
            {
                return;
            }

            SaveInfo pSave = m_vSaves[nSaveIndex];

            if (!pSave.bOpen)
            {
                return;
            }

            // Can't find a better way than this... delete key/value pair pairs of the right name
            List<FMUserData.ValueKey> keysToRemove = new List<FMUserData.ValueKey>();
            var valuesPairList = pSave.m_vValues;
            // Matching is by substring: any value whose name contains the variable's base name
            // anywhere is deleted, not only indexed copies of it.
            foreach (var key in valuesPairList)
            {
                if (key.Key.sName.IndexOf(GlobalMembers.g_pSaveNames[(int)nVar][1]) >= 0)
                {
                    GlobalMembers.SAFE_DELETE(key.Value);
                    keysToRemove.Add(key.Key);
                }
            }
            // Keys are collected first and removed in a second pass, since changing a standard
            // .NET collection while foreach enumerates it throws.
            foreach (var key in keysToRemove)
            {
                pSave.m_vValues.Remove(key);
            }
            // The store is marked edited even when nothing matched.
            pSave.bEdited = true;
        }

        public void setProductOwned(uint nProductId, bool owned = true)
        {
            // Numeric ids are zero-padded to four digits, so 7 becomes "product_0007"; the string
            // overload appends the id unchanged. Both overloads write through g_pProfile rather
            // than this instance.
            string varName = String.Format("product_{0:D4}", nProductId);
            GlobalMembers.g_pProfile.setVarB("pf", varName, owned);
        }
        public void setProductOwned(String sProductId, bool owned = true)
        {
            string varName = "product_" + sProductId;
            GlobalMembers.g_pProfile.setVarB("pf", varName, owned);
        }

        public bool getProductOwned(uint nProductId)
        {
            string varName = String.Format("product_{0:D4}", nProductId);
            // Unknown products read as not owned.
            return GlobalMembers.g_pProfile.getVarB("pf", varName, false);
        }
        public bool getProductOwned(String sProductId)
        {
            string varName = "product_" + sProductId;
            return GlobalMembers.g_pProfile.getVarB("pf", varName, false);
        }


        public void clearProducts()
        {
            // Clears anything with 'product_' in the name
            clearArray(SaveVars.SV_PRODUCT_OWNED);
        }


        public void unlockAllLevels()
        {
            // Loop through modes 0/1/2/3
            for (int j = 0; j < 4; j++)
            {
                // Every mode is unlocked and its max stage set to 18. The scene stack is then
                // rebuilt with "background" as root and "menuMode" on top, and nothing is saved
                // here.
                String[] str = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, j);
                setVarB(str[0], str[1], true);

                str = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_MAX, j);
                setVarI(str[0], str[1], 18);
            }

            GlobalMembers.g_pEng.setRootScene("background", null);
            GlobalMembers.g_pEng.pushScene("menuMode", null);
        }

        public void cheatMoney(bool bClear)
        {
            String[] str;
            // Clearing sets cash to 0; otherwise 5000 is added to the current balance. Both paths
            // go through g_pProfile.
            if (bClear)
            {
                str = GlobalMembers.VAR(SaveVars.SV_CASH);
                GlobalMembers.g_pProfile.setVarL(str[0], str[1], 0);
            }
            else
            {
                //cash
                str = GlobalMembers.VAR(SaveVars.SV_CASH);
                ulong nCurAmount = GlobalMembers.g_pProfile.getVarL(str[0], str[1], 0);
                nCurAmount += 5000;
                GlobalMembers.g_pProfile.setVarL(str[0], str[1], nCurAmount);
            }
        }



        public void cheatHistory()
        {
            // For each mode, slots after the highest filled one are filled with random results,
            // and existing entries are kept. The scan leaves i at the highest slot with nDate
            // above 0, or at -1, and i++ turns that into the first free slot, so an empty mode is
            // filled from slot 0.
            int nTime = GlobalMembers.time();

            // if first score - set to current date
            for (int m = 0; m < 4; m++)
            {
                int i = 49;
                for (; i >= 0; i--)
                {
                    if (m_pScoreHistory[m, i].nDate > 0)
                    {
                        nTime = GlobalMembers.time();
                        break;
                    }
                }
                i++;

                for (; i < 50; i++)
                {
                    // NextDouble is below 1, so scores run from 1000 up to about 100000, coins
                    // from 100 up to about 5000, stage from 0 to 19 and progress from 0 to 99.
                    // Every generated slot gets the current time as its date, which makes it count
                    // as filled.
                    m_pScoreHistory[m, i].nScore = 1000u + (uint)(99000.0f * (float)GlobalMembers.g_Random.NextDouble());
                    m_pScoreHistory[m, i].nCoins = 100u + (uint)(4900.0f * (float)GlobalMembers.g_Random.NextDouble());
                    m_pScoreHistory[m, i].nDate = nTime;
                    m_pScoreHistory[m, i].nTime = 1000;
                    m_pScoreHistory[m, i].nShips = 1;
                    m_pScoreHistory[m, i].nStage = (short)(20.0f * (float)GlobalMembers.g_Random.NextDouble());
                    m_pScoreHistory[m, i].nProgress = (short)(100.0f * (float)GlobalMembers.g_Random.NextDouble());
                    m_pScoreHistory[m, i].nMothership = 0;

                    // Bot ids 0 to 13 are offered in order, and each is taken when the low two
                    // bits of a random number are not both zero, 3 chances in 4, until three are
                    // picked. If fewer than three are picked, the remaining nBots entries keep
                    // their previous values.
                    for (int j = 0, n = 0; n < 14 && j < 3; n++)
                    {
                        if ((GlobalMembers.g_Random.Next(65536) & 0x3) != 0) // 75% busy
                        {
                            m_pScoreHistory[m, i].nBots[j++] = n;
                        }
                    }
                    m_pScoreHistory[m, i].bSynced = false;
                }
            }
        }

        public void cheatEraseData()
        {
            // Restores both stores' defaults and empties the history, then rebuilds the scene
            // stack on "menu".
            reset(true);
            GlobalMembers.g_pEng.saveLoadingImg();
            GlobalMembers.g_pEng.setRootScene("background", null);
            GlobalMembers.g_pEng.pushScene("menu", null);
        }

        public bool getBestScoreHistory(int mode, ref ScoreInfo info)
        {
            // Scans from the newest slot and returns the first filled entry whose score and date
            // both equal the mode's stored best score and best date. On a miss it returns false,
            // and info is not assigned.
            for (int i = 0; i < 50; i++)
            {
                if (m_pScoreHistory[mode, i].nDate > 0)
                {
                    String[] best = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, mode);
                    String[] best_date = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_DATE, mode);

                    if (GlobalMembers.g_pProfile.m_pScoreHistory[mode, i].nScore == getVarL(best[0], best[1])
                        && GlobalMembers.g_pProfile.m_pScoreHistory[mode, i].nDate == getVarI(best_date[0], best_date[1]))
                    {
                        info = GlobalMembers.g_pProfile.m_pScoreHistory[mode, i];
                        return true;
                    }
                }
            }
            return false;
        }

        public bool getLastScoreHistory(int mode, ref ScoreInfo info)
        {
            // Uses the same scan as getBestScoreHistory, matched against the mode's last score and
            // last date instead.
            for (int i = 0; i < 50; i++)
            {
                if (m_pScoreHistory[mode, i].nDate > 0)
                {
                    String[] last_score = GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_SCORE, mode);
                    String[] last_date = GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_DATE, mode);

                    if (GlobalMembers.g_pProfile.m_pScoreHistory[mode, i].nScore == getVarL(last_score[0], last_score[1])
                        && GlobalMembers.g_pProfile.m_pScoreHistory[mode, i].nDate == getVarI(last_date[0], last_date[1]))
                    {
                        info = GlobalMembers.g_pProfile.m_pScoreHistory[mode, i];
                        return true;
                    }
                }
            }
            return false;
        }




        #region Cloud Services

        // XBOX 360
        public void syncAchievement(string nName)
        {
            // Uses the gamer signed in at player one and returns if there is none. The award is
            // asynchronous, and the gamer is passed as state so the callback can finish it.
            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.One];
            if (gamer == null)
                return;

            try
            {
                gamer.BeginAwardAchievement(nName, AwardAchievementCallback, gamer);
            }
            catch (Exception)
            {
                //catch exceptions thrown when there's no live account.
            }
        }
        // XBOX 360
        protected void AwardAchievementCallback(IAsyncResult result)
        {
            // Ends the award started in syncAchievement, using the gamer carried in AsyncState;
            // any other state is ignored.
            SignedInGamer gamer = result.AsyncState as SignedInGamer;
            if (gamer != null)
                gamer.EndAwardAchievement(result);
        }

        // XBOX 360
        public void syncAchievements()
        {
            // Merges the remote list cached in g_AchievementsXLive with the local one, and runs
            // only when that list has entries. Remote entries with no local name match are
            // ignored.
            if (GlobalMembers.g_AchievementsXLive != null && GlobalMembers.g_AchievementsXLive.Count > 0)
            {
                var achievementsDefaultList = GlobalMembers.mgrAchievements.getList();
                // Synch with local achievements
                List<string> syncOnXboxLive = new List<string>();
                for (int i = 0; i < GlobalMembers.g_AchievementsXLive.Count; i++)
                {
                    Achievement currentAchievement = GlobalMembers.g_AchievementsXLive[i];

                    AchievementInfo achId = null;
                    foreach (var achieve in achievementsDefaultList)
                    {
                        if (achieve.pNameW == currentAchievement.Key)
                        {
                            achId = achieve;
                            break;
                        }
                    }
                    if (achId != null)
                    {
                        // An achievement earned remotely is marked earned locally by setting the
                        // flag directly, without achieve(), so it is not added to the run's
                        // vAchievements. One earned only locally is queued and awarded remotely
                        // afterwards.
                        if (currentAchievement.IsEarned)
                        {
                            achId.bAchieved = true;
                        }
                        else if (achId.bAchieved)
                        {
                            syncOnXboxLive.Add(achId.pNameW);
                        }
                    }
                }

                // Nothing to compare... just send over local achievements to Xbox Live
                foreach (var achieveName in syncOnXboxLive)
                {
                    syncAchievement(achieveName);
                }

                // Saving afterwards writes the merged flags into "pf" through saveAll.
                saveAll();
            }
        }

        // XBOX 360
        protected void GetAchievementsCallback(IAsyncResult result)
        {
            SignedInGamer gamer = result.AsyncState as SignedInGamer;
            if (gamer == null)
                return;

            // EndGetAchievements and the merge run under the lock. Remotely earned achievements go
            // through achieve() with syncing off, so they are recorded locally and in
            // vAchievements without being sent back; local-only ones are awarded remotely. Unlike
            // syncAchievements, this path does not save.
            lock (achievementsLockObject)
            {
                AchievementCollection achievements = gamer.EndGetAchievements(result);

                var achievementsDefaultList = GlobalMembers.mgrAchievements.getList();
                // Synch with local achievements
                List<string> syncOnXboxLive = new List<string>();
                for (int i = 0; i < achievements.Count; i++)
                {
                    Achievement currentAchievement = achievements[i];

                    AchievementInfo achId = null;
                    foreach (var achievement in achievementsDefaultList)
                    {
                        if (achievement.pNameW == currentAchievement.Key)
                        {
                            achId = achievement;
                            break;
                        }
                    }
                    if (achId != null)
                    {
                        if (currentAchievement.IsEarned)
                        {
                            achieve(achId.pNameW, false);
                        }
                        else if (achId.bAchieved)
                        {
                            syncOnXboxLive.Add(achId.pNameW);
                        }
                    }
                }

                foreach (var achieveName in syncOnXboxLive)
                {
                    syncAchievement(achieveName);
                }
            }
        }

        //                           0: RANDOM MODE
        //                           1: SCHOOL MODE / TUTORIAL MODE / TRAINING MODE
        //                           2: NORMAL MODE
        //                           3: EXPERT MODE
        // XBOX 360
        public void syncProfile(GameMode gameMode)
        {
            // Builds a binary snapshot of the profile in a MemoryStream attached to the gamer's
            // Tag, and gives the lifetime best score leaderboard entry a fixed rating of 1000.
            // BinaryWriter writes each value at its static type's width and writes strings
            // length-prefixed, so any reader must follow this exact order and these types.
            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.One];

            LeaderboardWriter leaderboardWriter = gamer.LeaderboardWriter;
            LeaderboardEntry leaderboardEntry = leaderboardWriter.GetLeaderboard(LeaderboardIdentity.Create(LeaderboardKey.BestScoreLifeTime));
            leaderboardEntry.Rating = (long)1000;

            // Xbox Save
            Stream saveStream = new MemoryStream();
            BinaryWriter stringWrite = new BinaryWriter(saveStream);

            gamer.Tag = saveStream;

            stringWrite.Write((int)1);	// v1

            // Check if goal sync overwrite is on, and if so if it needs clearing
            bool bSyncOverWrite = getVarB(GlobalMembers.VAR(SaveVars.SV_SYNC_OVERWRITE));
            // Needs-clearing is true only when overwrite is on and the clear-done flag is not yet
            // set; for example, overwrite on with clear-done off writes true, true.
            bool bSyncNeedsClearing = (bSyncOverWrite && !getVarB(GlobalMembers.VAR(SaveVars.SV_SYNC_CLEAR_DONE)));
            stringWrite.Write(bSyncOverWrite);
            stringWrite.Write(bSyncNeedsClearing);

            String device = "";
            String model = "";
            GlobalMembers.g_pPlatform.getDeviceID(ref device, 63);
            GlobalMembers.g_pPlatform.getDeviceName(ref model, 63);
            // The device id and name are written as length-prefixed strings after the two flags.
            stringWrite.Write(device);
            stringWrite.Write(model);

            // Global values
            stringWrite.Write(getVarL(GlobalMembers.VAR(SaveVars.SV_CASH)));
            stringWrite.Write(getVarL(GlobalMembers.VAR(SaveVars.SV_POWERCRYSTALS)));
            stringWrite.Write(getVarI(GlobalMembers.VAR(SaveVars.SV_GAMES_PLAYED)));
            stringWrite.Write(getVarI(GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED)));
            stringWrite.Write(getVarI(GlobalMembers.VAR(SaveVars.SV_LONGEST_TIME)));
            stringWrite.Write(getVarB(GlobalMembers.VAR(SaveVars.SV_FB_LIKE)));
            stringWrite.Write(getVarS(GlobalMembers.VAR(SaveVars.SV_FB_TOKEN)));

            // Mode values
            ulong score;
            ScoreInfo scoreInfo = new ScoreInfo();
            stringWrite.Write((int)4);	// v16
            // The loop writes blocks for modes 1, 2 and 3; mode 0, listed above the method as
            // random, gets no block.
            for (int i = 1; i <= 3; i++)
            {
                stringWrite.Write(getVarB(GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, i)));
                stringWrite.Write(getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_MAX, i)));
                stringWrite.Write(getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_GAMES_PLAYED, i)));
                stringWrite.Write(getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_PLANES_LANDED, i)));

                // Ensure we are writing initial data if there are no scorehistory games
                if (getLastScoreHistory(i, ref scoreInfo))
                {
                    // Each of the two score blocks has nine values: a score, a date, three bot
                    // ids, ships, stage, progress and mothership. When the history lookup fails, a
                    // score and date from the stored variables are written, followed by bot ids
                    // -1, ships 1, stage 0, progress 100 and mothership 0.
                    stringWrite.Write((ulong)scoreInfo.nScore);
                    stringWrite.Write((int)scoreInfo.nDate);
                    stringWrite.Write((int)scoreInfo.nBots[0]);
                    stringWrite.Write((int)scoreInfo.nBots[1]);
                    stringWrite.Write((int)scoreInfo.nBots[2]);
                    stringWrite.Write((int)scoreInfo.nShips);
                    stringWrite.Write((int)scoreInfo.nStage);
                    stringWrite.Write((int)scoreInfo.nProgress);
                    stringWrite.Write((int)scoreInfo.nMothership);
                }
                else
                {
                    score = getVarL(GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, i));
                    stringWrite.Write(score);
                    stringWrite.Write(getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_DATE, i)));
                    stringWrite.Write((int)-1);
                    stringWrite.Write((int)-1);
                    stringWrite.Write((int)-1);
                    stringWrite.Write((int)1);	// v16
                    stringWrite.Write((int)0);	// v16
                    stringWrite.Write((int)100);	// v16
                    stringWrite.Write((int)0);	// v16
                }

                // The second block is filled from getBestScoreHistory, with the same nine-value
                // fallback layout.
                if (getBestScoreHistory(i, ref scoreInfo))
                {
                    stringWrite.Write((ulong)scoreInfo.nScore);
                    stringWrite.Write((int)scoreInfo.nDate);
                    stringWrite.Write((int)scoreInfo.nBots[0]);
                    stringWrite.Write((int)scoreInfo.nBots[1]);
                    stringWrite.Write((int)scoreInfo.nBots[2]);
                    stringWrite.Write((int)scoreInfo.nShips);
                    stringWrite.Write((int)scoreInfo.nStage);
                    stringWrite.Write((int)scoreInfo.nProgress);
                    stringWrite.Write((int)scoreInfo.nMothership);
                }
                else
                {
                    score = getVarL(GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_SCORE, i));
                    stringWrite.Write(score);
                    stringWrite.Write(getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_LAST_DATE, i)));
                    stringWrite.Write((int)-1);
                    stringWrite.Write((int)-1);
                    stringWrite.Write((int)-1);
                    stringWrite.Write((int)1);	// v16
                    stringWrite.Write((int)0);	// v16
                    stringWrite.Write((int)100);	// v16
                    stringWrite.Write((int)0);	// v16
                }



                stringWrite.Write(getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_LONGEST_TIME, i)));
                stringWrite.Write(getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_LONGEST_DATE, i)));

                // With sync overwrite on, the scan looks from slot 49 down to 1 for the highest
                // filled slot not yet synced, then adds 1 to turn it into a count. If only slot 0
                // qualifies the count is 1, and if none does it is 0. Example: slots 0 to 4 filled
                // and unsynced give 5. All slots below that point are sent, synced or not.
                if (getVarB(GlobalMembers.VAR(SaveVars.SV_SYNC_OVERWRITE)))
                {
                    int pendingScore = 49;
                    while (pendingScore > 0)
                    {
                        // Find last items that were set
                        if (m_pScoreHistory[i, pendingScore].nDate > 0 && !m_pScoreHistory[i, pendingScore].bSynced)
                        {
                            break;
                        }
                        pendingScore--;
                    }
                    if (m_pScoreHistory[i, pendingScore].nDate > 0 && !m_pScoreHistory[i, pendingScore].bSynced)
                    {
                        pendingScore++;
                    }

                    // Score history
                    stringWrite.Write((int)pendingScore);
                    // Values without an int cast go out at their declared width, so the short
                    // stage, progress and mothership fields take two bytes each.
                    for (int j = 0; j < pendingScore; j++)
                    {
                        stringWrite.Write(m_pScoreHistory[i, j].nScore);
                        stringWrite.Write((int)m_pScoreHistory[i, j].nDate);
                        stringWrite.Write(m_pScoreHistory[i, j].nScore);
                        stringWrite.Write((int)m_pScoreHistory[i, j].nTime);
                        stringWrite.Write(m_pScoreHistory[i, j].nCoins);
                        stringWrite.Write((int)m_pScoreHistory[i, j].nBots[0]);
                        stringWrite.Write((int)m_pScoreHistory[i, j].nBots[1]);
                        stringWrite.Write((int)m_pScoreHistory[i, j].nBots[2]);
                        stringWrite.Write(m_pScoreHistory[i, j].nStage);
                        stringWrite.Write(m_pScoreHistory[i, j].nProgress);
                        stringWrite.Write(m_pScoreHistory[i, j].nMothership);
                    }
                }
                else
                {
                    // With overwrite off, only a zero count is written for the history.
                    stringWrite.Write((int)0);
                }
            }
            // Each owned bot of the 14 is written as its index followed by level, XP, energy and
            // recharge date, and -1 ends the list. Slots (3) and ships (16) below use the same
            // index list ended by -1.
            for (int i = 0; i < 14; i++)
            {
                if (GlobalMembers.g_pBots[i].isOwned())
                {
                    stringWrite.Write((int)i);
                    stringWrite.Write(getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_LEVEL, i)));
                    stringWrite.Write(getVarL(GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_XP, i)));
                    stringWrite.Write(getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_ENERGY, i)));
                    stringWrite.Write((int)getVarI(GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_RECHARGE_DATE, i)));
                }
            }
            stringWrite.Write((int)-1);	//close off the array

            for (int i = 0; i < 3; i++)
            {
                if (getVarB(GlobalMembers.VAR_INDEX(SaveVars.SV_SLOT_OWNED, i)))
                {
                    stringWrite.Write((int)i);
                }
            }
            stringWrite.Write((int)-1);	//close off the array

            for (int i = 0; i < 16; i++)
            {
                if (getVarB(GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, i)))
                {
                    stringWrite.Write((int)i);
                }
            }
            stringWrite.Write((int)-1);	//close off the array



            // Achievements
            int achievedCount = 0;
            // Achievements are written as a count followed by name and time pairs; the first pass
            // counts earned entries so the count can precede them.
            var achievementsList = GlobalMembers.mgrAchievements.getList();
            for (int i = 0; i < achievementsList.Count; i++)
            {
                if (achievementsList[i].bAchieved)
                    achievedCount++;
            }
            stringWrite.Write(achievedCount);
            for (int i = 0; i < achievementsList.Count; i++)
            {
                if (achievementsList[i].bAchieved)
                {
                    stringWrite.Write(achievementsList[i].pNameW);
                    stringWrite.Write((uint)achievementsList[i].tAchieved);
                }
            }
        }
        #endregion
    }
}
