/*
 * Walks the help and options scenes of the shared game with widget and button presses. It covers
 * the help pages and their back steps, the web link handed to the browser info, the tutorial reset
 * and the first tip shown in a game, the volume sliders written to and read back from the system
 * save, and restore-save gated by the trial flag. Open pairs each press with a wait until the
 * named scene has finished loading, plus 60 frames, so each step starts on a settled scene.
 */
using System;
using FCArcade;
using PelvoTro;
using Xunit;
using static FCArcade.Tests.GameFixture;

namespace FCArcade.Tests
{
	[Collection("game")]
	public class HelpTests
	{
		private readonly GameFixture game;

		public HelpTests(GameFixture game)
		{
			this.game = game;
		}

		// a touch on a slider at fPercent of its length
		void TouchSlider(int id, float fPercent)
		{
			GuiItem slider = Item(id);
			Vec2D pos = slider.getScreenPos();
			Vec2D size = slider.getSize();
			game.Touch((int)(pos.x + size.x * fPercent), (int)(480 - pos.y - size.y / 2));
		}

		/// <summary>
		/// Reads the SV_TIP flag kept for one plane cast.
		/// </summary>
		static bool TipSeen(int nCast)
		{
			string[] tip = GlobalMembers.VAR_INDEX(SaveVars.SV_TIP, nCast);
			return GlobalMembers.g_pProfile.getVarB(tip[0], tip[1]);
		}

		[Fact]
		public void HelpPagesOpenFromTheMenuWidgetAndBackReturns()
		{
			game.ToMenu();
			game.Open(() => game.PressWidget(WidgetPart.WP_HELP), "menuHelp");
			game.Open(() => game.Press(SceneMenuHelp.GUI_BTN_HELP), "menuHelp1");
			game.Open(() => game.Press(SceneMenuHelp1.GUI_BTN_MANUAL), "howtoplay");
			// Each back goes up exactly one level, ending on menuHelp and then the menu.
			game.Open(game.Back, "menuHelp1");
			game.Open(() => game.Press(SceneMenuHelp1.GUI_BTN_SUPPORT), "support");
			game.Open(game.Back, "menuHelp1");
			game.Open(() => game.Press(SceneMenuHelp1.GUI_BTN_CREDITS), "credits");
			game.Open(game.Back, "menuHelp1");
			game.Open(game.Back, "menuHelp");
			game.Open(() => game.Press(SceneMenuHelp.GUI_BTN_ABOUT), "About");
			game.Open(game.Back, "menuHelp");
			game.Open(game.Back, "menu");
		}

		[Fact]
		public void WebLinkTakesThePhoneBrowserPathAndTheGameCarriesOn()
		{
			game.ToMenu();
			game.Open(() => game.PressWidget(WidgetPart.WP_HELP), "menuHelp");
			// Clearing uri first means the wait can only see the value this press sets.
			GlobalMembers.g_WebBrowserInfo.uri = null;
			game.Press(SceneMenuHelp.GUI_BTN_EULA);
			// Waits for uri to be set and needOpen to be cleared again, that is, for the open
			// request to be taken.
			Assert.True(game.StepUntil(() => GlobalMembers.g_WebBrowserInfo.uri != null && !GlobalMembers.g_WebBrowserInfo.needOpen, 300));
			Assert.Equal("http://legal.example/legalapp/mobileeula/US/en/GM/", GlobalMembers.g_WebBrowserInfo.uri.AbsoluteUri);
			Assert.False(GlobalMembers.g_WebBrowserInfo.isShowen);
			game.Open(game.Back, "menu");
		}

		[Fact]
		public void ResetTutorialsShowsTheFirstShipsTipAgainAndOptionsOpenFromThePause()
		{
			game.ToMenu();
			game.Open(() => game.PressWidget(WidgetPart.WP_SETTINGS), "options");
			game.Open(() => game.Press(SceneOptions.GUI_RESET_TUTORIALS), "msgbox");
			// Every tip flag, up to CAST_NUM, is already cleared while the box is still up.
			for (int i = 0; i < (int)PlaneCast.CAST_NUM; i++)
				Assert.False(TipSeen(i));
			game.Open(() => game.Press(SceneMsgBox.GUI_BTN_OK), "options");
			game.Open(game.Back, "menu");

			// Play -> Infinite -> a ship -> the bots -> the game, answering the intros on the way
			game.Open(() => game.Press(SceneMenuMain.GUI_BTN_PLAY), "menuMode");
			Scene pMode = GlobalMembers.g_pEng.getTopScene();
			// Swipes left while the current mode is below infinite and right while it is above,
			// until the scroll rests on infinite.
			while ((int)Field(pMode, "m_nMode") != (int)GameMode.GAME_MODE_INFINITE)
				game.Swipe((int)Field(pMode, "m_nMode") < (int)GameMode.GAME_MODE_INFINITE ? -25 : 25);
			game.TouchItem(((GuiBillboard[])Field(pMode, "m_pBillboards"))[(int)GameMode.GAME_MODE_INFINITE]);

			// Each pass acts on whatever scene is loaded: OK on a box, the ship touch, or Play on
			// buffs. It returns true only once the game is loaded, and each acting pass also steps
			// 60 frames.
			Assert.True(game.StepUntil(() =>
			{
				if (Loaded("msgbox"))
					game.Press(SceneMsgBox.GUI_BTN_OK);
				else if (Loaded("menuShip"))
					game.Touch(400, 230);
				else if (Loaded("buffs"))
					game.Press(SceneMenuMain.GUI_BTN_PLAY);
				else
					return Loaded("game");
				game.Step(60);
				return false;
			}, 3000), "top: " + GameFixture.Top);

			SceneGame pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game");
			// Once the tip timer runs, the cast that tip belongs to is marked seen.
			Assert.True(game.StepUntil(() => (int)Field(pGame, "m_nTipTime") > 0, 1800));
			Assert.True(TipSeen((int)Field(pGame, "m_nTipCast")));

			game.Open(() => game.Press(SceneGame.GUI_BTN_PAUSE), "pause");
			// Options can also be opened from the pause scene, and back returns there.
			game.Open(() => game.PressWidget(WidgetPart.WP_SETTINGS), "options");
			game.Open(game.Back, "pause");
		}

		[Fact]
		public void VolumesAreKeptInTheProfileAndReadBackAtTheNextStart()
		{
			game.ToMenu();
			game.Open(() => game.PressWidget(WidgetPart.WP_SETTINGS), "options");
			TouchSlider(SceneOptions.GUI_SLIDER_MUSIC, 0.3f);
			TouchSlider(SceneOptions.GUI_SLIDER_SFX, 0.6f);
			float fMusic = GlobalMembers.mgrSound.getMp3Volume();
			float fSfx = GlobalMembers.mgrSound.getSoundVolume();
			Assert.InRange(fMusic, 0.1f, 0.4f);
			Assert.InRange(fSfx, 0.4f, 0.7f);

			// the next start reads sys.sav into a new profile (FCApp.init -> Profile.loadSys)
			GlobalMembers.mgrSound.setMp3Volume(1.0f);
			GlobalMembers.mgrSound.setSoundVolume(1.0f);
			new Profile().loadSys(false);
			Assert.Equal(fMusic, GlobalMembers.mgrSound.getMp3Volume(), 3);
			Assert.Equal(fSfx, GlobalMembers.mgrSound.getSoundVolume(), 3);

			// A touch at 0.99 of the slider gives full volume within three places.
			TouchSlider(SceneOptions.GUI_SLIDER_MUSIC, 0.99f);
			TouchSlider(SceneOptions.GUI_SLIDER_SFX, 0.99f);
			Assert.Equal(1.0f, GlobalMembers.mgrSound.getMp3Volume(), 3);
			game.Open(game.Back, "menu");
		}

		[Fact]
		public void RestoreSaveIsRefusedInTheTrialAndOpensInTheFullGame()
		{
			game.ToMenu();
			game.Open(() => game.PressWidget(WidgetPart.WP_SETTINGS), "options");
			game.Press(SceneOptions.GUI_BTN_RESTORESAVE);
			// In the trial the press opens nothing, so options is still on top after 120 frames.
			game.Step(120);
			Assert.Equal("options", GameFixture.Top);
			game.Open(game.Back, "menu");

			// The finally block restores the trial flag even if an assert throws, so later tests
			// still run as the trial.
			GlobalMembers.USE_TRIAL_VERSION = false;
			try
			{
				game.Open(() => game.PressWidget(WidgetPart.WP_SETTINGS), "options");
				game.Open(() => game.Press(SceneOptions.GUI_BTN_RESTORESAVE), "restoreSave");
				game.Open(game.Back, "options");
			}
			finally
			{
				GlobalMembers.USE_TRIAL_VERSION = true;
			}
			game.Open(game.Back, "menu");
		}
	}
}
