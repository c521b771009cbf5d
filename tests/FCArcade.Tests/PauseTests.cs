/*
 * Plays real games in the shared session to check pause and resume, losing lives, leaving and
 * returning to the app, continues and their costs, best scores and mode unlocks. EnterGame picks a
 * mode's billboard, and ThroughShip then answers whatever boxes, ship picker or buffs screen come
 * up until the game is running. LoseAllLives and WaitResults take a game on to its results screen.
 * Tests that change intro flags, the trial flag or unlock state restore them in finally blocks.
 */
using System;
using FCArcade;
using PelvoTro;
using Xunit;
using static FCArcade.Tests.GameFixture;

namespace FCArcade.Tests
{
	[Collection("game")]
	public class PauseTests
	{
		private readonly GameFixture game;

		public PauseTests(GameFixture game)
		{
			this.game = game;
		}

		/// <summary>
		/// Shorthand for the section and name pair of an indexed save variable.
		/// </summary>
		static string[] Var(SaveVars v, int i)
		{
			return GlobalMembers.VAR_INDEX(v, i);
		}

		// the window losing or regaining focus, as Program.cs hears it
		void Host(string name)
		{
			game.Focus(name);
			game.Step(2);
		}

		static SceneGame Game { get { return (SceneGame)GlobalMembers.g_pEng.getScene("game", false); } }

		// menu -> Play -> the mode's billboard -> (a ship) -> the game, as a player goes
		void EnterGame(int nMode)
		{
			game.ToMenu();
			game.Press(SceneMenuMain.GUI_BTN_PLAY);
			game.Wait("menuMode");
			Scene pMode = GlobalMembers.g_pEng.getTopScene();
			while ((int)Field(pMode, "m_nMode") != nMode)
				game.Swipe((int)Field(pMode, "m_nMode") < nMode ? -25 : 25);
			game.TouchItem(((GuiBillboard[])Field(pMode, "m_pBillboards"))[nMode]);
			ThroughShip();
			Assert.Equal(nMode, (int)GlobalMembers.g_GameState.nMode);
		}

		/// <summary>
		/// Presses only if a box is still on top after 30 frames, so a box that has already closed
		/// is skipped.
		/// </summary>
		void Answer(int nButton)
		{
			game.Step(30);
			if (GameFixture.Top == "msgbox")
				game.Press(nButton);
		}

		// the ship picker and loadout (modes other than School), any intro's boxes, then the game
		void ThroughShip()
		{
			// bShip makes sure the ship picker is touched only once.
			bool bShip = false;
			Assert.True(game.StepUntil(() =>
			{
				if (Loaded("msgbox"))
				{
					Answer(SceneMsgBox.GUI_BTN_OK);
				}
				else if (Loaded("menuShip") && !bShip)
				{
					game.Step(60);
					game.Touch(400, 230);
					bShip = true;
				}
				else if (Loaded("buffs"))
				{
					game.Step(60);
					// Buffs is checked again after 60 frames, since it may have moved on by then.
					if (GameFixture.Top == "buffs")
					{
						game.Press(SceneMenuMain.GUI_BTN_PLAY);
						game.Step(60);
					}
				}
				// School mode counts as reached only once its phase is at least 2.
				return Loaded("game") && (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_SCHOOL || Game.m_nPhase >= 2);
			}, 2400), "game not reached, top: " + GameFixture.Top);
			game.Step(60);
		}

		[Fact]
		public void PauseFromGameResumesAndExitsToMenu()
		{
			EnterGame(0);
			game.Press(SceneGame.GUI_BTN_PAUSE);
			game.Wait("pause");
			game.Press(ScenePause.GUI_BTN_RESUME);
			game.Wait("game");
			game.Back();
			game.Wait("pause");
			// Widget button 1 on the pause scene opens options.
			game.TouchItem(((GuiFMWidget)GlobalMembers.g_pEng.getTopScene().m_Gui.getItem((int)helper.hashStr("WIDGET"), 0)).m_pButtons[1]);
			game.Wait("options");
			game.Back();
			game.Wait("pause");
			game.Back();
			game.Wait("game");
			game.Press(SceneGame.GUI_BTN_PAUSE);
			game.Wait("pause");
			game.Press(ScenePause.GUI_BTN_EXIT);
			game.Wait("menu");
		}

		// lives gone, past the continue offer (its intro's box answered), to the results
		void LoseAllLives()
		{
			// Lives are taken one at a time until none are left. Any intro box on the way is
			// answered OK until stageOver loads.
			while (GlobalMembers.g_GameState.nLives > 0)
				Game.loseLife(true);
			Assert.True(game.StepUntil(() =>
			{
				if (Loaded("msgbox"))
					Answer(SceneMsgBox.GUI_BTN_OK);
				return Loaded("stageOver");
			}, 3000), "stageOver not reached, top: " + GameFixture.Top);
		}

		[Fact]
		public void LastLifeLostEndsInStageOverAndBackReturnsToMenu()
		{
			EnterGame(1);
			LoseAllLives();
			game.Step(300);
			// Back on the results asks a question, and yes returns to the menu.
			game.Back();
			game.Wait("msgbox");
			game.Press(SceneMsgBox.GUI_BTN_YES);
			game.Wait("menu");
		}

		[Fact]
		public void LeavingTheAppPausesAndRetryOrQuitAsksWhenThereIsAScore()
		{
			EnterGame(0);
			// Losing focus puts pause on top within the two frames Host steps, and regaining focus
			// keeps it there.
			Host("OnDeactivated");
			Assert.Equal("pause", GameFixture.Top);
			Host("OnActivated");
			game.Wait("pause");

			// A non-zero score makes restart ask first. Yes starts a fresh game whose score is 0.
			GlobalMembers.g_GameState.nScoreL = 120;
			game.Press(ScenePause.GUI_BTN_RESTART);
			game.Wait("msgbox");
			game.Press(SceneMsgBox.GUI_BTN_YES);
			ThroughShip();
			Assert.Equal(0UL, GlobalMembers.g_GameState.nScoreL);

			// Exit with a score also asks: no returns to pause, and yes reaches the menu with 130
			// saved as last score 0.
			GlobalMembers.g_GameState.nScoreL = 130;
			game.Press(SceneGame.GUI_BTN_PAUSE);
			game.Wait("pause");
			game.Press(ScenePause.GUI_BTN_EXIT);
			game.Wait("msgbox");
			game.Press(SceneMsgBox.GUI_BTN_NO);
			game.Wait("pause");
			game.Press(ScenePause.GUI_BTN_EXIT);
			game.Wait("msgbox");
			game.Press(SceneMsgBox.GUI_BTN_YES);
			game.Wait("menu");
			Assert.Equal(130UL, GlobalMembers.g_pProfile.getVarL(Var(SaveVars.SV_LAST_SCORE, 0)));
		}

		[Fact]
		public void LeavingTheAppDuringAGameWritesTheGameForTheReturn()
		{
			EnterGame(1);
			// Waits for nSubState above 1 before leaving, so a game is under way when the save is
			// written.
			Assert.True(game.StepUntil(() => GlobalMembers.g_GameState.nSubState > 1, 600));
			Host("OnDeactivated");
			// id, version, that a game follows, then its state: over, passed, time
			FMCryptFile save = new FMCryptFile(GlobalMembers.pSaveKey);
			// The file is read with pSaveKey and named after the active member id. The fields are
			// read in the order they were written.
			Assert.True(save.openRead(string.Format("game_{0:D}.sav", GlobalMembers.g_nActiveMemberId), true, true));
			Assert.Equal(251711745, save.getInt());
			Assert.Equal(126, save.getInt());
			Assert.True(save.getBool());
			Assert.False(save.getBool());
			// The third flag is read only to move on to the time.
			save.getBool();
			Assert.Equal(GlobalMembers.g_GameState.nTime, save.getInt());
			save.close();
			Host("OnActivated");
			game.Wait("pause");
		}

		// after three minutes: 3 x 150 less a quarter, plus half of that for each continue used, rounded up to 50s
		[Fact]
		public void ContinueAfterItsIntroCostsCoinsAndIsOfferedThreeTimes()
		{
			// Both intro flags are kept so that the finally block can restore them.
			string[] botIntro = Var(SaveVars.SV_BOT_INTRO_SHOWN, (int)IntroType.INTRO_BOT);
			string[] contIntro = Var(SaveVars.SV_BOT_INTRO_SHOWN, (int)IntroType.INTRO_CONTINUE);
			bool bBot = GlobalMembers.g_pProfile.getVarB(botIntro), bCont = GlobalMembers.g_pProfile.getVarB(contIntro);
			int[] nCosts = { 350, 550, 700 };
			try
			{
				EnterGame(1);
				// Bot intro shown, continue intro not, so the first offer arrives with the
				// continue intro's box.
				GlobalMembers.g_pProfile.setVarB(botIntro[0], botIntro[1], true);
				GlobalMembers.g_pProfile.setVarB(contIntro[0], contIntro[1], false);
				ulong nHave = GlobalMembers.g_pProfile.getCoins();
				// With no coins, the first OK brings a box, and no returns to the offer with no
				// continue used.
				GlobalMembers.g_pProfile.loseCoins((long)nHave);
				for (int n = 0; n < 3; n++)
				{
					// The time is reset before each loss so that every offer is priced at the same
					// time.
					GlobalMembers.g_GameState.nTime = 150000;
					while (GlobalMembers.g_GameState.nLives > 0)
						Game.loseLife(true);
					Assert.True(game.StepUntil(() =>
					{
						if (Loaded("msgbox"))
							Answer(SceneMsgBox.GUI_BTN_OK);
						return Loaded("continue") && (bool)Field(GlobalMembers.g_pEng.getTopScene(), "m_bFrameShown");
					}, 1200), "continue not offered, top: " + GameFixture.Top);
					game.Step(30);
					if (n == 0)
					{
						game.Press(SceneContinue.GUI_BTN_OK);
						game.Wait("msgbox", 120);
						game.Press(SceneMsgBox.GUI_BTN_NO);
						game.Wait("continue", 120);
						Assert.Equal(0, GlobalMembers.g_GameState.m_nContinueCount);
						// The previous coins plus 1600 cover all three continues: 350 + 550 + 700.
						GlobalMembers.g_pProfile.gainCurrency((int)SaveVars.SV_CASH, nHave + 1600);
					}
					ulong nCoins = GlobalMembers.g_pProfile.getCoins();
					game.Press(SceneContinue.GUI_BTN_OK);
					Assert.True(game.StepUntil(() => GameFixture.Top == "game", 600));
					// The three costs are the comment's 337.5 rounded up to 350, times 1.5
					// (506.25) rounded to 550, and times 2 (675) rounded to 700. Each continue
					// refills lives to 3.
					Assert.Equal(nCoins - (ulong)nCosts[n], GlobalMembers.g_pProfile.getCoins());
					Assert.Equal(n + 1, GlobalMembers.g_GameState.m_nContinueCount);
					Assert.Equal(3, GlobalMembers.g_GameState.nLives);
				}
				// After three continues the intro flag is set, and the fourth loss goes straight
				// to stageOver.
				Assert.True(GlobalMembers.g_pProfile.getVarB(contIntro));
				while (GlobalMembers.g_GameState.nLives > 0)
					Game.loseLife(true);
				Assert.True(game.StepUntil(() => Loaded("stageOver"), 1200), "top: " + GameFixture.Top);
			}
			finally
			{
				GlobalMembers.g_pProfile.setVarB(botIntro[0], botIntro[1], bBot);
				GlobalMembers.g_pProfile.setVarB(contIntro[0], contIntro[1], bCont);
			}
		}

		// the results shown, any unlock's box answered; true when an unlock was shown
		bool WaitResults()
		{
			bool bUnlock = false;
			// bUnlock becomes true if the unlock scene is active while any box is shown. The wait
			// ends only once the results have finished scrolling.
			Assert.True(game.StepUntil(() =>
			{
				if (Loaded("msgbox"))
				{
					bUnlock |= GlobalMembers.g_pEng.getScene("unlock", false).m_bActive;
					Answer(SceneMsgBox.GUI_BTN_OK);
				}
				return Loaded("stageOver") && (bool)Field(GlobalMembers.g_pEng.getTopScene(), "m_bScrollDone");
			}, 3000), "results not shown, top: " + GameFixture.Top);
			game.Step(60);
			return bUnlock;
		}

		[Fact]
		public void BestScoreIsKeptOnlyWhenBeatenAndPlayAgainRestarts()
		{
			string[] best = Var(SaveVars.SV_BEST_SCORE, 1);
			EnterGame(1);
			ulong nBest = GlobalMembers.g_pProfile.getVarL(best);
			// A score 10 above the stored best replaces it and sets bBestScore.
			GlobalMembers.g_GameState.nScoreL = nBest + 10;
			LoseAllLives();
			WaitResults();
			Assert.Equal(nBest + 10, GlobalMembers.g_pProfile.getVarL(best));
			Assert.True(GlobalMembers.g_GameState.bBestScore);

			// The continue button on the results starts a new game of the same mode.
			game.Press(SceneStageOver.GUI_BTN_CONTINUE);
			ThroughShip();
			GlobalMembers.g_GameState.nScoreL = 5;
			LoseAllLives();
			WaitResults();
			// A score of 5 below the best leaves it unchanged, and bBestScore is false.
			Assert.Equal(nBest + 10, GlobalMembers.g_pProfile.getVarL(best));
			Assert.False(GlobalMembers.g_GameState.bBestScore);
		}

		[Fact]
		public void ModeUnlockIsShownAfterTheGameOnlyInTheFullVersion()
		{
			string[] unlocked = Var(SaveVars.SV_MODE_UNLOCKED, 2);
			string[] ship = Var(SaveVars.SV_SHIP_OWNED, 1);
			string[] landed = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
			int nLanded = GlobalMembers.g_pProfile.getVarI(landed);
			// All flags touched here, including the trial flag, are kept for the finally block.
			bool bUnlocked = GlobalMembers.g_pProfile.getVarB(unlocked), bShip = GlobalMembers.g_pProfile.getVarB(ship), bWasTrial = GlobalMembers.USE_TRIAL_VERSION;
			try
			{
				foreach (bool bTrial in new bool[] { true, false })
				{
					EnterGame(1);
					GlobalMembers.USE_TRIAL_VERSION = bTrial;
					// 500 planes landed, with mode 2 locked again before each game ends.
					GlobalMembers.g_pProfile.setVarI(landed[0], landed[1], 500);
					GlobalMembers.g_pProfile.setVarB(unlocked[0], unlocked[1], false);
					GlobalMembers.g_GameState.nScoreL = 10;
					LoseAllLives();
					// Only in the full version is the unlock shown and its flag saved.
					Assert.Equal(!bTrial, WaitResults());
					Assert.Equal(!bTrial, GlobalMembers.g_pProfile.getVarB(unlocked));
				}
			}
			finally
			{
				GlobalMembers.USE_TRIAL_VERSION = bWasTrial;
				GlobalMembers.g_pProfile.setVarI(landed[0], landed[1], nLanded);
				GlobalMembers.g_pProfile.setVarB(unlocked[0], unlocked[1], bUnlocked);
				GlobalMembers.g_pProfile.setVarB(ship[0], ship[1], bShip);
			}
		}
	}
}
