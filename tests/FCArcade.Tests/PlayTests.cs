using System;
using FCArcade;
using PelvoTro;
using Xunit;
using static FCArcade.Tests.GameFixture;

namespace FCArcade.Tests
{
	[Collection("game")]
	public class PlayTests
	{
		private readonly GameFixture game;

		public PlayTests(GameFixture game)
		{
			this.game = game;
		}

		static SceneGame Game { get { return (SceneGame)GlobalMembers.g_pEng.getScene("game", false); } }

		// the top scene's carousel swiped to item n, which is then touched
		void Pick(int n)
		{
			GuiSnapScroll pScroll = (GuiSnapScroll)Field(GlobalMembers.g_pEng.getTopScene(), "m_pScroll");
			GuiFadeFrame pFrame = (GuiFadeFrame)Field(GlobalMembers.g_pEng.getTopScene(), "m_pFrame");
			// Settled: frame done animating in and scroll within 0.01 of its item; swipes are only
			// made then.
			Func<bool> still = () => !pFrame.isAnimatingIn() && Math.Abs(pScroll.getOffset() - pScroll.getValue()) < 0.01f;
			Assert.True(game.StepUntil(still, 600));
			while (pScroll.getValue() != n)
			{
				game.Swipe(pScroll.getValue() < n ? -30 : 30);
				Assert.True(game.StepUntil(still, 600));
			}
			game.Touch(400, 240);
		}

		// menu -> Play -> the mode -> the ship picker
		void ToShips(int nMode)
		{
			game.ToMenu();
			game.Press(SceneMenuMain.GUI_BTN_PLAY);
			game.Wait("menuMode");
			Pick(nMode);
			game.Wait("menuShip");
		}

		// the ship picked, past the bots (and their intro's boxes), into the game
		void PlayShip(int nShip)
		{
			Pick(nShip);
			Assert.True(game.StepUntil(() =>
			{
				if (Loaded("msgbox") || Loaded("buffs"))
				{
					string sTop = GameFixture.Top;
					game.Step(60);
					// Pressed only if the same box or loadout is still on top after the wait.
					if (GameFixture.Top == sTop)
						game.Press(sTop == "buffs" ? SceneMenuMain.GUI_BTN_PLAY : SceneMsgBox.GUI_BTN_OK);
				}
				return Loaded("game");
			}, 2400), "top: " + GameFixture.Top);
			game.Step(60);
		}

		// a drag on the window from a game point to another, as the mouse sends it
		void Drag(Vec2D from, Vec2D to)
		{
			float sc = GlobalMembers.g_GameState.nGameScale;
			Vec2D off = GlobalMembers.g_GameState.vGameOffset;
			// Game point to window pixel: scale, offset, then flip y in the 480-high window; with
			// scale 1.5 and offset (10, 0), point (100, 100) is pixel (160, 330).
			int x0 = (int)(from.x * sc + off.x), y0 = (int)(480 - (from.y * sc + off.y));
			int x1 = (int)(to.x * sc + off.x), y1 = (int)(480 - (to.y * sc + off.y));
			FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_DOWN, x0, y0);
			game.Step(1);
			// Twelve moves, so the path gets points along the way instead of one jump.
			for (int i = 1; i <= 12; i++)
			{
				FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_MOVE, x0 + (x1 - x0) * i / 12, y0 + (y1 - y0) * i / 12);
				game.Step(1);
			}
			FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_UP, x1, y1);
			game.Step(1);
		}

		// a green plane from a spawn point (the game's own come at random, a new kind alone), put where a finger can reach it
		Plane Send(float x, float y)
		{
			Plane plane = Game.spawn(1);
			// The position is set only once the plane checks as valid.
			Assert.True(game.StepUntil(() => plane.checkPlane(), 300));
			plane.m_vPos.set(x, y);
			return plane;
		}

		// one plane not yet on its way drawn to its runway
		void Guide()
		{
			Plane plane = Array.Find(Game.m_Planes, p => p.m_State == PlaneState.STATE_FLYING && p.m_pType.pRunway != null && !p.bPlaneOnTarget
				&& p.m_vPos.x > 20 && p.m_vPos.x < 460 && p.m_vPos.y > 20 && p.m_vPos.y < 300);
			if (plane != null)
				Drag(plane.m_vPos, plane.m_pType.pRunway.vStart);
		}

		// ship 1 back as it was, the ship picked for Infinite back to 0, the coins as they were
		static void Restore(string[] owned, bool bOwned, ulong nCoins)
		{
			string[] sel = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_SEL, 1);
			GlobalMembers.g_pProfile.setVarB(owned[0], owned[1], bOwned);
			GlobalMembers.g_pProfile.setVarI(sel[0], sel[1], 0);
			Coins(nCoins);
			// Saved so the profile on disk matches again.
			GlobalMembers.g_pProfile.saveAll();
		}

		static void Coins(ulong nCoins)
		{
			// All coins taken, then the amount given, which sets the balance exactly.
			GlobalMembers.g_pProfile.loseCurrency((int)SaveVars.SV_CASH, GlobalMembers.g_pProfile.getCoins());
			GlobalMembers.g_pProfile.gainCurrency((int)SaveVars.SV_CASH, nCoins);
		}

		void InfiniteGame()
		{
			ToShips(1);
			PlayShip(0);
		}

		[Fact]
		public void ChoosingAModeAndAShipStartsThatGame()
		{
			game.ToMenu();
			string[] owned = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, 1);
			bool bOwned = GlobalMembers.g_pProfile.getVarB(owned);
			try
			{
				GlobalMembers.g_pProfile.setVarB(owned[0], owned[1], true);
				ToShips(1);
				PlayShip(1);
				Assert.Equal(GameMode.GAME_MODE_INFINITE, GlobalMembers.g_GameState.nMode);
				Assert.Equal(1, GlobalMembers.g_GameState.nShip);
				Assert.Contains("mothership_angler", GlobalMembers.mgrTexture.getImgName(Game.m_pMainPart.getImage()));
			}
			finally
			{
				Restore(owned, bOwned, GlobalMembers.g_pProfile.getCoins());
			}
		}

		[Fact]
		public void APathDrawnFromAPlaneToItsRunwayLandsItAndScores()
		{
			InfiniteGame();
			int nLanded = GlobalMembers.g_GameState.nLanded;
			ulong nScore = GlobalMembers.g_GameState.nScoreL;
			// another plane may be nearer the touch, or fly into it on the way: then the next one
			for (int n = 0; n < 3 && GlobalMembers.g_GameState.nLanded == nLanded; n++)
			{
				Plane plane = Send(320, 200);
				int nUID = plane.m_nUID;
				Drag(plane.m_vPos, plane.m_pType.pRunway.vStart);
				// The plane object is reused for a new plane (new UID) or goes invalid after
				// landing; the count after the loop decides.
				game.StepUntil(() => plane.m_nUID != nUID || plane.m_State == PlaneState.STATE_INVALID, 1200);
			}
			Assert.Equal(nLanded + 1, GlobalMembers.g_GameState.nLanded);
			Assert.True(GlobalMembers.g_GameState.nScoreL > nScore);
			// The score label counts up to the score, so it is polled.
			Assert.True(game.StepUntil(() => Game.m_pLblScore.getValue() == GlobalMembers.g_GameState.nScoreL, 300));
		}

		[Fact]
		public void AShipIsBoughtWithEnoughCoinsAndRefusedWithout()
		{
			game.ToMenu();
			string[] owned = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, 1);
			bool bOwned = GlobalMembers.g_pProfile.getVarB(owned);
			ulong nCoins = GlobalMembers.g_pProfile.getCoins();
			try
			{
				GlobalMembers.g_pProfile.setVarB(owned[0], owned[1], false);
				// One short of the price: only the OK box is offered and nothing changes.
				Coins(999);
				ToShips(1);
				Pick(1);
				game.Wait("msgbox");
				game.Press(SceneMsgBox.GUI_BTN_OK);
				game.Wait("menuShip");
				Assert.False(GlobalMembers.g_pProfile.getVarB(owned));
				Assert.Equal(999UL, GlobalMembers.g_pProfile.getCoins());

				Coins(1200);
				Pick(1);
				game.Wait("msgbox");
				game.Press(SceneMsgBox.GUI_BTN_YES);
				game.Wait("menuShip");
				Assert.True(GlobalMembers.g_pProfile.getVarB(owned));
				// 1200 - 200 = 1000, the price.
				Assert.Equal(200UL, GlobalMembers.g_pProfile.getCoins());
			}
			finally
			{
				Restore(owned, bOwned, nCoins);
			}
		}

		[Fact]
		public void APathToAnotherColoursRunwayDoesNotLand()
		{
			InfiniteGame();
			Plane plane = Send(320, 200);
			int nUID = plane.m_nUID, nLanded = GlobalMembers.g_GameState.nLanded;
			// the runway of the colour farthest from its own, so the path passes nowhere near its own
			Runway other = Game.getRunway(RunwayTag.RUNWAY_TAG_RED);
			Drag(plane.m_vPos, other.vStart);
			Assert.False(plane.bPlaneOnTarget);
			// Over 420 steps this plane never starts landing.
			Assert.False(game.StepUntil(() => plane.m_nUID == nUID && plane.m_State == PlaneState.STATE_LANDING, 420));
			Assert.Equal(nLanded, GlobalMembers.g_GameState.nLanded);
		}

		[Fact]
		public void ACollisionCostsALife()
		{
			InfiniteGame();
			// two green planes from its spawn points (the game's own come at random, a new kind alone), one put on the other
			Plane a = Game.spawn(1), b = Game.spawn(1);
			Assert.True(game.StepUntil(() => a.checkPlane() && b.checkPlane(), 300));
			int nLives = GlobalMembers.g_GameState.nLives;
			b.m_vPos.set(a.m_vPos.x, a.m_vPos.y);
			// Two steps for the overlap to be seen as a collision.
			game.Step(2);
			Assert.Equal(PlaneState.STATE_COLLIDING, a.m_State);
			Assert.Equal(nLives - 1, GlobalMembers.g_GameState.nLives);
		}

		[Fact]
		public void AStageAdvancesWhenItsTimeIsUp()
		{
			game.ToMenu();
			string[] unlocked = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, 2);
			bool bUnlocked = GlobalMembers.g_pProfile.getVarB(unlocked);
			try
			{
				GlobalMembers.g_pProfile.setVarB(unlocked[0], unlocked[1], true);
				ToShips(2);
				PlayShip(0);
				int nStage = GlobalMembers.g_GameState.nCurStage;
				game.Step(120);
				Assert.Equal(nStage, GlobalMembers.g_GameState.nCurStage);
				// 500 before the stage's end, so it would end soon if nothing held it.
				GlobalMembers.g_GameState.nStageTimer = Game.getSpawnStageLength() - 500;
				// planes landed as they come (a new kind holds the timer until the sky is clear), then the bonus round's
				Assert.True(game.StepUntil(() =>
				{
					Guide();
					return GlobalMembers.g_GameState.nCurStage == nStage + 1;
				}, 3600), "stage " + GlobalMembers.g_GameState.nCurStage + " state " + GlobalMembers.g_GameState.nState + "/" + GlobalMembers.g_GameState.nSubState);
				// The label is 1-based: stage index nStage + 1 shows as nStage + 2.
				Assert.True(game.StepUntil(() => Game.m_pPhaseLabel.getText() == (nStage + 2).ToString(), 300));
			}
			finally
			{
				GlobalMembers.g_pProfile.setVarB(unlocked[0], unlocked[1], bUnlocked);
				GlobalMembers.g_pProfile.saveAll();
			}
		}
	}
}
