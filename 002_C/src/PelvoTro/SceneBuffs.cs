/*
 * Runs the bot-equip screen shown over the running game. It loads each slot's equipped bot for the
 * current game mode on show and writes it back on hide, so the mode must not change in between.
 * Clicks come through guiEvent, which opens purchase or info dialogs, toggles the power crystal,
 * or starts a frame animation; the matching GUI_FRAME_OUT event then pushes the next scene. update
 * drives the timers (hold-to-unequip, hint cycling, bot fade, crystal animation), and
 * renderCustomItem reads them each frame to animate the slot items that showScene marked for
 * custom rendering.
 */
using System;

namespace PelvoTro
{
	public class SceneBuffs : Scene
	{
		public GuiSlideFrame m_pSlideFrameTop;
		public GuiSlideFrame m_pSlideFrameBtm;
		public GuiFadeFrame m_pFadeFrameTop;
		public GuiFadeFrame m_pFadeFrameBtm;

		/// <summary>
		/// Runs from 0 to about 1 while the power crystal activation animation plays; reset to 0
		/// whenever the crystal is turned off so the next activation replays it.
		/// </summary>
		public float m_fCrystalAnimProgress;

		/// <summary>
		/// Slot index chosen for a bot change, or -1 when none. Stored on click and read only after
		/// the top fade frame finishes animating out.
		/// </summary>
		protected int m_nSlotSelect;

		protected int m_nImgCrystal;

		protected int m_nImgCrystalOrb;
		protected int m_nImgCrystalInfo;
		protected float m_fCrystalFade;
		/// <summary>
		/// Countdown in seconds before sliding out when Play finds bots still updating: -1 means
		/// idle, set to 1 on Play and lowered each update. While it is above 0, mouse input is
		/// ignored.
		/// </summary>
		protected float m_fBotFade;

		protected SceneGame m_pGame;

		protected Vec2D m_vMousePos = default(Vec2D);

		protected bool m_bUnequipMode;
		/// <summary>
		/// Used in two ways: while no unequip mode is active it accumulates milliseconds of holding
		/// a slot; once the mode starts it holds the scene time the mode began, for the button
		/// fade-in.
		/// </summary>
		protected int m_nUnequipTime;

		/// <summary>
		/// Milliseconds left before the hint label switches to its other text; the flash alpha is
		/// also derived from it.
		/// </summary>
		protected int m_nHintTime;
		protected int m_nHintIndex;

		/// <summary>
		/// Exactly three bot slots, filled in showScene from the three instances of item 160310044;
		/// index i is also the equip index in nBotEquip.
		/// </summary>
		protected GuiBotSlot[] m_pSlots = new GuiBotSlot[3];

	/* Constructor */
		public SceneBuffs(string sName) : base (sName)
		{
		}
		public virtual void Dispose()
		{
		}
		public bool checkAvailable(/*void*/)
		{
			// Reads index 0 of the bot-intro flag. The screen is unavailable only when that flag
			// is unset and the bot intro is not currently due.
			bool bTransIntroSeen = GlobalMembers.g_pProfile.getVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_SHOWN][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_INTRO_SHOWN, 0), false);
			if (!bTransIntroSeen && !SceneBotIntro.checkIntro(IntroType.INTRO_BOT))
			{
				return false;
			}
			return true;
		}

		public override void showScene(/*void*/)
		{
			base.showScene();
			// Every visit starts with the power crystal off.
			GlobalMembers.g_GameState.m_bPowerCrystal = false;
			GlobalMembers.g_pBots[0].unlockMe();
			GlobalMembers.g_pBots[12].unlockMe();
			// Equip slots are stored per game mode: the save key includes nMode, and -1 is the
			// default for a slot never saved. hideScene writes these same keys back.
			GlobalMembers.g_GameState.setBot((int)GlobalMembers.g_pProfile.getVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_EQUIP_1][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_EQUIP_1, (int)GlobalMembers.g_GameState.nMode), -1), 0);
			GlobalMembers.g_GameState.setBot((int)GlobalMembers.g_pProfile.getVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_EQUIP_2][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_EQUIP_2, (int)GlobalMembers.g_GameState.nMode), -1), 1);
			GlobalMembers.g_GameState.setBot((int)GlobalMembers.g_pProfile.getVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_EQUIP_3][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_EQUIP_3, (int)GlobalMembers.g_GameState.nMode), -1), 2);

			m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game");
			m_pSlideFrameTop = (GuiSlideFrame)m_Gui.getItem(6290290);
			m_pSlideFrameBtm = (GuiSlideFrame)m_Gui.getItem(6270850);
			m_pFadeFrameTop = (GuiFadeFrame)m_Gui.getItem(12098831);
			m_pFadeFrameBtm = (GuiFadeFrame)m_Gui.getItem(12079391);
			// Must run after the four frame fields are assigned, because it configures them.
			setupFrames();

			m_Gui.getItem(17338644).setHidden(true);

			// The same item ID has three instances, fetched by instance index. The second argument
			// to setSlot is 0, 1000 and 5000 for the three slots.
			m_pSlots[0] = (GuiBotSlot)m_Gui.getItem(160310044);
			m_pSlots[0].setSlot(0, 0);
			m_pSlots[1] = (GuiBotSlot)m_Gui.getItem(160310044, 1);
			m_pSlots[1].setSlot(1, 1000);
			m_pSlots[2] = (GuiBotSlot)m_Gui.getItem(160310044, 2);
			m_pSlots[2].setSlot(2, 5000);

			for (int i = 0; i < 3/*#*/; i++)
			{
				// Custom rendering routes the slot and these children through renderCustomItem,
				// where they get their slide, bob, pulse and wobble. The unequip button starts
				// hidden and update shows it only in unequip mode.
				m_pSlots[i].setCustomRender(true);
				m_pSlots[i].getItem(159137065).setCustomRender(true);
				m_pSlots[i].getItem(58613884).setCustomRender(true);
				m_pSlots[i].getItem(118375455).setCustomRender(true);
				m_pSlots[i].getItem(38476801).setCustomRender(true);
				m_pSlots[i].getItem(138493399).setHidden(true);
			}
			FCHelpers.setButtonSound(this, 17338644, (int)SoundConstant.SND_STAGE);

			// These three textures are used only by the crystal drawing in renderCustomItem and
			// are released in hideScene.
			m_nImgCrystal = GlobalMembers.mgrTexture.load("buffs/powercrystal.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			m_nImgCrystalOrb = GlobalMembers.mgrTexture.load("buffs/power_orb.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			m_nImgCrystalInfo = GlobalMembers.mgrTexture.load("buffs/powercrystal_info.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);

			m_bUnequipMode = false;
			m_nUnequipTime = 0;

			m_nHintTime = 3000;/*ms*/
			m_nHintIndex = 0;
			m_fCrystalAnimProgress = 0.0f;
			m_fCrystalFade = -1.0f;
			m_fBotFade = -1.0f;

			// No slot is selected on entry.
			m_nSlotSelect = -1;
			updateGui();

			bool bIntroTriggered = false;

			// At most one intro is shown per visit, checked in this order: battery, then bot, then
			// crystal.
			if (SceneBotIntro.checkIntro(IntroType.INTRO_BATTERY))
			{
				bIntroTriggered = true;
				SceneBotIntro.showIntro(IntroType.INTRO_BATTERY);
			}
			else if (SceneBotIntro.checkIntro(IntroType.INTRO_BOT))
			{
				bIntroTriggered = true;
				SceneBotIntro.showIntro(IntroType.INTRO_BOT);
			}
			else if (SceneBotIntro.checkIntro(IntroType.INTRO_CRYSTAL))
			{
				bIntroTriggered = true;
				SceneBotIntro.showIntro(IntroType.INTRO_CRYSTAL);
			}

			// Until the bot-intro flag at index 1 is set, both crystal items stay hidden. When no
			// intro was shown on this visit, the crystal intro is also marked as seen.
			if (!GlobalMembers.g_pProfile.getVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_SHOWN][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_INTRO_SHOWN, 1), false))
			{
				m_Gui.getItem(138242470).setHidden(true);
				m_Gui.getItem(28025099).setHidden(true);

				if (!bIntroTriggered && !GlobalMembers.g_pProfile.getVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CRYSTAL_INTRO_SHOWN][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CRYSTAL_INTRO_SHOWN][1], false))
				{
					GlobalMembers.g_pProfile.setVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CRYSTAL_INTRO_SHOWN][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_CRYSTAL_INTRO_SHOWN][1], true);
				}
			}
		}
		public override void hideScene(/*void*/)
		{
			base.hideScene();
			GlobalMembers.mgrTexture.unload(ref m_nImgCrystal);
			GlobalMembers.mgrTexture.unload(ref m_nImgCrystalOrb);
			GlobalMembers.mgrTexture.unload(ref m_nImgCrystalInfo);

			// Persists the current equips under the same mode-keyed names showScene read, so the
			// next visit restores them.
			GlobalMembers.g_pProfile.setVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_EQUIP_1][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_EQUIP_1, (int)GlobalMembers.g_GameState.nMode), GlobalMembers.g_GameState.nBotEquip[0]);
			GlobalMembers.g_pProfile.setVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_EQUIP_2][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_EQUIP_2, (int)GlobalMembers.g_GameState.nMode), GlobalMembers.g_GameState.nBotEquip[1]);
			GlobalMembers.g_pProfile.setVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_EQUIP_3][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_EQUIP_3, (int)GlobalMembers.g_GameState.nMode), GlobalMembers.g_GameState.nBotEquip[2]);
		}
		public override void regainFocus(Scene pOldTop)
		{
			// Clears any press left over from before the covering scene, then refreshes the slots,
			// which may have changed in the bot selector or a shop.
			mouseCancel();
			updateGui();
			// When returning from the bot intro the frames are reconfigured and set back to fully
			// faded in.
			if (pOldTop.m_sName == "botIntro")
			{
				setupFrames();
			}
		}
		public override void loseFocus(Scene pNewTop)
		{
		}

		public override bool mouseEvent(PtEvent evt)
		{
			// This item receives every mouse event, even while input to the rest of the screen is
			// blocked below.
			MrOgle pMrOgle = (MrOgle)m_Gui.getItem(187895188);
			pMrOgle.globalMouseEvent(ref evt);

			// Input is accepted only once all four frames have finished animating and no bot fade
			// is counting down.
			if (m_pFadeFrameTop.finishedAnim() && m_pFadeFrameBtm.finishedAnim() && m_pSlideFrameTop.finishedAnim() && m_pSlideFrameBtm.finishedAnim() && m_fBotFade <= 0)
			{
			   if (m_bUnequipMode)
			   {
				   // In unequip mode a press anywhere except on one of the three unequip buttons
				   // leaves the mode and swallows the press.
				   if (evt.type == PTEventType.PTE_MOUSE_DOWN)
				   {
						bool bOverSlotButton = false;
						for (int i = 0; i < 3/*#*/; i++)
						{
							if (m_Gui.getItem(138493399, i).pointOverIncChildren(new Vec2D(evt.nx, evt.ny)))
							{
								bOverSlotButton = true;
								break;
							}
						}
						if (!bOverSlotButton)
						{
							GlobalMembers.mgrSound.play((int)SoundConstant.SND_STAGE, false);
							m_bUnequipMode = false;
							return false;
						}
				   }
					return base.mouseEvent(evt);
				}
				else
				{
					// Outside unequip mode, events reach the GUI only when this scene is on top,
					// so covering dialogs keep the clicks.
					m_vMousePos.set(evt.nx, evt.ny);
					return (GlobalMembers.g_pEng.getTopScene() == this) && base.mouseEvent(evt);
				}
			}
			return false;
		}
		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			// Ignores events while a dialog or other scene covers this one.
			if (GlobalMembers.g_pEng.getTopScene() != this)
			{
				return;
			}
			int nID = pItem.getID();

			if (type == GuiEventType.GUI_BTN_CLICK)
			{
				switch (nID)
				{
					// Buff info buttons: the clicked item's instance index identifies the slot,
					// and that slot's equipped buff is passed to the info scene after pushing it.
					case 72253048:
					case 129789513:
					case 72250110:
					case 38476801:
					{
						SceneBuffInfo info;
						info = new SceneBuffInfo("buffinfo");
						GlobalMembers.g_pEng.pushScene(info, null, false);
						int nSlot = m_Gui.getInstance(pItem);
						info.setBuff(GlobalMembers.g_GameState.nBotEquip[nSlot]);
					}
					break;
					case 41034478:
					case 160310044:
						{
							int nSlot = m_Gui.getInstance(pItem);
							// Unowned slot: with too few coins an OK box opens whose ID the YES
							// handler routes to the coin shop; otherwise a YES/NO purchase box
							// opens with ID 160310044 plus the slot index.
							if (!GlobalMembers.g_pProfile.getVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_SLOT_OWNED][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_SLOT_OWNED, nSlot), false))
							{
								int nSlotID = m_pSlots[nSlot].getID();
								if (m_pSlots[nSlot].getPrice() > (int)GlobalMembers.g_pProfile.getCoins())
								{
									SceneMsgBox msgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
									msgBox.init(this, MsgType.MSGBOX_OK, 160310034/*id*/, GlobalMembers.mgrStrings.getString(233)/*str*/);
								}
								else
								{
									SceneMsgBox msgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
									msgBox.init(this, MsgType.MSGBOX_YESNO, 160310044/*id*/ + nSlot, GlobalMembers.mgrStrings.formatString(234/*str*/, GlobalMembers.g_tmpWide.formatNumber(m_pSlots[nSlot].getPrice(), false).ToString()));
								}
							}
							else
							{
								// Owned slot: remember it and fade both frames out. The
								// GUI_FRAME_OUT case for 160310044 then opens the bot selector for
								// m_nSlotSelect.
								m_nSlotSelect = nSlot;
								m_pFadeFrameTop.fadeOut(m_pSlots[nSlot]);
								m_pFadeFrameBtm.fadeOut(null);
							}
						}
						break;
					case 138493399:
					{
						// Clears whichever slot contains the clicked unequip button. The loop
						// still checks every slot, and the mode ends once no slot has a bot
						// equipped.
						bool bAnyValid = false;
						for (int i = 0; i < 3/*#*/; i++)
						{
							if (FCHelpers.itemIsChildOf(m_pSlots[i], pItem, false))
							{
								GlobalMembers.g_GameState.clearSlot(i);
								m_pSlots[i].updateGui();
							}
							if (GlobalMembers.g_GameState.nBotEquip[i] != -1)
							{
								bAnyValid = true;
							}
						}
						if (!bAnyValid)
						{
							m_bUnequipMode = false;
						}
					}
					break;
					case 28025099:
						//use power crystal
						if (!GlobalMembers.g_GameState.m_bPowerCrystal)
						{
							//no energy, offer to buy some
							if (GlobalMembers.g_pProfile.getCurrency((int)SaveVars.SV_POWERCRYSTALS) == 0)
							{
								SceneMsgBox msgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
								// With zero crystals, a YES/NO box opens; YES for this ID opens
								// the crystal shop.
								msgBox.init(this, MsgType.MSGBOX_YESNO, 28025099/*id*/, 173/*str*/, -1, -1, false);
							}
							//has energy, use it
							else
							{
								// Activates the crystal. The tap item is hidden, and update keeps
								// it hidden while the crystal stays active.
								GlobalMembers.g_GameState.m_bPowerCrystal = true;
								GlobalMembers.mgrSound.play((int)SoundConstant.SND_POWERUP, false);
								pItem.setHidden(true);
								updateGui();
							}
						}
						break;
					case 138242470:
						//crystal active, deactivate it
						if (GlobalMembers.g_GameState.m_bPowerCrystal)
						{
							GlobalMembers.g_GameState.m_bPowerCrystal = false;
							m_fCrystalAnimProgress = 0.0f;
							GlobalMembers.mgrSound.play((int)SoundConstant.SND_STAGE, false);
						}
						break;
					case 17338644:
						//back button
						if (GlobalMembers.g_GameState.nScoreL > 0)
						{
							SceneMsgBox msgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
							msgBox.init(this, MsgType.MSGBOX_YESNO, pItem.getID(), 246, -1, -1, false);
						}
						else
						{
							guiEvent(GuiEventType.GUI_MESSAGEBOX_YES, pItem);
						}
						break;
					case 16271982:
						{
							//shop button or cash picker
							GuiCurrency pBar = (GuiCurrency)m_Gui.getItem(16271982);
							SceneBuffShop pShop = (SceneBuffShop)GlobalMembers.g_pEng.pushScene("buffshop");
							// Opens the shop that matches the currency the player clicked on the
							// bar.
							pShop.setShop(pBar.getShopForCurrency(pBar.getClickedCurrency()));
						}
						break;
					case 43072048:
						//fm widget
						GuiFMWidget pWidget = (GuiFMWidget)m_Gui.getItem(43072048);
						// Fades the screen out first; the GUI_FRAME_OUT case for this ID then
						// shows the menu.
						pWidget.delayMenu();
						m_pFadeFrameTop.fadeOut(pItem);
						m_pFadeFrameBtm.fadeOut(null);
						break;
					case 17720624:
						//Play button
						if (GlobalMembers.g_GameState.m_bPowerCrystal)
						{
							// The crystal stays on only if at least one equipped valid bot is
							// below level 10. If every equipped bot is at level 10, the crystal is
							// switched off before play.
							bool bHasAnyPowered = false;
							for (int i = 0; i < 3/*#*/; i++)
							{
								int nBot = GlobalMembers.g_GameState.nBotEquip[i];
								if (GlobalMembers.g_GameState.isValidBot(nBot) && GlobalMembers.g_pBots[nBot].getLevel() != 10)
								{
									bHasAnyPowered = true;
								}
							}
							if (!bHasAnyPowered)
							{
								GlobalMembers.g_GameState.m_bPowerCrystal = false;
								m_fCrystalAnimProgress = 0.0f;
							}
						}
						// While bots are still updating, slide-out is postponed: m_fBotFade starts
						// a one-second countdown, and update does the slide-out when it expires.
						if (!GlobalMembers.g_GameState.validateAllBots(false))
						{
							m_fBotFade = 1.0f;
							return;
						}
						//slide out
						m_pSlideFrameTop.setSpeed(2.0f);
						m_pSlideFrameTop.slideOut(pItem);
						m_pSlideFrameBtm.setSpeed(2.0f);
						m_pSlideFrameBtm.slideOut(null);
						break;
				}
			}
			else if (type == GuiEventType.GUI_MESSAGEBOX_YES)
			{
				if (nID == 17720624 || nID == /*shop*/ 49 || nID == 160310034)
				{
					SceneBuffShop pShop = (SceneBuffShop)GlobalMembers.g_pEng.pushScene("buffshop");
					pShop.setShop(ShopType.SHOP_COINS);
					updateGui();
				}
				else if (nID == 160310045 || nID == 160310046)
				{
					//buy it
					int nSlot = nID - 160310044;
					GlobalMembers.g_pProfile.loseCoins(m_pSlots[nSlot].getPrice());
					GlobalMembers.g_pProfile.setVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_SLOT_OWNED][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_SLOT_OWNED, nSlot), true);
					GlobalMembers.g_pProfile.saveAll();
					updateGui();
					GlobalMembers.g_tmpStr = string.Format("buy|botslot{0:D}", nSlot + 1);
					GlobalMembers.g_tmpStr = string.Format("slot{0:D}", nSlot + 1);
				}
				else if (nID == 17338644)
				{
					//back button
					m_pSlideFrameTop.setSpeed(2.0f);
					// Slides out from the back button; GUI_FRAME_OUT with this ID then returns to
					// the menu scene.
					m_pSlideFrameTop.slideOut(m_Gui.getItem(pItem.getID()));
					m_pSlideFrameBtm.setSpeed(2.0f);
					m_pSlideFrameBtm.slideOut(null);
				}
				else if (nID == 28025099)
				{
					//crystal
					SceneBuffShop pShop = (SceneBuffShop)GlobalMembers.g_pEng.pushScene("buffshop");
					pShop.setShop(ShopType.SHOP_CRYSTALS);
					updateGui();
				}
			}
			else if (type == GuiEventType.GUI_MESSAGEBOX_NO)
			{
				updateGui();
			}
			else if (type == GuiEventType.GUI_FRAME_OUT)
			{
				switch (nID)
				{
					case 160310044:
						//they want to change a bot - animate out, then push selector
						m_pFadeFrameTop.fadeIn(null);
						m_pFadeFrameBtm.fadeIn(null);
						SceneBotSelect pScene = (SceneBotSelect)GlobalMembers.g_pEng.pushScene("botSelect");
						pScene.setSlot(m_nSlotSelect);
						break;
					case 17720624:
						//Play button.  Return to the game, this will pop the shop.
						GlobalMembers.g_GameState.validateAllBots(true);
						m_pGame.updateBuffs(false);
						GlobalMembers.g_tmpStr = string.Format("{0}|equipbot", GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName);
						GlobalMembers.g_pEng.popScene();
						break;
					case 17338644:
						//We're going back to the menu.
						if (GlobalMembers.g_GameState.m_bPowerCrystal)
						{
							GlobalMembers.g_GameState.m_bPowerCrystal = false;
							m_fCrystalAnimProgress = 0.0f;
						}
						m_pGame.unloadMothership();
						GlobalMembers.g_pEng.setScene("menuShip", null, false);
						break;
					case 43072048:
					{
						//fm widget pane
						SceneMenuHelp pHelp = (SceneMenuHelp)GlobalMembers.g_pEng.getScene("menuHelp", false);
						if (pHelp != null)
						{
							pHelp.m_bShowOriginButton = false;
						}
						GuiFMWidget pWidget = (GuiFMWidget)m_Gui.getItem(43072048);
						pWidget.showMenu();
						m_pFadeFrameTop.fadeIn(null);
						m_pFadeFrameBtm.fadeIn(null);
						break;
					}
				}
			}
		}
		public void mouseCancel(/*void*/)
		{
			// Walks the top-level GUI items as a linked list, cancelling any in-progress press on
			// each.
			for (GuiItem pListItem = m_Gui.getChildren(); pListItem != null; pListItem = pListItem.getNext())
			{
				pListItem.mouseCancel(false);
			}
		}
		public override void update(int nDT)
		{
			// A pending platform back press is consumed once and handled exactly like a click on
			// the back button.
			if (GlobalMembers.g_bHandleBackButton)
			{
				GlobalMembers.g_bHandleBackButton = false;
				guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(17338644));
			}

			base.update(nDT);
			// Timers and animations below advance only while the scene is active.
			if (!m_bActive)
				return;

			if (GlobalMembers.g_GameState.m_bPowerCrystal)
			{
				m_Gui.getItem(28025099).setHidden(true);
				if (m_fCrystalAnimProgress < 0.999f)
				{
					// Each frame moves the progress toward 1 by 0.001 per millisecond; a 16 ms
					// frame adds 0.016, so the run lasts about one second.
					MathHelpers.match(ref m_fCrystalAnimProgress, 1.0f, 0.001f * nDT);
				}
			}

			if (m_bUnequipMode == false)
			{
				bool bAnyClicked = false;
				for (int i = 0; i < 3/*#*/; i++)
				{
					// Holding a slot that has a bot equipped for more than 700 ms enters unequip
					// mode. The timer resets as soon as no such slot is held, and mouseCancel
					// releases the held press.
					if (m_pSlots[i].isClicked() && GlobalMembers.g_GameState.nBotEquip[i] != -1)
					{
						bAnyClicked = true;
						if ((m_nUnequipTime += nDT) > 700)
						{
							m_nUnequipTime = m_nSceneTime;
							m_bUnequipMode = true;
							mouseCancel();
							GlobalMembers.mgrSound.play((int)SoundConstant.SND_CANCEL, false);
							break;
						}
					}
				}

				if (!bAnyClicked)
				{
					m_nUnequipTime = 0;
				}
			}

			for (int i = 0; i < 3/*#*/; i++)
			{
				GuiItem pButton = m_pSlots[i].getItem(138493399);
				if (m_bUnequipMode && GlobalMembers.g_GameState.nBotEquip[i] != -1)
				{
					// Each unequip button fades in over 500 ms from the mode start; 250 ms in,
					// alpha is 0.5. Buttons for empty slots stay hidden.
					FCHelpers.setChildAlpha(pButton, null, MathHelpers.min(((m_nSceneTime - m_nUnequipTime) / 500.0f), 1.0f));
					pButton.setHidden(false);
				}
				else
				{
					pButton.setHidden(true);
				}
			}

			// Keeps the game scene behind this screen animating at reduced scroll speed while this
			// screen is shown.
			if (m_pGame.m_bActive)
			{
				m_pGame.updateScrolling(nDT, 0.2f);
				m_pGame.m_Particles.update(nDT);
				m_pGame.showBars(false, false);
				m_pGame.updateBars(nDT);
			}

			//Check hint timer
			m_nHintTime -= nDT;
			// Every 3000 ms the hint index alternates between 0 and 1, switching the label text in
			// renderCustomItem.
			if (m_nHintTime < 0)
			{
				m_nHintTime = 3000;/*ms*/
				m_nHintIndex = (m_nHintIndex + 1) % 2/*#*/;
			}

			//Bot is being updated, wait til the update is done until sliding off
			if (m_fBotFade >= 0.0f)
			{
				m_fBotFade -= (float)(nDT) / 1000.0f;
				if (m_fBotFade < 0.0f)
				{
					// When the countdown passes 0, the bots are finalised and the same slide-out
					// as the Play button begins.
					GlobalMembers.g_GameState.validateAllBots(true);
					m_fBotFade = -1.0f;
					//slide out
					m_pSlideFrameTop.setSpeed(2.0f);
					m_pSlideFrameTop.slideOut(m_Gui.getItem(17720624));
					m_pSlideFrameBtm.setSpeed(2.0f);
					m_pSlideFrameBtm.slideOut(null);
				}
			}
		}
		public override void render(bool bTop)
		{
			// Nothing is drawn while the bot selector is active.
			if (GlobalMembers.g_pEng.getScene("botSelect").m_bActive)
				return;

			helper.set2DViewport();

			float fScale = GlobalMembers.g_GameState.nSpriteScale;
			float fFadeProg = m_pFadeFrameTop.getProgress();
			float fSlideProg = m_pSlideFrameTop.getProgress();

			GuiItem pBar = m_Gui.getItem(48423066);
			PColour bCol = m_pGame.getEdgeColour();
			// The bar takes the game's edge colour moved 10% toward black, with alpha following
			// the top slide frame.
			bCol.interpPerc(new PColour(0, 0, 0, 255), 0.1f);
			bCol[3] = m_pSlideFrameTop.getProgress();

			pBar.setColour(new PColour(bCol.r, bCol.g, bCol.b, bCol.a));

			// These items stay invisible for the first half of the slide and then fade in; slide
			// progress 0.75 gives alpha 0.5.
			float fLabelBotAlpha = MathHelpers.max(0.0f, (m_pSlideFrameTop.getProgress() - 0.5f) * 2.0f);
			FCHelpers.setChildAlpha(m_Gui.getItem(17338644), null, fLabelBotAlpha);	//Showpiece
			FCHelpers.setChildAlpha(m_Gui.getItem(16271982), null, fLabelBotAlpha);	//Currencies

			GuiItem pBotButton = m_Gui.getItem(159878803);
			bCol = pBotButton.getColour();
			bCol[3] = m_pSlideFrameBtm.getProgress();
			pBotButton.setColour(new PColour(bCol.r, bCol.g, bCol.b, bCol.a));

			base.render(bTop);
		}
		public override void renderCustomItem(GuiItem pItem)
		{
			float fScale = GlobalMembers.g_GameState.nSpriteScale;
			float fFadeProg = m_pFadeFrameTop.getProgress();
			float fSlideProg = m_pSlideFrameTop.getProgress();
			int nIndex = m_Gui.getInstance(pItem);
			float nWobbleOffset = 0;
			if (m_bUnequipMode)
			{
				// In unequip mode slot items rock by up to 3 degrees with a 250 ms period, each
				// slot a quarter cycle apart; slot 1 at phase 0 gives 3 degrees.
				nWobbleOffset = (float)(3.0f * Math.Sin(nIndex * DefineConstants.PI * 0.5f + DefineConstants.PI * 2.0f * ((m_nSceneTime % 250) / 250.0f)));
			}
			if (pItem.getID() == 160310044)
			{
				float fOffset = 0;
				if (m_pSlideFrameTop.isAnimatingIn())
				{
					// When sliding in, each slot animates within its own window of slide progress
					// (0–0.6, 0.2–0.8, 0.4–1.0), so the slots rise one after another. The
					// piecewise curve then shapes the value, with 1.05 at 0.7.
					float[] fStart = {0.0f, 0.2f, 0.4f};
					float[] fEnd = {0.6f, 0.8f, 1.0f};
					float t1 = MathHelpers.lerp(0.0f, 1.0f, fStart[nIndex], fEnd[nIndex], fSlideProg, false);
					float[] piecewisef1 = {0.0f, 1.05f, 0.99f, 1.0f};
					float[] piecewisef2 = {0.0f, 0.7f, 0.9f, 1.0f};
					float t2 = FCHelpers.piecewiseLerp(t1, 4, piecewisef1, piecewisef2);
					fOffset = 1.0f - t2;
				}
				else
				{
					fOffset = 1.0f - fSlideProg;
				}

				//hack to compensate for bug in framework
				GuiBotSlot pSlot = (GuiBotSlot)(pItem);
				pSlot.updateHighlight();

				// The offset starts the slot just below the bottom of the GUI: the distance from
				// its top to the bottom edge, plus 20 scaled pixels.
				float fOffsetPixels = m_Gui.getSize()[1] - pItem.getScreenPos()[1] + (20 * fScale);

				WPGL.glPushMatrix();
				WPGL.glTranslatef(0, fOffset * fOffsetPixels, 0);
				pItem.render();
				WPGL.glPopMatrix();
				return;
			}
			else if (pItem.getID() == 58613884)
			{
				float fScaleFactor = 1.0f;
				
				if (!m_bUnequipMode)
				{
					// Outside unequip mode the item pulses each second: scale is 1 for the first
					// half. In the second half f = (x − 0.5) × 2, and scale is 1 + 0.2 × (1 −
					// |cos(πf)|); at x = 0.75 that is 1.2.
					fScaleFactor = (m_nSceneTime % 1000) / 1000.0f;
					if (fScaleFactor > 0.5f)
					{
						fScaleFactor = (fScaleFactor - 0.5f) * 2.0f;
						fScaleFactor = (float)(1.0f - Math.Abs(Math.Cos(Math.PI * fScaleFactor)));
						fScaleFactor = 1.0f + (0.2f * fScaleFactor);
					}
					else
					{
						fScaleFactor = 1.0f;
					}
				}

				Vec2D vCenter = (pItem.getScreenPos() + pItem.getSize() * 0.5f);
				WPGL.glPushMatrix();
				WPGL.glTranslatef(vCenter[0], vCenter[1], 0);
				WPGL.glRotatef(nWobbleOffset, 0, 0, 1);
				WPGL.glScalef(fScaleFactor, fScaleFactor, 1.0f);
				// Scaling and rotation are applied around the item centre by translating there and
				// back.
				WPGL.glTranslatef(-vCenter[0], -vCenter[1], 0);
				pItem.render();
				WPGL.glPopMatrix();
				return;
			}
			else if (pItem.getID() == 159137065)
			{
				float fVertOffset = 0.0f;
				
				if (!m_bUnequipMode)
				{
					float fFracOffset = (m_nSceneTime % 1500) / 1500.0f;
					// Bobs up and down by up to 2 scaled pixels every 1500 ms, with slots offset
					// by 0.4π in phase.
					fVertOffset = ((float)(Math.Cos(nIndex * DefineConstants.PI * 0.4f + DefineConstants.PI*2.0f*fFracOffset)) * 2.0f * fScale);
				}

				if (m_fBotFade >= 0.0f)
				{
					// During the bot fade, alpha goes from 1 at m_fBotFade 1.0 to 0 at 0.5; at
					// 0.75 it is 0.5.
					pItem.setColour(new PColour(1.0f, 1.0f, 1.0f, ((m_fBotFade - 0.5f) / 0.5f)));
				}

				Vec2D vCenter = pItem.getScreenPos() + pItem.getSize() * 0.5f;
				WPGL.glPushMatrix();
				WPGL.glTranslatef(vCenter[0], vCenter[1] + fVertOffset, 0);
				WPGL.glRotatef(nWobbleOffset, 0, 0, 1);
				WPGL.glTranslatef(-vCenter[0], -vCenter[1], 0);
				pItem.render();
				WPGL.glPopMatrix();
				return;
			}
			else if (pItem.getID() == 38476801)
			{
				//while unequipping, buff button is hidden by gui
				if (m_bUnequipMode)
					return;

				if (m_fBotFade >= 0.0f)
				{
					pItem.setColour(new PColour(1.0f, 1.0f, 1.0f, ((m_fBotFade - 0.5f) / 0.5f)));
				}

				float fFracOffset = (m_nSceneTime % 1500) / 1500.0f;
				// Uses the same 1500 ms bob at half the amplitude, shifted by an extra π/4.
				float fVertOffset = (float)(Math.Cos(nIndex * DefineConstants.PI * 0.4f + DefineConstants.PI * 2.0f * fFracOffset + DefineConstants.PI/4) * 1.0f * fScale);
				WPGL.glPushMatrix();
				WPGL.glTranslatef(0, fVertOffset, 0);
				pItem.render();
				WPGL.glPopMatrix();
				return;
			}
			else if (pItem.getID() == 118375455)
			{
				float fFracOffset = (m_nSceneTime % 1000) / 1000.0f;

				// Create a scale factor for the buff icon, based on the position of this slot
				Vec2D vCenter = pItem.getScreenPos() + pItem.getSize() * 0.5f;
				// Width and height swing between 0.9 and 1.0 of the item size, half a cycle apart,
				// every 1000 ms. The icon is drawn additively and centred.
				Vec2D vScale = pItem.getSize() * new Vec2D(( float)(0.95f + 0.05f * Math.Cos(nIndex * DefineConstants.PI * 0.3f + DefineConstants.PI * 2.0f * fFracOffset) ), ( float)(0.95f + 0.05f * Math.Cos(nIndex * DefineConstants.PI * 0.3f + DefineConstants.PI + DefineConstants.PI * 2.0f * fFracOffset) ) );
				FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_ADD, 1.0f, false);
				pItem.getColour().apply();
				GlobalMembers.mgrTexture.apply(pItem.getImage(), false);
				helper.fillRect(vCenter + vScale * -0.5f, vScale, 0);
				// Blending is set back to modulate after the additive draw, and renderKids draws
				// the children, since this item's own image was drawn by hand.
				FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE, 1.0f, false);

				pItem.renderKids();
				return;
			}
			else if (pItem.getID() == 236487047)
			{
				PColour colour = pItem.getColour();
				// Alpha follows the top fade frame. Sliding in, the item rises from 50 scaled
				// pixels within the 0.4–0.85 part of the slide; otherwise it moves linearly over
				// 200 scaled pixels.
				colour[3] = m_pFadeFrameTop.getProgress();
				pItem.setColour(new PColour(colour));

				WPGL.glPushMatrix();
				if (m_pSlideFrameTop.isAnimatingIn())
				{
					float t1 = MathHelpers.lerp(0.0f, 1.0f, 0.4f, 0.85f, fSlideProg, false);

					float[] piecewisef1 = {0.0f, 1.05f, 0.99f, 1.0f};
					float[] piecewisef2 = {0.0f, 0.7f, 0.9f, 1.0f};
					float t2 = FCHelpers.piecewiseLerp(t1, 4, piecewisef1, piecewisef2);
					WPGL.glTranslatef(0, (1.0f - t2) * 50 * fScale, 0);
				}
				else
				{
					WPGL.glTranslatef(0, (1.0f - fSlideProg) * 200 * fScale, 0);
				}
				pItem.render();
				WPGL.glPopMatrix();

				return;
			}
			else if (pItem.getID() == 159911437)
			{
				float fAlpha = 1.0f;
				float fScale2 = 1.0f;
				GuiLabel pLabel = (GuiLabel)pItem;
				
				if (m_pSlideFrameTop.isAnimatingIn())
				{
					fAlpha = MathHelpers.lerp(0.0f, 1.0f, 0.65f, 0.9f, fSlideProg, false);
				}

				// When validateAllBots(false) returns true, the label alternates texts 230 and 231
				// and flashes: it fades in over the first 10% of each 3000 ms hint cycle and fades
				// out over the last 10%.
				if (GlobalMembers.g_GameState.validateAllBots(false))
				{
					//Not all bots are powered up. Flash hint text.
					float[] fAnimAlpha = {0.0f, 1.0f, 1.0f, 0.0f};
					float[] times = {0.0f, 0.1f, 0.9f, 1.0f};
					fAlpha *= FCHelpers.piecewiseLerp(1.0f - (float)(m_nHintTime) / 3000.0f, 4, fAnimAlpha, times);

					pLabel.setText(m_nHintIndex == 0 ? 230/*empty because green*/ : 231/*filled because orange*/);
					pLabel.m_nFont = (int)FontTypeEnum.FONT_BOLD;
				}
				else
				{
					//Everything is powered up. Congratulations!
					float[] fAnimScale = {1.0f, 1.04f, 1.0f};
					float[] times = {0.0f, 0.3f, 1.0f};
					// Otherwise it shows text 229 with a 4% pulse over the first half of each
					// second, resting at normal scale for the second half.
					fScale2 = FCHelpers.piecewiseLerp(MathHelpers.min(1.0f, (float)(m_nSceneTime % 1000) / 500.0f), 3, fAnimScale, times);
					pLabel.setText(229);
					pLabel.m_nFont = (int)FontTypeEnum.FONT_TEXT_LARGE;
				}

				//Hack to force "congratulations" to stay centered as its size changes
				Vec2D vParentSize = pLabel.getParent().getSizeL();
				Vec2D vLabelSize = pLabel.getSizeL();
				Vec2D vLabelPos = pLabel.getPosL();
				// The label is re-centred horizontally in its parent each frame, because its width
				// changes with the text and font.
				vLabelPos[0] = (vParentSize[0] - vLabelSize[0]) * 0.5f;
				pLabel.setPosL(vLabelPos);

				PColour labelCol = pItem.getColour();
				labelCol[3] = fAlpha * m_pFadeFrameTop.getProgress();
				pItem.setColour(new PColour(labelCol));

				Vec2D vLocation = pItem.getScreenPos();
				// The scale pivot is the label's screen position moved right by its width plus
				// 0.5.
				vLocation[0] += pItem.getSize().x + 0.5f;

				WPGL.glPushMatrix();
				WPGL.glTranslatef(vLocation[0], vLocation[1], 0);
				WPGL.glScalef(fScale2, fScale2, 1);
				WPGL.glTranslatef(-vLocation[0], -vLocation[1], 0);
				pItem.render();
				WPGL.glPopMatrix();
				return;
			}
			else if (pItem.getID() == 138242470)
			{
				pItem.render();
				if (GlobalMembers.g_GameState.m_bPowerCrystal)
				{
					GuiItem pTapTxt = m_Gui.getItem(28025099);
					GuiItem pPopCrystal = m_Gui.getItem(pItem.getID());
					Vec2D vCrystalPos = pPopCrystal.getScreenPos() + pPopCrystal.getSize() * 0.5f;
					// The crystal effects follow the bottom slide frame: its vertical offset
					// fraction times its height is added to the crystal centre.
					vCrystalPos[1] += m_pSlideFrameBtm.getOffsets()[1] * m_pSlideFrameBtm.getSize()[1];
					Vec2D vSizeInfo = (vCrystalPos + new Vec2D(0, GlobalMembers.mgrTexture.getImgSize(m_nImgCrystalInfo, true)[1]));

					float fInfoOffset = 0;
					if (m_fCrystalAnimProgress < 0.999f)
					{
						if (GlobalMembers.g_pEng.getTopScene().m_sName != "botIntro")
						{
							pTapTxt.setHidden(false);
							// The tap prompt fades out over the first half of the activation
							// animation. It is left alone while the bot intro is on top.
							FCHelpers.setChildAlpha(pTapTxt, null, (1.0f - MathHelpers.min(m_fCrystalAnimProgress * 2.0f, 1.0f)));
						}
						//Crystal
						WPGL.glColor4f(1.0f, 1.0f, 1.0f, fFadeProg);
						float[] fScaleAnim = {1.0f, 1.50f, 1.0f};
						float[] times = {0.0f, 0.08f, 0.2f};
						// The crystal pops from scale 1 to 1.5 at progress 0.08 and settles back
						// to 1 by 0.2.
						FCHelpers.drawImageAligned(m_nImgCrystal, vCrystalPos, true, FCHelpers.piecewiseLerp(m_fCrystalAnimProgress, 3, fScaleAnim, times));

						//Orb
						helper.setBlend(helper.BlendMode.BLEND_ADD, false);
						float fRotAnim = FCHelpers.easeOut(m_fCrystalAnimProgress);
						float[] fAlphaAnim = { 1.0f, 0.0f };
						float[] alphas = { 0.8f, 1.0f };
						WPGL.glColor4f(1.0f, 1.0f, 1.0f, FCHelpers.piecewiseLerp(fRotAnim, 2, fAlphaAnim, alphas) * fFadeProg);
						// The orb is drawn additively, keeps full alpha until eased progress
						// reaches 0.8 and then fades to 0; fRotAnim × 2 is passed in the same
						// argument the crystal uses for its scale.
						FCHelpers.drawImageAligned(m_nImgCrystalOrb, vCrystalPos, true, fRotAnim * 2.0f);
						helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);

						//Info
						float[] fInfoAnim = {0.0f, 1.0f};
						float[] infoAnim = {0.5f, 1.0f};
						// The info bubble stays hidden until progress 0.5, then slides down 20
						// scaled pixels and fades in by progress 1.
						fInfoOffset = FCHelpers.piecewiseLerp(m_fCrystalAnimProgress, 2, fInfoAnim, infoAnim);
					}
					else
					{
						pTapTxt.setHidden(true);

						WPGL.glColor4f(1.0f, 1.0f, 1.0f, fFadeProg);
						FCHelpers.drawImageAligned(m_nImgCrystal, vCrystalPos, true, 1.0f);
						fInfoOffset = 1.0f;
					}
					WPGL.glPushMatrix();

					WPGL.glTranslatef(vSizeInfo[0], vSizeInfo[1] + (fInfoOffset * 20 * fScale), 0);
					string str = GlobalMembers.mgrStrings.getString(226);
					Vec2D vSizeStretch = GlobalMembers.mgrTexture.getImgSize(m_nImgCrystalInfo, true);
					(vSizeStretch.x) = (float)Math.Floor(GlobalMembers.mgrFont.getStrWidth((int)FontTypeEnum.FONT_TEXT_LARGE, str, 0.83f) + (20 * fScale));
					WPGL.glColor4f(1.0f, 1.0f, 1.0f, fInfoOffset * fFadeProg);
					helper.drawImageStretch(m_nImgCrystalInfo, FCHelpers.floorV(-vSizeStretch * 0.5f), vSizeStretch, 10 * fScale);
					GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TEXT_LARGE, str, 0, 5 * fScale, (int)TextAllignment.TEXT_CENTER, 0.83f);

					WPGL.glPopMatrix();
					return;
				}
				else
				{
					// With the crystal inactive, the tap item is shown at the fade frame's alpha,
					// except while the bot intro is on top.
					if (GlobalMembers.g_pEng.getTopScene().m_sName != "botIntro")
					{
						GuiItem pPopCrystal = m_Gui.getItem(28025099);
						pPopCrystal.setHidden(false);
						FCHelpers.setChildAlpha(pPopCrystal, null, fFadeProg);
						return;
					}
				}
			}
			else
			{
				pItem.render();
			}
		}

		public void updateGui(/*void*/)
		{
			// Refreshes the three slot widgets from the current equip and ownership state.
			for (int i = 0/*#*/; i < 3/*#*/; i++)
				m_pSlots[i].updateGui();
		}

		protected void setupFrames(/*void*/)
		{
			// Slide frames run at speed 1 and fade frames at speed 6, all with no ease-in. Both
			// fade frames are forced to the fully-in state.
			m_pSlideFrameTop.setSpeed(1.0f);
			m_pSlideFrameTop.setEaseIn(EaseType.EASE_NONE);
			m_pSlideFrameBtm.setSpeed(1.0f);
			m_pSlideFrameBtm.setEaseIn(EaseType.EASE_NONE);
			m_pFadeFrameTop.setSpeed(6.0f);
			m_pFadeFrameTop.setEaseIn(EaseType.EASE_NONE);
			m_pFadeFrameTop.setIn();
			m_pFadeFrameBtm.setSpeed(6.0f);
			m_pFadeFrameBtm.setEaseIn(EaseType.EASE_NONE);
			m_pFadeFrameBtm.setIn();
			m_fCrystalFade = -1.0f;
		}
	};
}
