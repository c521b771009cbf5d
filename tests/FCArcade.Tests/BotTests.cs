/*
 * Drives the one shared running game through the bot and buff scenes by touches, presses and
 * stepped frames, then checks profile variables and the global game state. The helpers build on
 * each other: StartInfinite walks from the menu through the mode scroll and the ship picker, and
 * ToBuffs first marks the bot intros as shown so that walk ends on the buffs scene. All tests sit
 * in the "game" collection, so they share one GameFixture and keep whatever profile changes
 * earlier tests left behind.
 */
using FCArcade;
using PelvoTro;
using Xunit;
using static FCArcade.Tests.GameFixture;

namespace FCArcade.Tests
{
	/// <summary>
	/// The "game" collection's fixture is a single GameFixture, so these tests run one at a time
	/// against the same game and profile.
	/// </summary>
	[Collection("game")]
	public class BotTests
	{
		private readonly GameFixture game;

		/// <summary>
		/// These are item ids looked up in the top scene's GUI and used as they stand.
		/// </summary>
		const int BTN_PLAY = 17720624, MODE_SCROLL = 209109153, SLOT = 160310044;
		const int CURRENCY = 16271982, BTN_CRYSTAL = 28025099, BTN_YES = 5, BTN_NO = 4, BTN_OK = 2;
		/// <summary>
		/// The TEXT_ ids go to mgrStrings. NUM_BOTS is the upper bound that getSelectedBot's result
		/// is checked against.
		/// </summary>
		const int TEXT_BOT_INTRO_GIRL = 156, TEXT_BOT_INFO_NEXT_AT = 138, TEXT_SHOP_LOADING_FAILED = 638, NUM_BOTS = 14;

		public BotTests(GameFixture game)
		{
			this.game = game;
		}

		static Scene TopScene { get { return GlobalMembers.g_pEng.getTopScene(); } }
		static Profile P { get { return GlobalMembers.g_pProfile; } }

		/// <summary>
		/// Sets the indexed SV_BOT_INTRO_SHOWN flag for indices 0, 1 and 2. VAR_INDEX yields the
		/// section and name pair that setVarB takes.
		/// </summary>
		static void SetIntrosShown(bool bShown)
		{
			for (int i = 0; i < 3; i++)
			{
				string[] v = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, i);
				P.setVarB(v[0], v[1], bShown);
			}
		}

		/// <summary>
		/// Removes every coin held before adding, so the balance ends at exactly nCoins. For
		/// example, with 1200 held, SetCoins(999) loses 1200 and then gains 999.
		/// </summary>
		static void SetCoins(ulong nCoins)
		{
			P.loseCurrency((int)SaveVars.SV_CASH, P.getCoins());
			P.gainCurrency((int)SaveVars.SV_CASH, nCoins);
		}

		/// <summary>
		/// Touches at fPart/fParts across the item's width and at its vertical centre. Item
		/// positions count y from the bottom while touches count it from the top, hence 480 minus.
		/// For an item at x 100 that is 90 wide, fPart 1.5 of 3 gives x 145.
		/// </summary>
		void TouchAt(GuiItem item, float fPart, float fParts)
		{
			Vec2D pos = item.getScreenPos();
			Vec2D size = item.getSize();
			game.Touch((int)(pos.x + size.x * fPart / fParts), (int)(480 - (pos.y + size.y / 2)));
		}

		// a touch on one part of a currency bar: 0 coins, 1 batteries, 2 crystals
		void TouchCurrency(int nPart)
		{
			// nPart + 0.5 of three parts hits the middle of that third, so part 1 lands at 1.5/3
			// of the bar.
			TouchAt(TopScene.m_Gui.getItem(CURRENCY), nPart + 0.5f, 3);
			// This wait is not asserted. If the shop does not open, the checks that follow catch
			// it.
			game.StepUntil(() => GameFixture.Top == "buffshop", 120);
			game.Step(30);
		}

		/// <summary>
		/// Asserts that a box is on top, lets it settle for 30 frames, presses, then waits up to
		/// 240 frames for the box to leave.
		/// </summary>
		void Answer(int nButton)
		{
			Assert.Equal("msgbox", GameFixture.Top);
			game.Step(30);
			game.Press(nButton);
			game.StepUntil(() => GameFixture.Top != "msgbox", 240);
			game.Step(20);
		}

		// menu -> Play -> Infinite -> its Play -> mothership chosen; ends on buffs, or on the game when no bots yet
		void StartInfinite()
		{
			game.ToMenu();
			game.Press(BTN_PLAY);
			Assert.True(game.StepUntil(() => GameFixture.Top == "menuMode", 300));
			GuiSnapScroll scroll = (GuiSnapScroll)TopScene.m_Gui.getItem(MODE_SCROLL);
			// There are at most four swipes. Before each one the scroll must settle, with its
			// offset within 0.01 of its value, and then it is swiped toward value 1: a positive dx
			// while the value is above 1, negative otherwise.
			for (int i = 0; i < 4 && scroll.getValue() != 1; i++)
			{
				game.StepUntil(() => System.Math.Abs(scroll.getOffset() - scroll.getValue()) < 0.01f, 600);
				game.Swipe(scroll.getValue() > 1 ? 30 : -30);
			}
			// Settles again so the centre touch lands on the mode that is now in place.
			game.StepUntil(() => System.Math.Abs(scroll.getOffset() - scroll.getValue()) < 0.01f, 600);
			game.Touch(400, 240);
			// a trial that has earned its coins is offered the full game first
			if (game.StepUntil(() => GameFixture.Top == "msgbox", 30))
				Answer(BTN_NO);
			Assert.True(game.StepUntil(() => GameFixture.Top == "menuShip", 600), "top: " + GameFixture.Top);
			game.Step(60);
			// The second centre touch picks the ship. The wait only needs menuShip to be gone,
			// since the next scene is either buffs or the game.
			game.Touch(400, 240);
			Assert.True(game.StepUntil(() => GameFixture.Top != "menuShip", 600));
			game.Step(60);
		}

		void ToBuffs()
		{
			// the profile loaded (at the first start) before the intros are set in it
			game.ToMenu();
			// With the intros marked shown, StartInfinite is not stopped by the intro boxes.
			SetIntrosShown(true);
			StartInfinite();
			// On failure the message shows item 3's label text when a box is on top, and the scene
			// name otherwise.
			Assert.True(GameFixture.Top == "buffs", GameFixture.Top == "msgbox" ? ((GuiLabel)TopScene.m_Gui.getItem(3)).getText() : GameFixture.Top);
			SceneBuffs pBuffs = (SceneBuffs)TopScene;
			// Waits for both slide frames to finish so that later touches hit items at their final
			// positions.
			game.StepUntil(() => pBuffs.m_pSlideFrameTop.finishedAnim() && pBuffs.m_pSlideFrameBtm.finishedAnim(), 300);
		}

		[Fact]
		public void EquippedBotGoesIntoTheSlotAndTheGame()
		{
			ToBuffs();
			// Touches the centre of slot 0: 0.5 of a single part.
			TouchAt(((SceneBuffs)TopScene).m_Gui.getItem(SLOT, 0), 0.5f, 1);
			Assert.True(game.StepUntil(() => GameFixture.Top == "botSelect", 120));
			game.Step(60);
			int nBot = ((SceneBotSelect)TopScene).getSelectedBot();
			Assert.InRange(nBot, 0, NUM_BOTS - 1);
			game.Press(SceneBotSelect.GUI_BTN_EQUIP);
			Assert.True(game.StepUntil(() => GameFixture.Top == "buffs", 300));
			// The equipped bot is already in nBotEquip[0] as soon as buffs is back on top.
			Assert.Equal(nBot, GlobalMembers.g_GameState.nBotEquip[0]);

			// a bot's info, pushed as the buffs scene does
			System.Action<int> showInfo = n =>
			{
				SceneBuffInfo pInfo = new SceneBuffInfo("buffinfo");
				GlobalMembers.g_pEng.pushScene(pInfo, null, false);
				pInfo.setBuff(n);
				game.Step(60);
			};

			// its info names the level that brings the next bonus
			game.Step(60);
			showInfo(nBot);
			GuiLabel pNext = (GuiLabel)TopScene.m_Gui.getItem((int)SceneBuffInfo.strID.ID_STR_NEXT_BONUS);
			int nLevel = GlobalMembers.g_pBots[nBot].getLevel();
			Assert.NotEqual("", GlobalMembers.g_pBots[nBot].getNextLevelString(nLevel));
			// The label must read the formatted string for the level after the current one, so
			// level 3 shows "4".
			Assert.Equal(GlobalMembers.mgrStrings.formatString(TEXT_BOT_INFO_NEXT_AT, (nLevel + 1).ToString(), null, null), pNext.getText());
			game.Back();
			Assert.True(game.StepUntil(() => GameFixture.Top == "buffs", 300));

			// a bot not owned yet stays a dark mask in its info, frame after frame
			showInfo(System.Array.FindIndex(GlobalMembers.g_pBots, b => !b.isOwned()));
			// m_eTexMode is read by reflection from the info scene's image item.
			Assert.Equal(FCHelpers.TexMode.TEX_MODE_MASK, Field(Item((int)SceneBuffInfo.strID.ID_IMAGE), "m_eTexMode"));
			game.Back();
			Assert.True(game.StepUntil(() => GameFixture.Top == "buffs", 300));

			game.Step(60);
			game.Press(BTN_PLAY);
			Assert.True(game.StepUntil(() => GameFixture.Top != "buffs", 600));
			Assert.Equal(nBot, GlobalMembers.g_GameState.nBotEquip[0]);
			// After Play the equip is also saved under the SV_BOT_EQUIP_1 name for infinite mode.
			// The -1 default applies when the variable is absent.
			Assert.Equal(nBot, P.getVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_EQUIP_1][0], P.getName(SaveVars.SV_BOT_EQUIP_1, (int)GameMode.GAME_MODE_INFINITE), -1));
		}

		[Fact]
		public void BotIntroComesAfterTwoFinishedGamesOnceThenIsRemembered()
		{
			// Clears both intro kinds and the finished-games counter so the count starts at zero.
			SetIntrosShown(false);
			string[] vCrystalIntro = GlobalMembers.VAR(SaveVars.SV_CRYSTAL_INTRO_SHOWN);
			P.setVarB(vCrystalIntro[0], vCrystalIntro[1], false);
			string[] vGames = GlobalMembers.VAR(SaveVars.SV_BOT_INTRO_GAMES);
			P.setVarI(vGames[0], vGames[1], 0);
			SceneGame pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game", false);
			// Two games, each ended at once with endGame and followed to stageOver, bring the
			// counter to 2.
			for (int i = 0; i < 2; i++)
			{
				StartInfinite();
				Assert.True(game.StepUntil(() => GameFixture.Top == "game", 300), "top: " + GameFixture.Top);
				pGame.endGame(false, false);
				Assert.True(game.StepUntil(() => GameFixture.Top == "stageOver", 900), "top: " + GameFixture.Top);
			}
			Assert.Equal(2, P.getVarI(vGames));

			// The third start shows the intro: its first box carries TEXT_BOT_INTRO_GIRL in item
			// 3, and three OK answers end on buffs.
			StartInfinite();
			Assert.True(game.StepUntil(() => GameFixture.Top == "msgbox", 120));
			Assert.Equal(GlobalMembers.mgrStrings.getString(TEXT_BOT_INTRO_GIRL), ((GuiLabel)TopScene.m_Gui.getItem(3)).getText());
			for (int i = 0; i < 3; i++)
				Answer(BTN_OK);
			Assert.Equal("buffs", GameFixture.Top);

			// A fourth start goes straight to buffs, because the intro is now remembered in the
			// profile.
			StartInfinite();
			Assert.Equal("buffs", GameFixture.Top);
		}

		[Fact]
		public void SlotsAndShopItemsAreSoldOnlyForEnoughCoins()
		{
			// Marks slot 1 as not owned so it can be bought again.
			string[] vSlot = GlobalMembers.VAR_INDEX(SaveVars.SV_SLOT_OWNED, 1);
			P.setVarB(vSlot[0], vSlot[1], false);
			ToBuffs();
			SetCoins(999);
			// With 999 coins the slot touch brings only an OK box and the slot stays unbought.
			TouchAt(TopScene.m_Gui.getItem(SLOT, 1), 0.5f, 1);
			Answer(BTN_OK);
			Assert.False(P.getVarB(vSlot[0], vSlot[1], false));
			SetCoins(1500);
			TouchAt(TopScene.m_Gui.getItem(SLOT, 1), 0.5f, 1);
			Answer(BTN_YES);
			// With 1500 coins a yes/no box buys it and 500 remain, so the slot costs 1000.
			Assert.True(P.getVarB(vSlot[0], vSlot[1], false));
			Assert.Equal(500UL, P.getCoins());

			// a battery for 250 coins, from the shop the currency bar opens
			TouchCurrency(1);
			ulong nBatt = P.getCurrency((int)SaveVars.SV_BATTERIES);
			// 249 coins is one short: the OK box leaves both the batteries and the coins
			// unchanged. Then 300 less 250 leaves 50.
			SetCoins(249);
			game.Press(SceneBuffShop.GUI_BTN_ITEM_BUY);
			Answer(BTN_OK);
			Assert.Equal(nBatt, P.getCurrency((int)SaveVars.SV_BATTERIES));
			Assert.Equal(249UL, P.getCoins());
			SetCoins(300);
			game.Press(SceneBuffShop.GUI_BTN_ITEM_BUY);
			Answer(BTN_YES);
			Assert.Equal(nBatt + 1, P.getCurrency((int)SaveVars.SV_BATTERIES));
			Assert.Equal(50UL, P.getCoins());

			// coins for real money: the store answers that it cannot be reached, nothing is listed
			game.Back();
			Assert.True(game.StepUntil(() => GameFixture.Top == "buffs", 300));
			TouchCurrency(0);
			// The coins part of the bar opens the shop for real money. Since the store cannot be
			// reached, the scroll stays hidden and the loading label shows the failure text.
			Assert.True(TopScene.m_Gui.getItem(SceneBuffShop.GUI_SCROLL).getHidden());
			Assert.Equal(GlobalMembers.mgrStrings.getString(TEXT_SHOP_LOADING_FAILED), ((GuiLabel)TopScene.m_Gui.getItem(SceneBuffShop.GUI_LBL_LOADING)).getText());
		}

		[Fact]
		public void CrystalTriplesBotXpOfTheGameAndIsUsedUp()
		{
			ToBuffs();
			// Removes every power crystal so the first press finds none.
			P.loseCurrency((int)SaveVars.SV_POWERCRYSTALS, P.getCurrency((int)SaveVars.SV_POWERCRYSTALS));
			game.Press(BTN_CRYSTAL);
			Answer(BTN_YES);
			// With no crystal, answering yes leads to the shop and the crystal flag stays off.
			Assert.Equal("buffshop", GameFixture.Top);
			Assert.False(GlobalMembers.g_GameState.m_bPowerCrystal);
			game.Back();
			Assert.True(game.StepUntil(() => GameFixture.Top == "buffs", 300));
			game.Step(30);

			// With one crystal, a press on the crystal button turns the flag on.
			P.gainCurrency((int)SaveVars.SV_POWERCRYSTALS, 1);
			game.Press(BTN_CRYSTAL);
			Assert.True(GlobalMembers.g_GameState.m_bPowerCrystal);

			// the bot's XP after a game of 2000 points, as stageOver hands on to botLevel
			Bot pBot = GlobalMembers.g_pBots[0];
			string[] vXp = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_XP, 0);
			string[] vLevel = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_LEVEL, 0);
			string[] vEnergy = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_ENERGY, 0);
			// Bot 0 is set to 0 XP, level 1 and energy 3. Only slot 0 carries it, and the score is
			// 2000.
			P.setVarL(vXp[0], vXp[1], 0);
			P.setVarI(vLevel[0], vLevel[1], 1);
			P.setVarI(vEnergy[0], vEnergy[1], 3);
			GlobalMembers.g_GameState.setBot(0, 0);
			GlobalMembers.g_GameState.clearSlot(1);
			GlobalMembers.g_GameState.clearSlot(2);
			GlobalMembers.g_GameState.nScoreL = 2000;
			// Results are checked straight after the push with no frames stepped, so botLevel
			// applies them when it is pushed. The 600 XP is three times 200, energy drops from 3
			// to 2 and the one crystal is spent.
			GlobalMembers.g_pEng.pushScene("botLevel", null, false);
			Assert.Equal(600UL, pBot.getExp());
			Assert.Equal(2, pBot.getLevel());
			Assert.Equal(2, pBot.getEnergy());
			Assert.Equal(0UL, P.getCurrency((int)SaveVars.SV_POWERCRYSTALS));
			// Leaves the menu on top for the next test.
			game.ToMenu();
		}
	}
}
