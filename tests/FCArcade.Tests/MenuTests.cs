/*
 * Checks the main menu of the shared game: that each button and widget opens its scene, the quit
 * question on back, what the trial version shows and withholds, and the coin cap on a landed money
 * plane. Expect rebuilds the menu before every press, so each check starts from the same place.
 * Any profile or global value a test changes is put back before its asserts run or at its end.
 */
using System;
using FCArcade;
using PelvoTro;
using Xunit;
using static FCArcade.Tests.GameFixture;

namespace FCArcade.Tests
{
	[Collection("game")]
	public class MenuTests
	{
		private readonly GameFixture game;

		public MenuTests(GameFixture game)
		{
			this.game = game;
		}

		/// <summary>
		/// Returns to the menu first, then waits up to 300 frames for the named scene to be on top.
		/// </summary>
		void Expect(Action press, string scene)
		{
			game.ToMenu();
			press();
			Assert.True(game.StepUntil(() => GameFixture.Top == scene, 300), "expected " + scene + ", top: " + GameFixture.Top);
		}

		[Fact]
		public void SplashLoadsTheProfile()
		{
			game.ToMenu();
			// The splash has loaded the profile, which holds the forcedProfileReset1 flag in the
			// "pf" section.
			Assert.True(GlobalMembers.g_pProfile.getVarB("pf", "forcedProfileReset1"));
		}

		[Fact]
		public void MenuButtonsOpenTheirScenes()
		{
			Expect(() => game.Press(SceneMenuMain.GUI_BTN_PLAY), "menuMode");
			Expect(() => game.Press(SceneMenuMain.GUI_BTN_MORE), "stats");
			Expect(() => game.PressWidget(WidgetPart.WP_HELP), "menuHelp");
			Expect(() => game.PressWidget(WidgetPart.WP_SETTINGS), "options");

			// the shop button shows once the first bot intro was seen
			string[] shown = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 0);
			// The flag is kept so it can be restored afterwards. Setting menuMode takes menu off
			// the top, so Expect's ToMenu rebuilds the menu and the shop button then reflects the
			// new flag.
			bool bShown = GlobalMembers.g_pProfile.getVarB(shown[0], shown[1], false);
			GlobalMembers.g_pProfile.setVarB(shown[0], shown[1], true);
			GlobalMembers.g_pEng.setScene("menuMode", null, false);
			Expect(() => game.Press(SceneMenuMain.GUI_BTN_SHOP), "buffshop");
			GlobalMembers.g_pProfile.setVarB(shown[0], shown[1], bShown);
		}

		[Fact]
		public void BackOnMenuAsksToQuitAndYesExits()
		{
			game.ToMenu();
			game.Back();
			Assert.Equal("msgbox", GameFixture.Top);
			game.Step(60);
			// No closes the quit box and leaves ExitGame false.
			game.Press(SceneMsgBox.GUI_BTN_NO);
			Assert.True(game.StepUntil(() => GameFixture.Top == "menu", 300));
			Assert.False(GlobalMembers.ExitGame);

			game.Back();
			game.Step(60);
			// Yes is touched with raw events rather than Press, because Press would step two more
			// frames after mouse up.
			GuiItem yes = Item(SceneMsgBox.GUI_BTN_YES);
			Vec2D pos = yes.getScreenPos() + yes.getSize() * 0.5f;
			FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_DOWN, (int)pos.x, (int)(480 - pos.y));
			game.Step(2);
			FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_UP, (int)pos.x, (int)(480 - pos.y));
			// stop before the host's next frame shuts the shared game down
			bool bExit = game.StepUntil(() => GlobalMembers.ExitGame, 300);
			// ExitGame is cleared before the assert, so the shared game keeps running even when
			// the assert throws.
			GlobalMembers.ExitGame = false;
			Assert.True(bExit);
		}

		[Fact]
		public void TrialShowsBuyKeepsLeaderboardsLockedAndBuyBuysNothing()
		{
			game.ToMenu();
			Assert.True(GlobalMembers.USE_TRIAL_VERSION);
			Assert.False(Item(SceneMenuMain.GUI_BTN_BUY).getHidden());
			// In the trial none of these three buttons leaves the menu, the game stays a trial and
			// Buy stays visible.
			game.Press(SceneMenuMain.GUI_BTN_LEADERBOARDS);
			game.Press(SceneMenuMain.GUI_BTN_ACHIEVEMENTS);
			game.Press(SceneMenuMain.GUI_BTN_BUY);
			game.Step(60);
			Assert.Equal("menu", GameFixture.Top);
			Assert.True(FCHelpers.CheckIsTrialVersion());
			Assert.False(Item(SceneMenuMain.GUI_BTN_BUY).getHidden());
		}

		[Fact]
		public void TrialGrantsNoAchievements()
		{
			game.ToMenu();
			int nBefore = GlobalMembers.g_GameState.vAchievements.Count;
			// In the trial an achievement does not add to the list.
			GlobalMembers.g_pProfile.achieve("Land_1000");
			Assert.Equal(nBefore, GlobalMembers.g_GameState.vAchievements.Count);
		}

		[Fact]
		public void TrialCoinsStopAt1500AndThenNoneAreEarnt()
		{
			game.ToMenu();
			string[] cash = GlobalMembers.VAR(SaveVars.SV_CASH);
			ulong nCash = GlobalMembers.g_pProfile.getCoins();
			// Cash is set to 1000 and nCoinsEarnt to 400 before the landing.
			GlobalMembers.g_pProfile.setVarL(cash[0], cash[1], 1000);
			GlobalMembers.g_GameState.nCoinsEarnt = 400;

			// a money cargo plane of 300 coins landed
			Plane plane = new Plane();
			Action<int> land = nUID =>
			{
				plane.init(0, nUID);
				plane.m_pType = new PlaneType();
				plane.m_pType.cast = PlaneCast.CAST_CARGO_MONEY;
				plane.m_pType.pRunway = new Runway(Plane.s_pGame, new Vec2D(0f), new Vec2D(10f));
				plane.m_nCastValue2 = 300;
				plane.LandPlane();
			};
			land(1);
			// The first landing raises nCoinsEarnt only from 400 to 500, not by the full 300, and
			// switches coin gain off.
			ulong nCapped = GlobalMembers.g_GameState.nCoinsEarnt;
			bool bStillEarning = GlobalMembers.g_pProfile.isEnabledGainCoin();
			// The second landing adds nothing, so nCoinsEarnt stays at 500.
			land(2);

			// Cash, coin gain and nCoinsEarnt are put back before the asserts so a failing check
			// leaves the profile as it was.
			GlobalMembers.g_pProfile.setVarL(cash[0], cash[1], nCash);
			GlobalMembers.g_pProfile.enableGainCoin(true);
			ulong nAfter = GlobalMembers.g_GameState.nCoinsEarnt;
			GlobalMembers.g_GameState.nCoinsEarnt = 0;
			Assert.Equal(500UL, nCapped);
			Assert.False(bStillEarning);
			Assert.Equal(500UL, nAfter);
		}
	}
}
