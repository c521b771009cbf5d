using System;
using System.Reflection;
using FCArcade;
using PelvoTro;
using Xunit;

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

		static GuiItem Item(int id)
		{
			return GlobalMembers.g_pEng.getTopScene().m_Gui.getItem(id, 0);
		}

		static bool Loaded(string name)
		{
			return GameFixture.Top == name && GlobalMembers.g_pEng.getTopScene().m_nLoadState == SceneLoadState.SCENE_LOAD_COMPLETE;
		}

		void Open(Action press, string scene)
		{
			press();
			Assert.True(game.StepUntil(() => Loaded(scene), 600), "expected " + scene + ", top: " + GameFixture.Top);
			game.Step(60);
		}

		void PressWidget(WidgetPart part)
		{
			GuiFMWidget widget = (GuiFMWidget)Item(SceneOptions.GUI_WIDGET);
			Vec2D pos = widget.m_pButtons[(int)part].getScreenPos();
			game.Touch((int)pos.x + 32, (int)(480 - pos.y - 32));
		}

		// a touch on a slider at fPercent of its length
		void TouchSlider(int id, float fPercent)
		{
			GuiItem slider = Item(id);
			Vec2D pos = slider.getScreenPos();
			Vec2D size = slider.getSize();
			game.Touch((int)(pos.x + size.x * fPercent), (int)(480 - pos.y - size.y / 2));
		}

		void TouchItem(GuiItem item)
		{
			Vec2D pos = item.getScreenPos();
			Vec2D size = item.getSize();
			game.Touch((int)(pos.x + size.x / 2), (int)(480 - (pos.y + size.y / 2)));
		}

		void Swipe(int dx)
		{
			FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_DOWN, 400, 240);
			for (int i = 1; i <= 10; i++)
			{
				FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_MOVE, 400 + dx * i, 240);
				game.Step(1);
			}
			FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_UP, 400 + dx * 10, 240);
			game.Step(90);
		}

		static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		static bool TipSeen(int nCast)
		{
			string[] tip = GlobalMembers.VAR_INDEX(SaveVars.SV_TIP, nCast);
			return GlobalMembers.g_pProfile.getVarB(tip[0], tip[1]);
		}

		[Fact]
		public void HelpPagesOpenFromTheMenuWidgetAndBackReturns()
		{
			game.ToMenu();
			Open(() => PressWidget(WidgetPart.WP_HELP), "menuHelp");
			Open(() => game.Press(SceneMenuHelp.GUI_BTN_HELP), "menuHelp1");
			Open(() => game.Press(SceneMenuHelp1.GUI_BTN_MANUAL), "howtoplay");
			Open(game.Back, "menuHelp1");
			Open(() => game.Press(SceneMenuHelp1.GUI_BTN_SUPPORT), "support");
			Open(game.Back, "menuHelp1");
			Open(() => game.Press(SceneMenuHelp1.GUI_BTN_CREDITS), "credits");
			Open(game.Back, "menuHelp1");
			Open(game.Back, "menuHelp");
			Open(() => game.Press(SceneMenuHelp.GUI_BTN_ABOUT), "About");
			Open(game.Back, "menuHelp");
			Open(game.Back, "menu");
		}

		[Fact]
		public void WebLinkTakesThePhoneBrowserPathAndTheGameCarriesOn()
		{
			game.ToMenu();
			Open(() => PressWidget(WidgetPart.WP_HELP), "menuHelp");
			GlobalMembers.g_WebBrowserInfo.uri = null;
			game.Press(SceneMenuHelp.GUI_BTN_EULA);
			Assert.True(game.StepUntil(() => GlobalMembers.g_WebBrowserInfo.uri != null && !GlobalMembers.g_WebBrowserInfo.needOpen, 300));
			Assert.Equal("http://legal.example/legalapp/mobileeula/US/en/GM/", GlobalMembers.g_WebBrowserInfo.uri.AbsoluteUri);
			Assert.False(GlobalMembers.g_WebBrowserInfo.isShowen);
			Open(game.Back, "menu");
		}

		[Fact]
		public void ResetTutorialsShowsTheFirstShipsTipAgainAndOptionsOpenFromThePause()
		{
			game.ToMenu();
			Open(() => PressWidget(WidgetPart.WP_SETTINGS), "options");
			Open(() => game.Press(SceneOptions.GUI_RESET_TUTORIALS), "msgbox");
			for (int i = 0; i < (int)PlaneCast.CAST_NUM; i++)
				Assert.False(TipSeen(i));
			Open(() => game.Press(SceneMsgBox.GUI_BTN_OK), "options");
			Open(game.Back, "menu");

			// Play -> Infinite -> a ship -> the bots -> the game, answering the intros on the way
			Open(() => game.Press(SceneMenuMain.GUI_BTN_PLAY), "menuMode");
			Scene pMode = GlobalMembers.g_pEng.getTopScene();
			while ((int)Field(pMode, "m_nMode") != (int)GameMode.GAME_MODE_INFINITE)
				Swipe((int)Field(pMode, "m_nMode") < (int)GameMode.GAME_MODE_INFINITE ? -25 : 25);
			TouchItem(((GuiBillboard[])Field(pMode, "m_pBillboards"))[(int)GameMode.GAME_MODE_INFINITE]);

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
			Assert.True(game.StepUntil(() => (int)Field(pGame, "m_nTipTime") > 0, 1800));
			Assert.True(TipSeen((int)Field(pGame, "m_nTipCast")));

			Open(() => game.Press(SceneGame.GUI_BTN_PAUSE), "pause");
			Open(() => PressWidget(WidgetPart.WP_SETTINGS), "options");
			Open(game.Back, "pause");
		}

		[Fact]
		public void VolumesAreKeptInTheProfileAndReadBackAtTheNextStart()
		{
			game.ToMenu();
			Open(() => PressWidget(WidgetPart.WP_SETTINGS), "options");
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

			TouchSlider(SceneOptions.GUI_SLIDER_MUSIC, 0.99f);
			TouchSlider(SceneOptions.GUI_SLIDER_SFX, 0.99f);
			Assert.Equal(1.0f, GlobalMembers.mgrSound.getMp3Volume(), 3);
			Open(game.Back, "menu");
		}

		[Fact]
		public void RestoreSaveIsRefusedInTheTrialAndOpensInTheFullGame()
		{
			game.ToMenu();
			Open(() => PressWidget(WidgetPart.WP_SETTINGS), "options");
			game.Press(SceneOptions.GUI_BTN_RESTORESAVE);
			game.Step(120);
			Assert.Equal("options", GameFixture.Top);
			Open(game.Back, "menu");

			GlobalMembers.USE_TRIAL_VERSION = false;
			try
			{
				Open(() => PressWidget(WidgetPart.WP_SETTINGS), "options");
				Open(() => game.Press(SceneOptions.GUI_BTN_RESTORESAVE), "restoreSave");
				Open(game.Back, "options");
			}
			finally
			{
				GlobalMembers.USE_TRIAL_VERSION = true;
			}
			Open(game.Back, "menu");
		}
	}
}
