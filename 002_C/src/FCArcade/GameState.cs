using System;
using System.Linq;
using System.Collections.Generic;

namespace FCArcade {
public class GameState {
  public bool bOver;																				//!< true if player has died
  public bool bPass;																				//!< true if player is done
  public bool bLoading;
  public GameMode nMode;
  public GameStateEnum nState;																//!< Boss, normal, cargo
  public int nShip;																						//!< index of current ship
  public int nGameRandom;																			//!< randomizer

  public int[] nBotEquip = new int[3];														//! ID of bot optionally loaded
  public bool bBestScore;																			//!< whether high score has been broken
  public ulong nPrevBestScore;																	//!< previous high score
  public bool bLongestTime;																		//!< whether its the longest time played
  public int nPrevLongestTime;																	//!< previous longest run (ms)
  public int nBestIn;																				//!< stage that you have put most distance into
  public List<string> vAchievements = new List<string>();                                        //!< vector of achievements gotten

  public ulong nAvgScoreL;
  public int nTime;																				//!< amount of time passed in current game
  public int nLives;																				//!< lives currently remaining
  public int nLanded;																				//!< total planes landed this run
  public int nLivesLost;																			//!< number of lives lost
  public int nCrashed;																			//!< number of planes crashed
  public ulong nScoreL;																			//!< current score
  public ulong nLastScoreL;																		//!< score prior to last update
  public ulong nCoinsEarnt;																		//!< money earnt in current run
  public ulong nGemsEarnt;																	//!< amount of gems earnt in current run
  public ulong nBonusScore;																	//!< total score for bonus planes
  public bool bLeaderboardScoreTargetSet;
  public ulong nLeaderboardScoreTarget;
  public string sLeaderboardScoreTargetString;

  public int nStartStage;																			//!< stage that was chosen at start of game
  public int nCurStage;																			//!< Current stage of game
  public int nStageSet;																			//!< Current phase-set of game
  public int nStageSetCount;																		//!< number of phase-set times we've been repeated
  public int nStageTimer;																			//!< time since current stage begun (ms)
  public float fStageProgress;																	//!< progress through stage
  public int nMultiplier;																			//!< progress multiplier
  public int nLastRunwayUsed;																		//!< last runway used
  public int nSubState;																			//!< used for boss
  public int nStateTime;																			//!< time passed since entering current state
  public int nStateRate;																			//!< length of time to win/lose game (-1 if least amount possible)
  public ulong nBonusIdealScore;																	//!< current ideal score for a bonus plane (m_nStateRate is the current real score)
  public int nBonusSpawn;																			//!< Number of spawns before bonus section
  public int nCargoTimer;																			//!< timer until a cargo plane appears
  public int nEnemyHits;																			//!< number of hits from enemy since last countdown
  public int nAsteroidTimer;																		//!< timer until next asteroid
  public float nAsteroidAngle; 																	//!< angle at which to send next asteroid

  public bool m_bResurrectionUsed;
  public bool m_bInsuranceUsed;																	//!< true when bot is saving
  public bool m_bPowerCrystal;																	//!< true when bot power crystal is ready
  public int m_nContinueCount;																    //!< number of continues used for this game
    
  public float nGameScale;																		//!< Ratio for game resolution to screen resoluton
  public float nGameScaleInv;
  public float nSpriteScale;																		//!< nGameScale clamped to an integer
  public float nSpriteScaleInv;
  public Vec2D vGameOffset;																		//!< Offset due to scaling (if any)

  public bool bPositiveAction;
  public int nMusicStoppedTimer;

    // Rank status
  public int nCurrentRankId;
  public bool bRankPromotion;																	///Promoting the pilot??

  public int nTotalGameplayTime;

  public GameState() {
    bPositiveAction = false;
    nMusicStoppedTimer = 0;
  }

  public void clear(bool bClearAll) {
    // Stage choice, power crystal, total play time, cargo timer, bots and ship are reset only on a
    // full clear; otherwise they carry over to the next run.
    if (bClearAll) {
      nStartStage = 0;																				// start to 1st stage
      nCurStage = 0;																				// start to 1st stage
      m_bPowerCrystal = false;
      nTotalGameplayTime = 0;
      nCargoTimer = 15000;
      for (int i = 0; i < 3; i++) {
        nBotEquip[i] = -1;
      }
      nShip = 0;
    }
    // Next(65536) gives 0 to 65535, and shifting right by 3 gives 0 to 8191.
    nGameRandom = Math.Abs(GlobalMembers.g_Random.Next(65536) >> 3);
    bOver = false;
    bPass = false;
    bLoading = false;
    bBestScore = false;
    nPrevBestScore = 0;
    bLongestTime = false;
    nPrevLongestTime = 0;
    nBestIn = 0;
    nAvgScoreL = 0;
    nTime = 0;
    nLives = 3;
    nBonusScore = 0;
    nLanded = nCrashed = nLivesLost = 0;
    nLastScoreL = nScoreL = 0;
    nCoinsEarnt = 0;
    nGemsEarnt = 0;
    nAsteroidTimer = 5000;

    nState = GameStateEnum.GAME_STATE_NORMAL;
    nSubState = 0;
    nStateTime = nStateRate = -1;
    nStageSet = nStageSetCount = 0;
    nStageTimer = 0;
    fStageProgress = 0;
    nMultiplier = 0;
    nLastRunwayUsed = -1;
    nEnemyHits = 0;

    m_bResurrectionUsed = m_bInsuranceUsed = false;
    m_nContinueCount = 0;

    bLeaderboardScoreTargetSet = true;
    nLeaderboardScoreTarget = 0;
    sLeaderboardScoreTargetString = "";

    // Rank
    {
        // Rank comes from the profile and is -1 when none is stored.
        string[] pIndex = GlobalMembers.VAR(SaveVars.SV_RANK_ID);

        nCurrentRankId = GlobalMembers.g_pProfile.getVarI(pIndex[0], pIndex[1], -1);
        bRankPromotion = false;


        // No achievements
        vAchievements.Clear();
    }

  }

  /// <summary>
  /// The type is the id itself, so setBot clears only other slots holding the same bot.
  /// </summary>
  public int getBotType(int nBot) {
    int id = nBot;
    return id;
  }

  /// <summary>
  /// nSlot must be 0 to 2. Any other slot holding the same bot type is emptied, so a bot sits in
  /// one slot at most.
  /// </summary>
  public void setBot(int nBot, int nSlot) {
    nBotEquip[nSlot] = nBot;

    // eliminate all the bots with the same type
    int botType = getBotType(nBot);
    for (int i = 0; i < 3; i++) {
      if (i != nSlot && botType == getBotType(nBotEquip[i])) nBotEquip[i] = -1;
    }
  }

  public void clearSlot(int nSlot) {
    nBotEquip[nSlot] = -1;
  }

  public bool usingBot(int nBot) {
    for (int i = 0; i < 3; i++) {
      if (nBotEquip[i] == nBot) return true;
    }
    return false;
  }

  public int getBotSlot(int nBot) {
    for (int i = 0; i < 3; i++) {
      if (nBotEquip[i] == nBot) return i;
    }
    return -1;
  }

  public bool isCompatibleBot(int nBot) {
    if (nBot == -1) return false;
    // nValidModes has one bit per GameMode value; mode 2, for example, needs bit value 4.
    int nFlag = 1<<(int)nMode;
    if ((GlobalMembers.g_pBotInfo[nBot].nValidModes & nFlag) != nFlag) return false;
    return true;
  }

  public bool isValidBot(int nBot) {
    if (nBot == -1)	return false;
    if (!isCompatibleBot(nBot))	return false;
    // A bot must also have energy left to count as valid.
    if (GlobalMembers.g_pBots[nBot].getEnergy() <= 0) return false;
    return true;
  }

  // run through all bots, clears any bots not valid bots (clearing is optional)
  public bool validateAllBots(bool bClear) {
    // Returns false if any slot was invalid, even when clear emptied it.
    bool bAllOK = true;
    for (int i = 0; i < 3; i++) {
      if (nBotEquip[i] != -1 && !isValidBot(nBotEquip[i])) {
        if (bClear) clearSlot(i);
        bAllOK = false;
      }
    }
    return bAllOK;
  }

  // Returns the continue cost for the current game
  public int getContinueCost() {
    // Adding 30 s rounds to the nearest minute. For example, nTime 150000 gives 3 minutes, cost
    // 450 and sale 337; with no continues that becomes 350, and with one continue 505 becomes 550.
    int nMinutesPlayed = (nTime + 30000)/1000/60;
    int nCost = nMinutesPlayed * 150;
    int nSale = nCost * 75 / 100;															// Not more then -25%
    nSale += (int)(nSale * (m_nContinueCount * 0.5f));
    // Rounds up to the next multiple of 50 even when already exact: 300 becomes 350, and under 30
    // s of play the price is 50.
    nSale = (nSale+50)/50;
    nSale *= 50;
    if (usingBot(9)) GlobalMembers.g_pBots[9].applyValueI(ref nSale);
    return nSale;
  }
}	// class GameState
}
