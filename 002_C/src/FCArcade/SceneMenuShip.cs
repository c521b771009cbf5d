/*
 * Runs the mothership selection menu: ships sit in a horizontal snap-scroll, are unlocked by
 * landing planes or bought with coins, and one is picked to play. showScene reads up to 16 ship
 * definitions from a board file, marks ships whose plane threshold is met as owned, builds one
 * GuiMenuShipItem per ship and restores the selection saved for the current game mode. update
 * follows the scroll on every frame, saving the selection and laying out nearby ships. guiEvent
 * turns clicks and message-box answers into plays, purchases or scene changes once the frame fades
 * out. m_nPlayShip stays -1 until a ship is chosen, then blocks input.
 */
using System;

namespace FCArcade
{
	public class SceneMenuShip:Scene
	{
		public const int GUI_FRAME = 220186928;
		public const int GUI_MODE_SCROLL = 209109153;
		public const int GUI_BTN_BACK = 17205579;
		public const int GUI_WIDGET = 43072048;
		public const int GUI_CURRENCY = 16271982;
		public const int GUI_DOTS = 159774420;

		public SceneMenuShip(string sName) : base(sName)
		{
		}

		public virtual void Dispose()
		{
		}

		public override void showScene()
		{
			base.showScene();
			FCApp.unlockDefaults();
			regainFocus(null);
			// m_pGame must be set before loadShipInfo, which calls m_pGame.updateBrds; regainFocus
			// above has already set m_pBg for update.
			m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game", false);

			// find interesting items
			m_pFrame = (GuiFadeFrame)m_Gui.getItem(SceneMenuShip.GUI_FRAME, 0);
			m_pScroll = (GuiSnapScroll)m_Gui.getItem(SceneMenuShip.GUI_MODE_SCROLL, 0);

			// load info
			loadShipInfo("level/motherships.cfg.brd");

			// load the data from the profile
			string[] checkPlane = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
			int nTotalPlanes = GlobalMembers.g_pProfile.getVarI(checkPlane[0], checkPlane[1], 0);

			// configure scroll widget
			// check for unlocking of a new plane
			bool bAnyNew = false;

			for (int i = 0; i < m_nNumShips; i++)
			{
				// Ships with a plane threshold become owned once the landed total reaches it; e.g.
				// nPlanes 20 with 25 landed. The profile is saved once afterwards, and only if at
				// least one of them was not owned before.
				if (m_pShips[i].nPlanes > 0 && nTotalPlanes >= m_pShips[i].nPlanes)
				{
					string[] checkOwned = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, i);
					if (!GlobalMembers.g_pProfile.getVarB(checkOwned[0], checkOwned[1], false))
					{
						bAnyNew = true;
					}
					string[] checkOwned0 = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, i);
					GlobalMembers.g_pProfile.setVarB(checkOwned0[0], checkOwned0[1], true);
				}


				// Every ship gets an item in the frame, kept in its ShipInfo so clicks and layout
				// can find it.
				GuiMenuShipItem pItem = new GuiMenuShipItem(this, -1);
				m_pFrame.addChild(pItem, m_pScroll);
				m_pShips[i].pItem = pItem;
				pItem.setShip(m_pShips[i]);
			}

			if (bAnyNew)
			{
				GlobalMembers.g_pProfile.saveAll();
			}

			// The selection is stored per game mode; m_nLastShip -1 makes the first update treat
			// it as a change.
			string[] shipSelectVar = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_SEL, (int)GlobalMembers.g_GameState.nMode);
			m_nShip = GlobalMembers.g_pProfile.getVarI(shipSelectVar[0], shipSelectVar[1], 0);
			m_nLastShip = -1;
			m_nPlayShip = -1;

			// set up scrolling widget
			m_pScroll.setInterval(0.6f * m_Gui.getSize()[0]);
			m_pScroll.setMinimumVelocity(0.001f);
			m_pScroll.setMinimumDistance(16);
			// The range spans index 0 to the last ship, and the interval set above puts ships 0.6
			// of the GUI width apart.
			m_pScroll.setRange(0, m_nNumShips - 1);
			m_pScroll.setValue(m_nShip, true);
			m_pScroll.setOffset(m_nNumShips);
			m_pScroll.setGravity(0.4f);

			GuiDots pDots = (GuiDots)(object)m_Gui.getItem(SceneMenuShip.GUI_DOTS, 0);
			pDots.setCount(m_nNumShips);

			// force a selection update
			update(10);

			// set buttons to scene
			FCHelpers.setButtonSound(this, SceneMenuShip.GUI_BTN_BACK, 2);

			// no bot on this scene, don't display.
			m_Gui.getItem(SceneMenuShip.GUI_BTN_BACK, 0).setHidden(true);
		}

		public override void hideScene()
		{
			m_pBg.setVignette(-1, new PColour());
			base.hideScene();
		}

		public override void regainFocus(Scene pOldTop)
		{
			base.regainFocus(pOldTop);

			m_pBg = (SceneBackground)GlobalMembers.g_pEng.getScene("background", false);
			m_pBg.setSkyColour(GlobalMembers.g_skyColour, false);
			m_pBg.setOffset(0.5f, 5f);
		}

		/// <summary>
		/// Input is ignored while the frame fades in or out and once a ship is chosen; after base
		/// handling it also returns false if another scene is now on top.
		/// </summary>
		public override bool mouseEvent(PtEvent e)
		{
			if (m_pFrame.isAnimatingIn() || m_pFrame.isAnimatingOut())
			{
				return false;
			}
			if (m_nPlayShip >= 0)
			{
				return false;
			}

			bool bHandled = base.mouseEvent(e);

			if (GlobalMembers.g_pEng.getTopScene() != this)
			{
				return false;
			}


			// When e.val is 1 during a drag, gravity rises from the 0.4 set in showScene to 1.
			if (e.val == 1)
			{
				if (m_pScroll.isDragging())
				{
					m_pScroll.setGravity(1);
				}
			}

			return bHandled;
		}

		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{

			if (type == GuiEventType.GUI_BTN_CLICK)
			{
				switch (pItem.getID())
				{
					// Fading out with the clicked item makes the later GUI_FRAME_OUT carry that
					// item's ID, which picks the branch taken there.
					case SceneMenuShip.GUI_BTN_BACK:
						m_pFrame.fadeOut(pItem);
						return;
					case SceneMenuShip.GUI_WIDGET:
					{
						GuiFMWidget pWidget = (GuiFMWidget)(object)m_Gui.getItem(GUI_WIDGET, 0);

						pWidget.delayMenu();

						m_pFrame.fadeOut(pItem);
					}
						return;
					case SceneMenuShip.GUI_CURRENCY:
						//cheat
						if (GlobalMembers.ENABLE_CHEAT)
						{
							GlobalMembers.g_pProfile.gainCoins(1000, false);
						}
						return;
					default:
					{
					int i;
						for (i = 0; i < m_nNumShips; i++)
						{
							if (m_pShips[i].pItem == pItem)
							{
								// An unlocked ship is played: its index is saved as the selection
								// and the frame fades out, leading to the default GUI_FRAME_OUT
								// branch. A locked ship with nPlanes 0 can be bought; one with a
								// plane threshold can only be earned.
								if (!m_pShips[i].pItem.isShipLocked())
								{
									// the ship is available on the shipyard, play it!
									m_nPlayShip = i;
									string[] shipSelectVar = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_SEL, (int)GlobalMembers.g_GameState.nMode);
									GlobalMembers.g_pProfile.setVarI(shipSelectVar[0], shipSelectVar[1], m_nPlayShip);
									m_pScroll.setValue(m_nPlayShip, false);
									m_pFrame.fadeOut(null);
								}
								else if (m_pShips[i].nPlanes == 0)
								{ // see if we have enough coins first!!!
									// Without enough coins, and unless isInfinityCoin is set, a
									// plain OK box with ID 40 is shown. Otherwise a yes/no box
									// gets ID 50 + i, so the answer carries the ship index.
									if (GlobalMembers.g_pProfile.getCoins() < (ulong)m_pShips[i].nPrice && !GlobalMembers.isInfinityCoin)
									{
										SceneMsgBox pMsg = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
										pMsg.init(this, MsgType.MSGBOX_OK, 40, GlobalMembers.mgrStrings.getString(DefineConstants.TEXT_MOTHERSHIP_CANT_BUY));
									}
									else
									{
										// open message confirm box
										SceneMsgBox pMsg = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
										pMsg.init(this, MsgType.MSGBOX_YESNO, 50 + i, GlobalMembers.mgrStrings.formatString(DefineConstants.TEXT_MOTHERSHIP_CONFIRM_BUY, GlobalMembers.mgrStrings.getString(m_pShips[i].nName), GlobalMembers.g_tmpWide.formatNumber(m_pShips[i].nPrice, false).ToString(), null));
									}
								}
							}
						}
					}
						return;
				}
			}
			else if (type == GuiEventType.GUI_MESSAGEBOX_YES)
			{
				// ID 40 is the OK box and needs no action; IDs 50 to 50 + m_nNumShips - 1 decode
				// back to a ship index, e.g. 52 is ship 2.
				int nID = pItem.getID();
				if (nID == 40)
				{
					return;
				}

				if (nID >= 50 && nID < 50 + m_nNumShips)
				{
					int i = nID - 50;

					// subtract cash
					if (!GlobalMembers.isInfinityCoin)
					{
						// The balance was checked before the confirm box opened.
						GlobalMembers.g_pProfile.loseCoins(m_pShips[i].nPrice);
					}

					GlobalMembers.g_tmpStr = string.Format("ship{0:D}|purchased", i);

					GlobalMembers.g_tmpStr = string.Format("{0:D}", i);

					// set owned
					string[] shipOwnedVar = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, i);
					// Ownership is saved at once, and setShip refreshes the item so it reflects
					// the new ownership.
					GlobalMembers.g_pProfile.setVarB(shipOwnedVar[0], shipOwnedVar[1], true);
					GlobalMembers.g_pProfile.saveAll();
					m_pShips[i].pItem.setShip(m_pShips[i]);

				}
			}
			else if (type == GuiEventType.GUI_FRAME_OUT)
			{
				switch (pItem.getID())
				{
					case SceneMenuShip.GUI_BTN_BACK:
						GlobalMembers.g_pEng.setRootScene("background", null, false);
						GlobalMembers.g_pEng.pushScene("menuMode", null, false);
						return;
					case SceneMenuShip.GUI_WIDGET:
					{
						GuiFMWidget pWidget = (GuiFMWidget)(object)m_Gui.getItem(GUI_WIDGET, 0);
						pWidget.showMenu();
						m_pFrame.fadeIn(null);
					}
						return;
					default:
					{
						// Any other frame-out follows a chosen ship: its index goes into the game
						// state and its layout is loaded into the game scene. Then the buffs scene
						// opens if checkAvailable allows it; otherwise this scene is popped.
						GlobalMembers.g_GameState.nShip = m_nPlayShip;
						m_pGame.loadMothership(m_pShips[m_nPlayShip].sLayout);
						SceneBuffs pScene = (SceneBuffs)GlobalMembers.g_pEng.getScene("buffs", false);
						if (pScene.checkAvailable())
						{
							GlobalMembers.g_pEng.setScene("buffs", null, false);
						}
						else
						{
							GlobalMembers.g_pEng.popScene();
						}
					}
						break;
				}
			}
		}

		public override void update(int nDT)
		{
			// A pending back-button flag is consumed and replayed as a click on the back button.
			if (GlobalMembers.g_bHandleBackButton)
			{
				GlobalMembers.g_bHandleBackButton = false;
				guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_BACK, 0));
			}

			// Background, game bars, scrolling and particles update even while the scene is
			// inactive; the rest only runs when it is active.
			base.update(nDT);
			m_pBg.update(nDT);
			m_pGame.showBars(false, true);
			m_pGame.updateScrolling(nDT, 0.2f);
			m_pGame.m_Particles.update(nDT);

			if (!m_bActive)
			{
				return;
			}

			// loop music
			if (!GlobalMembers.mgrSound.isPlayingMp3())
			{
				GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
			}

			float fAlpha;

			// fade out the selected menu item as we launch
			if (m_nPlayShip >= 0)
			{
				// The chosen ship fades as the background progresses and is fully gone at progress
				// 0.5; e.g. progress 0.25 gives alpha 0.5.
				fAlpha = 1f - m_pBg.getProgress() / 0.5f;
				MathHelpers.clampVal(ref fAlpha, 0f, 1f);
				FCHelpers.setChildAlpha(m_pFrame, m_pShips[m_nPlayShip].pItem, fAlpha);
			}

			// configure
			m_nShip = m_pScroll.getValue();

			// on changed, scroll
			int i;

			// On a selection change the index is saved and shown on the dots, and the item is
			// removed and re-added so it draws above the other ships.
			if (m_nLastShip != m_nShip)
			{
				// switch to this item
				string[] shipSelectVar = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_SEL, (int)GlobalMembers.g_GameState.nMode);
				GlobalMembers.g_pProfile.setVarI(shipSelectVar[0], shipSelectVar[1], m_nShip);

				GuiDots pDots = (GuiDots)(object)m_Gui.getItem(GUI_DOTS, 0);
				pDots.setValue(m_nShip);

				GuiItem pItem = m_pShips[m_nShip].pItem;
				// raise to top.
				m_pFrame.remChild(pItem, false);
				m_pFrame.addChild(pItem, m_pScroll);
				m_nLastShip = m_nShip;
			}

			// update ship positions
			float fCenterX = (float)m_Gui.getSize()[0];
			float fHeight = (float)m_Gui.getSize()[1];
			for (i = 0; i < m_nNumShips; i++)
			{
				// Only ships within one slot of the scroll offset, widened to whole indices, are
				// shown; e.g. offset 1.5 shows indices 0 to 3.
				GuiMenuShipItem pItem = m_pShips[i].pItem;

				// check if visible
				if (i < System.Math.Floor((float)m_pScroll.getOffset() - 1.0f) || i > System.Math.Ceiling((float)((float)m_pScroll.getOffset() + 1.0f)))
				{
					pItem.setHidden(true);
				}
				else
				{
					// visible, update pos
					float fPos = i - m_pScroll.getOffset();
					// fPos is the signed distance in slots from the centre. As it grows, scale
					// falls from 1 to 0.7 and the vertical fraction from 0.5 to 0.43; e.g. fPos
					// 0.5 gives 0.85 and 0.465. fCenterX holds the full width and is halved when
					// placing the item.
					float fScale = MathHelpers.lerp(1f, 0.7f, System.Math.Abs(fPos), true);
					float fYPos = MathHelpers.lerp(0.5f, 0.43f, System.Math.Abs(fPos), true);
					Vec2D itemSize = pItem.getSize();

					pItem.setPos(new Vec2D(fCenterX * 0.5f + fPos * m_pScroll.getInterval(), fHeight * fYPos) - itemSize * 0.5f);
					pItem.setScale((float)fScale);
					pItem.setHidden(false);
				}
			}
		}

		public override void render(bool bTop)
		{
			// When not on top, it still draws under the buff shop or under a message box it owns,
			// so the ship list stays visible behind them.
			if (!bTop)
			{
				Scene pTop = GlobalMembers.g_pEng.getTopScene();
				if (pTop.m_sName != "buffshop" && (pTop.m_sName != "msgbox" || ((SceneMsgBox)pTop).getOwner() != this))
				{
					return;
				}
			}

			helper.set2DViewport();
			base.render(bTop);
		}

		/// <summary>
		/// m_pGame must already be set. The ship count is reset first, so a missing file or root
		/// chunk returns false with no ships.
		/// </summary>
		public bool loadShipInfo(string sFile)
		{
			m_pGame.updateBrds(sFile);

			m_nNumShips = 0;

			// grab info from the brd level
			BrdReader pBrdReader = new BrdReader();
			if (!pBrdReader.loadFile(sFile))
			{
				return false;
			}

			// root
			BrdChunk rootChunk = pBrdReader.getFirstNamedChild(pBrdReader.getRootChunk(), "root");
			if (!pBrdReader.isChunkValid(rootChunk))
			{
				return false;
			}


			// mother ships
			BrdChunk chunk = pBrdReader.getFirstNamedChild(rootChunk, "mothership");
			while (pBrdReader.isChunkValid(chunk))
			{
				// Stops at 16 ships, the size of m_pShips.
				if (m_nNumShips >= 16)
				{
					break;
				}

				ShipInfo pInfo = new ShipInfo();

				pInfo.nIndex = m_nNumShips;
				// Missing cost or planes keys leave a price of 999999 and no plane threshold.
				pInfo.nPrice = 999999;
				pInfo.nPlanes = 0;

				// flags
				pBrdReader.getInt(chunk, "cost", ref pInfo.nPrice, 999999);
				pBrdReader.getInt(chunk, "planes", ref pInfo.nPlanes, 0);

				// names
				pBrdReader.getStr(chunk, "layout", ref GlobalMembers.g_tmpStr, 256);
				pInfo.sLayout = GlobalMembers.g_tmpStr;
				pBrdReader.getStr(chunk, "thumbnail", ref GlobalMembers.g_tmpStr, 256);
				pInfo.sThumbnail = GlobalMembers.g_tmpStr;
				pBrdReader.getStr(chunk, "name", ref GlobalMembers.g_tmpStr, 256);
				pInfo.nName = GlobalMembers.getStrID(GlobalMembers.g_tmpStr);

				// save
				m_pShips[m_nNumShips++] = pInfo;

				// get next
				chunk = pBrdReader.getNextNamedChunk(chunk, "mothership");
			}
			return true;
		}

		protected GuiFadeFrame m_pFrame;
		protected GuiSnapScroll m_pScroll;
		protected SceneBackground m_pBg;
		protected SceneGame m_pGame;

		/// <summary>
		/// m_nShip is the scroll's current index, m_nLastShip the one last handled in update, and
		/// m_nPlayShip the ship chosen to play, or -1.
		/// </summary>
		protected int m_nShip;
		protected int m_nLastShip;
		protected int m_nPlayShip;

		/// <summary>
		/// m_nNumShips counts the filled entries of the 16-slot m_pShips.
		/// </summary>
		public int m_nNumShips;
		public ShipInfo[] m_pShips = new ShipInfo[16];
	}
}
