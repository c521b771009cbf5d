/*
 * Checks that suspending the app writes the profile and that a fresh Profile, loaded the way a
 * start loads it, reads back the launch count, coins and a score-history slot. The coin gain and
 * slot [3, 49] are undone in memory after the focus cycles, so only the saved copy can supply the
 * asserted values.
 */
using System;
using FCArcade;
using PelvoTro;
using Xunit;

namespace FCArcade.Tests
{
	[Collection("game")]
	public class SaveTests
	{
		private readonly GameFixture game;

		public SaveTests(GameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void SuspendSavesAndTheNextStartReadsItBack()
		{
			game.ToMenu();
			string[] launch = GlobalMembers.VAR(SaveVars.SV_LAUNCH_COUNT);
			int nLaunches = GlobalMembers.g_pProfile.getVarI(launch[0], launch[1], 0);
			GlobalMembers.g_pProfile.gainCurrency((int)SaveVars.SV_CASH, 7);
			ulong nCoins = GlobalMembers.g_pProfile.getCoins();
			ScoreInfo old = GlobalMembers.g_pProfile.m_pScoreHistory[3, 49];
			ScoreInfo best = new ScoreInfo();
			best.nScore = 4321;
			// A nonzero nDate marks the slot as used.
			best.nDate = 1;
			best.nMothership = 2;
			GlobalMembers.g_pProfile.m_pScoreHistory[3, 49] = best;
			game.Focus("OnDeactivated");
			game.Focus("OnActivated");
			game.Focus("OnDeactivated");
			game.Focus("OnActivated");
			GlobalMembers.g_pProfile.loseCurrency((int)SaveVars.SV_CASH, 7);
			GlobalMembers.g_pProfile.m_pScoreHistory[3, 49] = old;

			// read as the next start does: FCApp.init's loadSys, then the splash's loadProfile
			Profile next = new Profile();
			next.loadSys(false);
			next.loadProfile(false);
			Assert.Equal(nLaunches + 1, next.getVarI(launch[0], launch[1], 0));
			Assert.Equal(nCoins, next.getCoins());
			Assert.Equal(4321UL, next.m_pScoreHistory[3, 49].nScore);
			Assert.Equal(2, next.m_pScoreHistory[3, 49].nMothership);
		}
	}
}
