/*
 * Drives the shared game through its menus to check how finished games and awards are recorded and
 * shown: the stats graph, the achievements list, the local leaderboard, the results line's
 * neighbour scores and the profile written by a sync. RecordGame fills the global game state and
 * has the profile score it, so tests record games first and then open the scene that reads them.
 * All tests act on one global game, so those that change the trial flag, an achievement or
 * leaderboard slots put it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using FCArcade;
using PelvoTro;
using Xunit;
using static FCArcade.Tests.GameFixture;

namespace FCArcade.Tests
{
	/// <summary>
	/// sharing the game collection keeps xUnit from running these tests in parallel against the one
	/// global game.
	/// </summary>
	[Collection("game")]
	public class RecordTests
	{
		private readonly GameFixture game;

		public RecordTests(GameFixture game)
		{
			this.game = game;
		}

		/// <summary>
		/// only for label items; any other item fails the cast.
		/// </summary>
		static string Text(GuiItem item)
		{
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
			GlobalMembers.g_pProfile.scoreLevel();
		}

		// the menu as the full game shows it; back to the trial's menu afterwards
		void InFullGame(Action play)
		{
			game.ToMenu();
			// the trial flag is cleared before the scenes are rebuilt, so the menu is built as the
			// full game's.
			GlobalMembers.USE_TRIAL_VERSION = false;
			try
			{
				GlobalMembers.g_pEng.setRootScene("background", null, true);
				GlobalMembers.g_pEng.pushScene("menu", null, true);
				game.ToMenu();
				play();
			}
			finally
			{
				// in finally, so the trial menu is rebuilt even when an assertion in play fails
				// and later tests start from it.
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
			// selection 0 is the newest game, 1234, recorded after 4321.
			Assert.Equal(0, pGraph.getSelection());
			Assert.Equal("1,234", Text(Item(SceneStats.GUI_LBL_MODE_STAT_1)));

			// a touch on the previous game's column shows its score
			Vec2D pos = pGraph.getScreenPos();
			// x adds the second column's offset to the graph's position; y is flipped against 480
			// and moved 10 so the touch falls on that column.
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
			// clearing the flag lets achieve award Explorer again whatever an earlier test left;
			// the old value is written back at the end.
			pExplorer.bAchieved = false;
			InFullGame(() =>
			{
				GlobalMembers.g_pProfile.achieve("Explorer");
				// summed after the award, so the total includes Explorer's points.
				int nPoints = 0;
				foreach (AchievementInfo a in list)
					nPoints += a.bAchieved ? a.nPoints : 0;
				game.Open(() => game.Press(SceneMenuMain.GUI_BTN_ACHIEVEMENTS), "achievements");

				Assert.Equal(nPoints + "/180 G", Text(Item(SceneAchievements.GUI_LBL_POINTS_TOTAL)));
				for (GuiItem row = Item(SceneAchievements.GUI_SCROLL).getChildren(); row != null; row = row.getNext())
				{
					GuiItem title = row.getItem(115673751, 0);
					AchievementInfo info = list.Find(a => a.pTitleW == Text(title));
					// the first colour channel is 1.0 for awarded rows and 0.4 for the rest,
					// compared to two decimal places.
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
				// the history holds 50 games per mode; a zero date marks an unused slot.
				for (int i = 0; i < 50; i++)
					if (GlobalMembers.g_pProfile.m_pScoreHistory[(int)GameMode.GAME_MODE_ODYSSEY, i].nDate > 0)
						vScores.Add(GlobalMembers.g_pProfile.m_pScoreHistory[(int)GameMode.GAME_MODE_ODYSSEY, i].nScore);
				// sorting descending puts the best first, e.g. 9000 before 700.
				vScores.Sort((a, b) => b.CompareTo(a));

				game.Open(() => game.Press(SceneMenuMain.GUI_BTN_LEADERBOARDS), "leaderboard");
				game.Press(SceneLeaderboard.GUI_BTN_NEXT);
				Assert.Equal(GlobalMembers.mgrStrings.getString(GlobalMembers.g_pGameModes[(int)GameMode.GAME_MODE_ODYSSEY].nTitle), Text(Item(SceneLeaderboard.GUI_LBL_MODE)));

				// rows go up from the bottom: the last row is the best
				List<string> vRows = new List<string>();
				for (GuiItem row = Item(SceneLeaderboard.GUI_SCROLL).getChildren(); row != null; row = row.getNext())
					vRows.Insert(0, Text(row.getItem(0x0D1457A0, 0)));
				// the list shows at most 30 scores.
				Assert.Equal(Math.Min(vScores.Count, 30), vRows.Count);
				Assert.Equal(GlobalMembers.g_tmpWide.formatNumber((int)vScores[0], false).ToString(), vRows[0]);
				game.Open(game.Back, "menu");
			});
		}

		[Fact]
		public void ResultsLineNamesTheNearestLeaderboardScoresAboveAndBelow()
		{
			Leaderboard L = GlobalMembers.g_pLeaderboard;
			int nMode = (int)GameMode.GAME_MODE_INFINITE;
			// against 5300 above and 4200 below, the gaps are 300 and 800.
			GlobalMembers.g_GameState.nScoreL = 5000;
			L.m_pScores[nMode, 0] = new HighScore(0) { nCCMemberId = 1, nScore = 5300 };
			L.m_pScores[nMode, 1] = new HighScore(0) { nCCMemberId = 2, nScore = 4200 };
			L.m_bScoreSyncDone = true;
			try
			{
				WideStr str = new WideStr(64);
				int type = 3;
				// type 3 gives the line for the score above: gap 5300 - 5000 = 300, and 5,300
				// itself.
				Assert.True(L.getLeaderboardString(nMode, ref type, ref str));
				Assert.Equal(GlobalMembers.mgrStrings.formatString(614, "300", "5,300"), str.ToString());
				type = 4;
				Assert.True(L.getLeaderboardString(nMode, ref type, ref str));
				// type 4 gives the gap below: 5000 - 4200 = 800.
				Assert.Equal(GlobalMembers.mgrStrings.formatString(611, "800"), str.ToString());
			}
			finally
			{
				// reset in finally so other tests see these slots cleared and no sync done even if
				// an assertion fails.
				L.m_bScoreSyncDone = false;
				L.m_pScores[nMode, 0].clear();
				L.m_pScores[nMode, 1].clear();
			}
		}

		[Fact]
		public void LiveSyncWritesTheLastAndBestGameOfAModeInOneLayout()
		{
			// adding 1000 to the stored best makes this game beat it, so it is both the last and
			// the best game of the mode.
			ulong nBest = GlobalMembers.g_pProfile.getVarL(GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, 1)) + 1000;
			RecordGame(GameMode.GAME_MODE_INFINITE, nBest);
			GlobalMembers.g_pProfile.syncProfile(GameMode.GAME_MODE_INFINITE);

			Stream stream = (Stream)Gamer.SignedInGamers[PlayerIndex.One].Tag;
			// rewound so reading starts at the beginning of what the sync wrote.
			stream.Position = 0;
			BinaryReader r = new BinaryReader(stream);
			// the header and the global values, then the first mode (Infinite): unlocked, max stage, games, landed
			r.ReadInt32(); r.ReadBoolean(); r.ReadBoolean(); r.ReadString(); r.ReadString();
			r.ReadUInt64(); r.ReadUInt64(); r.ReadInt32(); r.ReadInt32(); r.ReadInt32(); r.ReadBoolean(); r.ReadString();
			Assert.Equal(4, r.ReadInt32());
			r.ReadBoolean(); r.ReadInt32(); r.ReadInt32(); r.ReadInt32();
			// the last game, then the best: here the same game, from the history
			for (int i = 0; i < 2; i++)
			{
				// both records hold nBest because the one recorded game is the last and the best.
				Assert.Equal(nBest, r.ReadUInt64());
				for (int j = 0; j < 5; j++)
					r.ReadInt32();
				Assert.Equal(0, r.ReadInt32());
				r.ReadInt32(); r.ReadInt32();
			}
		}
	}
}
