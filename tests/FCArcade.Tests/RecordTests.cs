/*
 * Checks that games recorded in the profile show up in the stats graph, the achievements list and
 * the local leaderboard. RecordGame fills the shared g_GameState with a one-stage result and has
 * the profile score it into its history. Each test then opens a scene from the menu through the
 * fixture and reads its labels and rows. InFullGame runs a test body with the trial flag cleared
 * and the scenes rebuilt, then restores both in finally.
 */
using System;
using System.Collections.Generic;
using FCArcade;
using PelvoTro;
using Xunit;
using static FCArcade.Tests.GameFixture;

namespace FCArcade.Tests
{
	/// <summary>
	/// Tests in the "game" collection run one at a time, which they need because they all drive the
	/// same global engine and profile.
	/// </summary>
	[Collection("game")]
	public class RecordTests
	{
		private readonly GameFixture game;

		public RecordTests(GameFixture game)
		{
			this.game = game;
		}

		static string Text(GuiItem item)
		{
			// Throws InvalidCastException if the item is not a GuiLabel.
			return ((GuiLabel)item).getText();
		}

		// a finished one-stage game of the mode, scored as the game's end does
		static void RecordGame(GameMode eMode, ulong nScore)
		{
			GlobalMembers.g_GameState.nMode = eMode;
			GlobalMembers.g_GameState.nCurStage = 0;
			GlobalMembers.g_GameState.bPass = false;
			GlobalMembers.g_GameState.nCoinsEarnt = 0;
			GlobalMembers.g_GameState.nTime = 60000;
			GlobalMembers.g_GameState.nScoreL = nScore;
			// Called last, once the mode, stage, time and score above are in place.
			GlobalMembers.g_pProfile.scoreLevel();
		}

		// the menu as the full game shows it; back to the trial's menu afterwards
		void InFullGame(Action play)
		{
			game.ToMenu();
			GlobalMembers.USE_TRIAL_VERSION = false;
			try
			{
				// The scenes are rebuilt after the flag changes, and the second ToMenu waits for
				// the rebuilt menu.
				GlobalMembers.g_pEng.setRootScene("background", null, true);
				GlobalMembers.g_pEng.pushScene("menu", null, true);
				game.ToMenu();
				play();
			}
			finally
			{
				// Set back to true and the scenes rebuilt, so later tests get the trial's menu
				// even if play threw.
				GlobalMembers.USE_TRIAL_VERSION = true;
				GlobalMembers.g_pEng.setRootScene("background", null, true);
				GlobalMembers.g_pEng.pushScene("menu", null, true);
				game.ToMenu();
			}
		}

		[Fact]
		public void StatsShowTheRecordedScoresInTheModeGraph()
		{
			game.ToMenu();
			RecordGame(GameMode.GAME_MODE_INFINITE, 4321);
			RecordGame(GameMode.GAME_MODE_INFINITE, 1234);
			game.Open(() => game.Press(SceneMenuMain.GUI_BTN_MORE), "stats");

			// swipe to the Infinite page: the newest game is selected
			game.Swipe(-25);
			GuiGraph pGraph = (GuiGraph)Item(SceneStats.GUI_GRAPH);
			// 1234 was recorded last, so it is at selection 0 and the earlier 4321 is at 1.
			Assert.Equal(0, pGraph.getSelection());
			Assert.Equal("1,234", Text(Item(SceneStats.GUI_LBL_MODE_STAT_1)));

			// a touch on the previous game's column shows its score
			Vec2D pos = pGraph.getScreenPos();
			// Screen y is flipped from the 480-high space and moved 10 up from the graph's origin:
			// a graph at y 100 is touched at 370.
			game.Touch((int)(pos.x + pGraph.getColumnOffset(1)), (int)(480 - pos.y - 10));
			Assert.Equal(1, pGraph.getSelection());
			Assert.Equal("4,321", Text(Item(SceneStats.GUI_LBL_MODE_STAT_1)));
			game.Open(game.Back, "menu");
		}

		[Fact]
		public void AchievementsListMarksTheAwardedOnes()
		{
			List<AchievementInfo> list = GlobalMembers.mgrAchievements.getList();
			AchievementInfo pExplorer = list.Find(a => a.pNameW == "Explorer");
			bool bWas = pExplorer.bAchieved;
			// Cleared first so the achieve call inside the body awards it anew.
			pExplorer.bAchieved = false;
			InFullGame(() =>
			{
				GlobalMembers.g_pProfile.achieve("Explorer");
				// Summed after the award, so Explorer's points are in the total.
				int nPoints = 0;
				foreach (AchievementInfo a in list)
					nPoints += a.bAchieved ? a.nPoints : 0;
				game.Open(() => game.Press(SceneMenuMain.GUI_BTN_ACHIEVEMENTS), "achievements");

				Assert.Equal(nPoints + "/180 G", Text(Item(SceneAchievements.GUI_LBL_POINTS_TOTAL)));
				for (GuiItem row = Item(SceneAchievements.GUI_SCROLL).getChildren(); row != null; row = row.getNext())
				{
					GuiItem title = row.getItem(115673751, 0);
					AchievementInfo info = list.Find(a => a.pTitleW == Text(title));
					// Awarded titles have their first colour channel at 1.0 and the rest at 0.4,
					// compared to 2 decimals.
					Assert.Equal(info.bAchieved ? 1.0f : 0.4f, title.getColour()[0], 2);
				}
				game.Open(game.Back, "menu");
			});
			pExplorer.bAchieved = bWas;
		}

		[Fact]
		public void LeaderboardListsTheLocalScoresBestFirstAndNothingFromLive()
		{
			InFullGame(() =>
			{
				RecordGame(GameMode.GAME_MODE_ODYSSEY, 700);
				RecordGame(GameMode.GAME_MODE_ODYSSEY, 9000);
				List<ulong> vScores = new List<ulong>();
				for (int i = 0; i < 50; i++)
					if (GlobalMembers.g_pProfile.m_pScoreHistory[(int)GameMode.GAME_MODE_ODYSSEY, i].nDate > 0)
						vScores.Add(GlobalMembers.g_pProfile.m_pScoreHistory[(int)GameMode.GAME_MODE_ODYSSEY, i].nScore);
				// The expected list is every used Odyssey slot (nDate above 0), best first,
				// including the two scores just recorded.
				vScores.Sort((a, b) => b.CompareTo(a));

				game.Open(() => game.Press(SceneMenuMain.GUI_BTN_LEADERBOARDS), "leaderboard");
				game.Press(SceneLeaderboard.GUI_BTN_NEXT);
				Assert.Equal(GlobalMembers.mgrStrings.getString(GlobalMembers.g_pGameModes[(int)GameMode.GAME_MODE_ODYSSEY].nTitle), Text(Item(SceneLeaderboard.GUI_LBL_MODE)));

				// rows go up from the bottom: the last row is the best
				List<string> vRows = new List<string>();
				for (GuiItem row = Item(SceneLeaderboard.GUI_SCROLL).getChildren(); row != null; row = row.getNext())
					vRows.Insert(0, Text(row.getItem(0x0D1457A0, 0)));
				// At most 30 rows are shown.
				Assert.Equal(Math.Min(vScores.Count, 30), vRows.Count);
				Assert.Equal(GlobalMembers.g_tmpWide.formatNumber((int)vScores[0], false).ToString(), vRows[0]);
				game.Open(game.Back, "menu");
			});
		}
	}
}
