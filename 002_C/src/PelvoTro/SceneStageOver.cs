/*
 * Runs the end-of-stage results screen that sits over the paused game scene. showScene resets all
 * state, builds the accolade list and tints the planet image; after that, update drives a fixed
 * sequence each frame: the score digits roll in one at a time while confetti spawns, then the
 * score bar settles, then any unlock or bot-level scenes are pushed, then a profile score call is
 * made, and finally the accolades scroll up. When the scroll ends, the share, exit and description
 * frames appear. mouseEvent can skip the digit roll, drag or auto-scroll the accolades, and cycle
 * the leaderboard text. renderCustomItem draws the glow, accolade stack and score bar from that
 * shared state.
 */
using System;
using System.Text;

namespace PelvoTro
{
	public class SceneStageOver : Scene
	{
		/// <summary>
		/// Scene fields are set up in showScene, not here, so the scene can be shown again with the
		/// same instance.
		/// </summary>
		public SceneStageOver(string sName) : base(sName)
		{
		}
		public virtual void Dispose()
		{
		}

		public override void showScene()
		{
			base.showScene();
			m_bContinue = false;
			m_bExiting = false;
			m_isExitSlideIn = false;
			// Pixel offsets below are multiplied by this scale so layout holds across screen
			// sizes.
			float fSpriteScale = GlobalMembers.g_GameState.nSpriteScale;
			// The game scene stays underneath; this screen keeps updating it and reads its colours
			// and background.
			m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game", false);
			m_pGame.m_fRaysOffset = -1000;
			m_pGame.m_fRaysAlpha = 1;
			m_pFrameTop = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME_TOP, 0);
			m_pFrameTop.slideIn(null);
			m_pFrameShare = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME_SHARE, 0);
			m_pFrameShare.setOut();
			m_pFrameExit = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME_EXIT, 0);
			m_pFrameExit.setOut();
			m_pFrameDescription = (GuiFadeFrame)m_Gui.getItem(GUI_FRAME_DESCRIPTION, 0);
			m_pFrameDescription.setOut();
			// Builds a two-digit, zero-padded path, e.g. mode 3 gives "ui/mode/mode_03_title.png".
			GlobalMembers.g_tmpStr = string.Format("ui/mode/mode_{0:D2}_title.png", (int)GlobalMembers.g_GameState.nMode);
			m_nImgMode = GlobalMembers.mgrTexture.load(GlobalMembers.g_tmpStr, PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
			m_Gui.getItem(GUI_BTN_EXIT, 0).setHidden(true);
			m_pImgBar = m_Gui.getItem(GUI_IMG_BAR, 0);
			// Both widths start at the bar image's own width; m_fMaxBarWidth only grows later as
			// the score text widens, and m_fBarWidth eases toward it.
			m_fMaxBarWidth = m_fBarWidth = GlobalMembers.mgrTexture.getImgSize(m_pImgBar.getImage(), true)[0];
			FCHelpers.resizeItemFromCenter(m_pImgBar, new Vec2D(m_fMaxBarWidth, m_pImgBar.getSize()[1]));

			int i;
			// 20 matches the size of m_pScoreDigits and m_pScoreSparkles; every slot is reset, not
			// just the ones used last time.
			for (i = 0; i < 20; i++)
			{
				m_pScoreDigits[i].bConfetti = false;
				m_pScoreDigits[i].bVisible = false;
				m_pScoreDigits[i].pChar = null;
				m_pScoreDigits[i].nOffset = 0;
				m_pScoreDigits[i].bDone = false;
				m_pScoreSparkles[i] = null;
			}
			m_pScoreBuffer.Append('0', 20);
			m_pScoreText = m_pScoreBuffer.ToString();
			// Zero digits means the roll has not begun, which update and mouseEvent treat as
			// "still rolling".
			m_nDigits = 0;
			m_nFlipTime = 0;
			// A negative end time marks that the last digit has not finished yet; update stores
			// the scene time here once it does.
			m_nFlipEndTime = -1;
			m_bForceDigitsUpdate = false;

			m_confetti.load();

			m_pFramePlanet = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME_PLANET, 0);
			m_pFramePlanet.setOut();
			GuiItem pImg = m_Gui.getItem(GUI_IMG_PLANET, 0);
			pImg.setColour(m_pGame.getStagePlanetColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage));
			// Replaces the planet's texture with a tinted copy; the original index is kept in
			// m_oldPlanetImg so hideScene can restore it.
			createPrerenderAddictiveTexture(pImg as GuiUberImage, ref m_oldPlanetImg, ref m_newPlanetImg);

			Vec2D vPos = m_pImgBar.getPos();
			// The bar starts at y 0 inside the top frame; update later eases it down to 30 *
			// scale, unless init moved it first.
			vPos[1] = 0;
			m_pImgBar.setPos(vPos);

			// Must run before the height sum below, since the scroll range depends on the queued
			// accolades.
			checkAccolades();
			float fTotalH = 0;
			for (i = 0; i < m_vAccolades.Count; i++)
			{
				fTotalH += m_vAccolades[i].getHeight();
			}
			// The scroll runs from slightly above zero up to the planet height plus the whole
			// accolade stack, so at the end the last accolade and the planet are fully on screen.
			m_fAccoladeStart = -20 * fSpriteScale;
			m_fAccoladeEnd = pImg.getSize()[1] + fTotalH;
			m_fAccoladeOffset = m_fAccoladeStart;
			m_fAccoladeFade = 1;
			m_bDragging = false;
			m_nDragTime = -1000;
			m_bScrollDone = false;
			m_bAutoScroll = false;
			m_bScrollStarted = false;
			// These flags are static, so they are shared by every instance and must be reset on
			// each show.
			s_bSyncStarted = false;
			s_bSyncDone = false;
			s_bSyncValid = false;
			m_nLeaderboardSwitchTimer = 0;
			m_nLeaderboardCurrentStringIndex = 0;
			m_nLeaderboardPressed = false;
			m_pLabelLeaderboardString = (GuiLabel)m_Gui.getItem(GUI_LBL_SCORE_DESCRIPTION, 0);
			m_pLabelLeaderboardString.setText("");
			m_pLabelLeaderboardString.setColour(GlobalMembers.g_cScoreTextDark);
			m_pLabelLeaderboardString.m_altColour = GlobalMembers.g_cScoreTextLight;


			m_bBotsLeveled = false;
			m_bFacebookShown = false;
			m_bTwitterShown = false;
		}

		public override void hideScene()
		{
			// -1 means no prerendered copy was made, so there is nothing to swap back or unload.
			if (m_oldPlanetImg != -1)
			{
				GuiItem pImg = m_Gui.getItem(GUI_IMG_PLANET, 0);
				pImg.setImage(m_oldPlanetImg);
				m_oldPlanetImg = -1;
				GlobalMembers.mgrTexture.unload(ref m_newPlanetImg);
			}

			GlobalMembers.mgrSound.stop(27);
			base.hideScene();
			clearAccolades();
			GlobalMembers.mgrTexture.unload(ref m_nImgMode);
			m_confetti.unload();
		}

		public override void regainFocus(Scene pOldTop)
		{
		}

		public override bool mouseEvent(PtEvent e)
		{
			MrOgle pMrOgle = (MrOgle)m_Gui.getItem(GUI_MR_OGLE, 0);
			pMrOgle.globalMouseEvent(ref e);
			// While any digit is still rolling, a press snaps every digit to done with offset 10
			// and forces one more digit update so the final score shows at once.
			if (m_nDigits == 0 || !m_pScoreDigits[m_nDigits - 1].bDone)
			{
				if (e.type == PTEventType.PTE_MOUSE_DOWN)
				{
					int i;
					for (i = 0; i < 20; i++)
					{
						m_pScoreDigits[i].nOffset = 10;
						m_pScoreDigits[i].bDone = true;
						m_bForceDigitsUpdate = true;
					}
				}
			}

			// After the accolade scroll ends, only the leaderboard description reacts here; other
			// input goes to the base scene's GUI.
			if (m_bScrollDone)
			{
				if (m_pFrameDescription != null)
				{
					if (e.type == PTEventType.PTE_MOUSE_DOWN)
					{
						if (m_pFrameDescription.pointOver(new Vec2D(e.nx, e.ny)))
						{
							m_nLeaderboardPressed = true;
							m_nLeaderboardSwitchTimer = 0;
							// While pressed, both label colours are moved 30 percent toward white
							// as press feedback; release restores them.
							PColour tmpColour = GlobalMembers.g_cScoreTextDark;
							tmpColour.interpPerc(new PColour(255, 255, 255, 255), 0.3f);
							m_pLabelLeaderboardString.setColour(tmpColour);
							tmpColour = GlobalMembers.g_cScoreTextLight;
							tmpColour.interpPerc(new PColour(255, 255, 255, 255), 0.3f);
							m_pLabelLeaderboardString.m_altColour = tmpColour;
						}
					}
					else if (e.type == PTEventType.PTE_MOUSE_UP)
					{
						if (m_nLeaderboardPressed)
						{
							// The string only advances when the release is still over the frame,
							// so sliding off cancels the press.
							if (m_pFrameDescription.pointOver(new Vec2D(e.nx, e.ny)))
							{
								GlobalMembers.mgrSound.play(26, false);
								m_nLeaderboardSwitchTimer = 0;
								if (m_pLabelLeaderboardString != null)
								{
									GlobalMembers.g_tmpWide.strcpy("");
									int pTryCount = 0;
									// Tries successive indices until one yields a string, giving
									// up after eight failed calls; the index is then advanced once
									// more so the next request starts after the string shown.
									while (!GlobalMembers.g_pLeaderboard.getLeaderboardString((int)GlobalMembers.g_GameState.nMode, ref m_nLeaderboardCurrentStringIndex, ref GlobalMembers.g_tmpWide))
									{
										m_nLeaderboardCurrentStringIndex++;
										pTryCount++;
										if (pTryCount > 7)
										{
											break;
										}
									}
									m_nLeaderboardCurrentStringIndex++;
									m_pLabelLeaderboardString.setText(GlobalMembers.g_tmpWide.ToString());
								}
							}
							m_pLabelLeaderboardString.setColour(GlobalMembers.g_cScoreTextDark);
							m_pLabelLeaderboardString.m_altColour = GlobalMembers.g_cScoreTextLight;
							m_nLeaderboardPressed = false;
						}
					}
				}
				return base.mouseEvent(e);
			}

			// Drag input is ignored until update starts the scroll, and only events with val 1 are
			// handled.
			if (!m_bScrollStarted)
			{
				return false;
			}
			if (e.val != 1)
			{
				return false;
			}

			if (e.type == PTEventType.PTE_MOUSE_DOWN)
			{
				// During auto-scroll a new press does not start a drag, so the auto-scroll keeps
				// running.
				if (!m_bAutoScroll)
				{
					m_bDragging = true;
					m_nDragTime = m_nSceneTime;
					m_vDragDist.set(0, 0);
				}
			}
			else if (e.type == PTEventType.PTE_MOUSE_MOVE)
			{
				if (m_bDragging)
				{
					// Absolute deltas are summed, so back-and-forth movement still counts as
					// distance for the tap test below.
					m_vDragDist += new Vec2D(Math.Abs(e.dx), Math.Abs(e.dy));
					m_fAccoladeOffset += e.dy;
				}
			}
			else if (e.type == PTEventType.PTE_MOUSE_UP)
			{
				if (m_bDragging)
				{
					m_bDragging = false;
					// A release within 500 ms after moving less than 16 pixels in total (compared
					// squared, against SQR(16)) counts as a tap and starts auto-scroll to the end.
					if (m_nSceneTime - m_nDragTime < 500 && m_vDragDist.magSqr() < DefineConstants.SQR(16) && !m_bScrollDone)
					{
						m_bAutoScroll = true;
					}
				}
			}

			return false;
		}

		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			if (type == GuiEventType.GUI_MESSAGEBOX_YES)
			{
				// Confirming the back-button message box is handled like the exit button's
				// frame-out, which returns to the menu.
				guiEvent(GuiEventType.GUI_FRAME_OUT, m_Gui.getItem(GUI_BTN_EXIT, 0));
			}

			int nID = (pItem != null) ? pItem.getID() : -1;
			// Every button click except one ID slides the frames out and marks the scene as
			// exiting; the frame-out branch below then acts on the same button IDs.
			if (type == GuiEventType.GUI_BTN_CLICK && nID != GUI_BTN_TWITTER)
			{
				goOut(pItem);
				m_bExiting = true;
			}
			else if (type == GuiEventType.GUI_FRAME_OUT)
			{
				if (nID == GUI_BTN_FACEBOOK)
				{
				}
				else if (nID == GUI_BTN_TWITTER)
				{
				}
				else if (nID == GUI_BTN_STATS)
				{
					// Slides the frames back in first, so they are showing again once the stats
					// scene is popped.
					goIn(true);
					SceneStats pStats = (SceneStats)GlobalMembers.g_pEng.pushScene("stats", (byte[])null, false);
					pStats.showPage((int)GlobalMembers.g_GameState.nMode, true);
				}
				else if (nID == GUI_BTN_EXIT)
				{
					GlobalMembers.mgrSound.stopMp3(true);
					GlobalMembers.g_pEng.saveLoadingImg();
					// Swaps the scene stack for the background and menu scenes and restarts the
					// music track, after saving a loading image.
					GlobalMembers.g_pEng.setRootScene("background", (byte[])null, true);
					GlobalMembers.g_pEng.pushScene("menu", (byte[])null, true);
					GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
				}
				else if (nID == GUI_BTN_CONTINUE)
				{
					// With a next stage pending, popping this scene resumes the game; otherwise
					// the game is restarted.
					if (m_bContinue)
					{
						GlobalMembers.g_pEng.popScene();
					}
					else
					{
						m_pGame.restartGame();
					}
				}
			}
			else if (type == GuiEventType.GUI_MESSAGEBOX_YES)
			{
			}
			else if (type == GuiEventType.GUI_FRAME_IN)
			{
				if (pItem.getID() == GUI_FRAME_EXIT)
				{
					m_isExitSlideIn = true;
				}
			}
		}

		public override void update(int nDT)
		{
			// The back button is used once per press: the flag is cleared and a yes/no message box
			// opens, whose yes leads to the exit path in guiEvent.
			if (GlobalMembers.g_bHandleBackButton)
			{
				GlobalMembers.g_bHandleBackButton = false;
				SceneMsgBox pBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", (byte[])null, false);
				pBox.init(this, MsgType.MSGBOX_YESNO, 0, 678, -1, -1, false);
			}
			base.update(nDT);
			if (!m_bActive)
			{
				return;
			}
			float fSpriteScale = GlobalMembers.g_GameState.nSpriteScale;
			// Unless continuing to another stage, the game's main part keeps animating out behind
			// the results.
			if (!m_bContinue)
			{
				m_pGame.m_pMainPart.animateOut(1, false);
			}
			m_pGame.m_nTargetScrollSpeed = 0.1f;
			m_pGame.update(nDT);
			// The digit roll runs while the last digit is not done, or for one extra pass after
			// mouseEvent forces completion.
			if (m_nDigits == 0 || !m_pScoreDigits[m_nDigits - 1].bDone || m_bForceDigitsUpdate)
			{
				GlobalMembers.mgrSound.playOnce(27, true);
				m_nFlipTime -= nDT;
				// Digits advance every 50 ms, not every frame.
				if (m_nFlipTime < 0 || m_bForceDigitsUpdate)
				{
					m_nFlipTime = 50;
					GlobalMembers.g_tmpWide.formatNumber(GlobalMembers.g_GameState.nScoreL, false);
					m_pScoreBuffer.Length = 0;
					m_pScoreBuffer.Append(GlobalMembers.g_tmpWide.ToString());
					m_pScoreText = this.m_pScoreBuffer.ToString();
					int nLen = m_pScoreText.Length;
					m_nDigits = 0;
					int i;
					// Walks the formatted score from the right, skipping the thousands separator,
					// so digit 0 is the rightmost digit and each pChar is the text from that digit
					// to the end.
					for (i = nLen - 1; i >= 0; i--)
					{
						if (m_pScoreBuffer[i] != GlobalMembers.mgrStrings.m_cThousands)
						{
							m_pScoreDigits[m_nDigits].pChar = m_pScoreBuffer.ToString().Substring(i);
							m_nDigits++;
						}
					}
					// Only the first unfinished digit, counted from the right, moves one step per
					// tick, so digits settle right to left, each after ten ticks (about 500 ms).
					for (i = 0; i < m_nDigits; i++)
					{
						m_pScoreDigits[i].bVisible = true;
						m_pScoreText = m_pScoreDigits[i].pChar;
						// A digit is done once its offset reaches a multiple of ten that is at
						// least 10, so its rolled value equals its real digit again.
						if (m_pScoreDigits[i].nOffset >= 10 && m_pScoreDigits[i].nOffset % 10 == 0)
						{
							m_pScoreDigits[i].bDone = true;
						}
						else
						{
							m_pScoreDigits[i].nOffset++;
							break;
						}
					}

					float fWidthZero = GlobalMembers.mgrFont.getStrWidth(6, "0", 1);
					Vec2D vBarSize = GlobalMembers.mgrTexture.getImgSize(m_pImgBar.getImage(), true);
					float fBarWidth = vBarSize[0];
					m_fTextWidth = GlobalMembers.mgrFont.getStrWidth(6, m_pScoreText, 1);
					// The bar needs its image width plus the text width beyond a single "0"; it
					// only ever grows, with a sound each time it does.
					float fWantedWidth = fBarWidth + (m_fTextWidth - fWidthZero);
					if (fWantedWidth > m_fMaxBarWidth)
					{
						m_fMaxBarWidth = fWantedWidth;
						GlobalMembers.mgrSound.playOnce(28, false);
					}

					for (i = 0; i < m_nDigits; i++)
					{
						if (m_pScoreDigits[i].bVisible && !m_pScoreDigits[i].bDone)
						{
							char c = m_pScoreDigits[i].pChar[0];
							// The rolled value is (digit + offset) mod 10, then ten code points
							// are added, e.g. digit '3' with offset 4 gives '7' plus ten; the real
							// digit is left alone once done.
							c = (char)('0' + (c - '0' + m_pScoreDigits[i].nOffset) % 10);
							c += (char)10;
							m_pScoreDigits[i].pChar = StringFunctions.ChangeCharacter(m_pScoreDigits[i].pChar, 0, c);
							m_pScoreText = m_pScoreDigits[i].pChar;
						}
						if (m_pScoreDigits[i].bVisible)
						{
							// Each digit's x is found from the width of the text to its right, so
							// digits line up under the centred score string.
							float fWidthZero2 = GlobalMembers.mgrFont.getStrWidth(6, m_pScoreDigits[i].pChar.Substring(1), 1);
							Vec2D vPos = m_pImgBar.getSize() * 0.5f;
							vPos[0] += (m_fTextWidth * 0.5f - fWidthZero2);
							vPos[0] -= 8 * fSpriteScale;
							vPos[1] -= 33 * fSpriteScale;
							m_pScoreDigits[i].vPos = vPos;
						}
						if (m_pScoreDigits[i].bDone)
						{
							// A digit's sparkle is made the first time it is done and stays as a
							// hidden child of the bar; its position is offset from a per-digit
							// table, indexed by the digit clamped to 0-9.
							if (m_pScoreSparkles[i] == null)
							{
								m_pScoreSparkles[i] = new GuiSparkle(this, -1, new Vec2D(1, 1), new Vec2D(15 * fSpriteScale), GuiItemAlign.GUI_ALIGN_BL);
								m_pScoreSparkles[i].setCodeState(CodeStateEnum.CODE_ITEM);
								m_pScoreSparkles[i].setHidden(true);
								m_pImgBar.addChild(m_pScoreSparkles[i], null);
							}
							int nVal = m_pScoreDigits[i].pChar[0] - '0';
							MathHelpers.clampVal(ref nVal, 0, 9);
							Vec2D vPos = m_pScoreDigits[i].vPos;
							vPos[0] -= ((GlobalMembers.g_pDigitSparklePos[nVal][0]) * fSpriteScale);
							vPos[1] += ((GlobalMembers.g_pDigitSparklePos[nVal][1]) * fSpriteScale);
							m_pScoreSparkles[i].setPos(vPos);
						}
					}
				}
			}
			else
			{
				GlobalMembers.mgrSound.stop(27);
			}
			m_bForceDigitsUpdate = false;

			// Eases the drawn bar width toward the target at 0.3 pixels per ms, resizing about the
			// centre; the 0.01 margin stops resizing once it is close enough.
			if (m_fBarWidth < m_fMaxBarWidth - 0.01f)
			{
				MathHelpers.match(ref m_fBarWidth, m_fMaxBarWidth, nDT * 0.3f);
				Vec2D vSize = m_pImgBar.getSize();
				FCHelpers.resizeItemFromCenter(m_pImgBar, new Vec2D(m_fBarWidth, vSize[1]));
			}

			// Confetti spawns only while digits are rolling and stops once the last one is done;
			// update runs either way so falling pieces keep moving.
			if (m_nDigits == 0 || !m_pScoreDigits[m_nDigits - 1].bDone)
			{
				if (!m_confetti.isSpawning())
				{
					m_confetti.beginSpawn();
				}
			}
			else
			{
				m_confetti.endSpawn();
			}
			m_confetti.update(nDT);

			if (m_nDigits == 0 || !m_pScoreDigits[m_nDigits - 1].bDone)
			{
				return;
			}

			// The first frame after the roll ends only records the end time and plays a sound; the
			// bar waits 600 ms, the same time the score pop in renderCustomItem takes.
			if (m_nFlipEndTime < 0)
			{
				m_nFlipEndTime = m_nSceneTime;
				GlobalMembers.mgrSound.playOnce(29, false);
				return;
			}
			else
			{
				int nAnimationTime = m_nSceneTime - m_nFlipEndTime;
				const int LAST_DIGIT_SCORE_ANIMATE_TIME = 600;
				if (nAnimationTime >= LAST_DIGIT_SCORE_ANIMATE_TIME)
				{
					Vec2D pPos = m_pImgBar.getPos();
					// The step is 0.5 percent of the remaining distance per ms, at least 0.01 per
					// ms, so the bar slows as it nears 30 * scale.
					float fDesiredChange = (30 * fSpriteScale - pPos[1]) * 0.005f;
					float fCurrentPos = (float)(pPos[1]);
					MathHelpers.match(ref fCurrentPos, 30 * fSpriteScale, Math.Max(0.01f, fDesiredChange) * nDT);
					pPos[1] = fCurrentPos;
					m_pImgBar.setPos(pPos);

					if (pPos[1] >= 29.5f * fSpriteScale)
					{

						// Each unlock below pushes its scene and returns; with the profile flag
						// now set, a later frame checks again and finds the next unlock, so one is
						// shown at a time.
						if (!m_bBotsLeveled && GlobalMembers.g_GameState.nScoreL > 0 && !GlobalMembers.USE_TRIAL_VERSION)
						{
							string[] sLanded = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
							int nLanded = GlobalMembers.g_pProfile.getVarI(sLanded[0], sLanded[1], 0);
							int i;
							// Four modes are checked, each unlocking once its required
							// landed-plane count is reached and its saved flag is still false.
							for (i = 0; i < 4; i++)
							{
								if (nLanded >= GlobalMembers.g_pGameModes[i].nPlanesToUnlock)
								{

									string[] unlockSV = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, i);
									bool bUnlocked = GlobalMembers.g_pProfile.getVarB(unlockSV[0], unlockSV[1], false);
									if (!bUnlocked)
									{

										GlobalMembers.g_pProfile.setVarB(unlockSV[0], unlockSV[1], true);

										SceneUnlock pUnlock = (SceneUnlock)GlobalMembers.g_pEng.pushScene("unlock", (byte[])null, false);
										pUnlock.init(UnlockType.UNLOCK_MODE, GlobalMembers.mgrStrings.getString(GlobalMembers.g_pGameModes[i].nTitle));
										return;
									}
								}
							}
							const int MOTHERSHIP_REQUIRED = 250;
							// Landing 250 planes grants ship 1 and 5000 grants ship 5, each only
							// once per profile.
							if (nLanded >= MOTHERSHIP_REQUIRED)
							{

								string[] owned1SV = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, 1);
								bool bOwned = GlobalMembers.g_pProfile.getVarB(owned1SV[0], owned1SV[1], false);
								if (!bOwned)
								{

									GlobalMembers.g_pProfile.setVarB(owned1SV[0], owned1SV[1], true);

									SceneUnlock pUnlock = (SceneUnlock)GlobalMembers.g_pEng.pushScene("unlock", (byte[])null, false);
									pUnlock.init(UnlockType.UNLOCK_MOTHERSHIP, GlobalMembers.mgrStrings.getString(516));
									return;
								}
							}
							const int FINAL_MOTHERSHIP_REQUIRED = 5000;
							if (nLanded >= FINAL_MOTHERSHIP_REQUIRED)
							{

								string[] owned5SV = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, 5);
								bool bOwned = GlobalMembers.g_pProfile.getVarB(owned5SV[0], owned5SV[1], false);
								if (!bOwned)
								{

									GlobalMembers.g_pProfile.setVarB(owned5SV[0], owned5SV[1], true);

									SceneUnlock pUnlock = (SceneUnlock)GlobalMembers.g_pEng.pushScene("unlock", (byte[])null, false);
									pUnlock.init(UnlockType.UNLOCK_MOTHERSHIP, GlobalMembers.mgrStrings.getString(538));
									return;
								}

							}

							// Set only after every unlock check passed without pushing a scene, so
							// this whole block runs once per show.
							m_bBotsLeveled = true;

							// Opens the bot level scene if any of the three equipped slots holds a
							// bot below level 10; -1 marks an empty slot.
							for (i = 0; i < 3; i++)
							{
								if (GlobalMembers.g_GameState.nBotEquip[i] != -1)
								{
									if (GlobalMembers.g_pBots[GlobalMembers.g_GameState.nBotEquip[i]].getLevel() != 10)
									{

										GlobalMembers.mgrSound.stop(27);
										GlobalMembers.g_pEng.pushScene("botLevel", (byte[])null, false);
										return;
									}
								}
							}
							// Returns even when no scene was pushed, so the sync and scroll start
							// on the next frame.
							return;
						}

						// The profile score call is made once, on its own frame, before the scroll
						// starts on the next one.
						if (!s_bSyncStarted)
						{
							GlobalMembers.g_pProfile.scoreLevel();
							s_bSyncStarted = true;
						}
						else
						{
							m_bScrollStarted = true;
							if (!m_bDragging)
							{
								if (m_bAutoScroll)
								{
									// Auto-scroll moves 0.5 percent of the remaining distance per
									// ms, at least 0.1 per frame; without it the stack drifts up
									// at 0.03 * scale per ms.
									float fChange = Math.Abs(m_fAccoladeEnd - m_fAccoladeOffset) * nDT * 0.005f;
									MathHelpers.match(ref m_fAccoladeOffset, m_fAccoladeEnd, Math.Max(fChange, 0.1f));
								}
								else
								{
									m_fAccoladeOffset += nDT * 0.03f * fSpriteScale;
								}
							}

							// Clamped after both the drag and the scroll, so dragging past either
							// end is held at the limit.
							MathHelpers.clampVal(ref m_fAccoladeOffset, m_fAccoladeStart, m_fAccoladeEnd);
							if (m_fAccoladeOffset >= m_fAccoladeEnd)
							{
								m_bScrollDone = true;
								m_bAutoScroll = false;
							}

							if (!m_bScrollDone)
							{
								float fTotalH = 0;
								for (int i = 0; i < m_vAccolades.Count; i++)
								{
									fTotalH += m_vAccolades[i].getHeight();
								}
								Vec2D vPos = m_pFramePlanet.getPos();
								// Keeps the planet frame just above the top accolade; the stack is
								// drawn upward from the offset.
								vPos[1] = m_fAccoladeOffset - fTotalH - m_Gui.getItem(GUI_IMG_PLANET, 0).getSize()[1];
								m_pFramePlanet.setPos(vPos);
								m_pFramePlanet.setIn();
							}

							if (m_bScrollDone)
							{
								// When the scroll ends the planet frame snaps back to the origin
								// and the remaining frames appear.
								m_pFramePlanet.setPos(Vec2D.vZERO);

								if (!m_bExiting && !m_pFrameShare.isShowing())
								{
									m_pFrameShare.slideIn(null);
								}
								if (!m_bExiting && !m_pFrameExit.isShowing())
								{
									m_pFrameExit.slideIn(null);
								}
								// When the description frame is not showing, the next leaderboard
								// string is loaded and faded in; after 4000 ms without a press it
								// fades out, so the text cycles once the frame reports it is no
								// longer showing.
								if (!m_pFrameDescription.isShowing())
								{
									m_nLeaderboardSwitchTimer = 0;
									if (m_pLabelLeaderboardString != null)
									{
										GlobalMembers.g_tmpWide.strcpy("");
										int pTryCount = 0;
										while (!GlobalMembers.g_pLeaderboard.getLeaderboardString((int)GlobalMembers.g_GameState.nMode, ref m_nLeaderboardCurrentStringIndex, ref GlobalMembers.g_tmpWide))
										{
											m_nLeaderboardCurrentStringIndex++;
											pTryCount++;
											if (pTryCount > 7)
											{
												break;
											}
										}
										m_nLeaderboardCurrentStringIndex++;
										m_pLabelLeaderboardString.setText(GlobalMembers.g_tmpWide.ToString());
									}
									m_pFrameDescription.fadeIn(null);
								}
								else if (!m_nLeaderboardPressed)
								{
									m_nLeaderboardSwitchTimer += nDT;
									if (m_nLeaderboardSwitchTimer > 4000)
									{
										m_pFrameDescription.fadeOut(null);
									}
								}

								// Accolades then fade with the planet frame's progress, so they
								// leave along with it when goOut slides it away.
								m_fAccoladeFade = m_pFramePlanet.getProgress();




							}
							// In auto-play mode scenes are popped until the game scene is no
							// longer active.
							if (GlobalMembers.g_pVal.bAutoPlay)
							{
								while (m_pGame.m_bActive)
								{
									GlobalMembers.g_pEng.popScene();
								}
							}
						}
					}
				}
			}
		}

		public override void render(bool bTop)
		{

			 helper.set2DViewport();
			// Below the top of the stack this scene still draws under the bot level, unlock and
			// message box scenes; under any other scene it draws nothing.
			if (!bTop && 
			    GlobalMembers.g_pEng.getTopScene().m_sName != "botLevel" && 
			    GlobalMembers.g_pEng.getTopScene().m_sName != "unlock" && 
			    GlobalMembers.g_pEng.getTopScene().m_sName != "msgbox")
			{
				return;
			}
			GlobalMembers.mgrTexture.remove();
			// Dims the game with its background colour at up to 50 percent alpha, following the
			// top frame's slide.
			m_pGame.getBgColour().apply(0.5f * m_pFrameTop.getProgress());
			helper.fillRect(0, 0, GlobalMembers.g_pEng.getScreenWidth(false), GlobalMembers.g_pEng.getScreenHeight(false), 0f);
			// Confetti is drawn in two passes, one below the GUI and one above it.
			m_confetti.render(false);
			base.render(bTop);
			m_confetti.render(true);
		}

		public override void renderCustomItem(GuiItem pItem)
		{
			float fSpriteScale = GlobalMembers.g_GameState.nSpriteScale;
			if (pItem.getID() == GUI_IMG_GLOW)
			{

				Vec2D vPos = pItem.getScreenPos();
				Vec2D vSize = pItem.getSize();

				// Within 100 * scale of the scroll end the glow starts to rise: at fPer 1 its top
				// moves to y 0 and its height grows by the same amount, at 0 it stays put.
				float fPer = (m_fAccoladeEnd - m_fAccoladeOffset) / (100 * fSpriteScale);
				MathHelpers.clampVal(ref fPer, 0f, 1f);
				float fModY = vPos[1] * fPer;
				vPos[1] -= fModY;
				vSize[1] += fModY;
				if (m_bScrollDone)
				{
					// Once scrolled, the glow follows the planet frame, moving up by the part of
					// its height not yet slid in.
					vPos[1] -= (1 - m_pFramePlanet.getProgress()) * m_pFramePlanet.getSize()[1];
				}

				pItem.getColour().apply(m_pFrameTop.getProgress());
				helper.setBlend(pItem.getBlendMode());
				GlobalMembers.mgrTexture.apply(pItem.getImage(), false);
				helper.fillRect(vPos, vSize, 0f);
				pItem.renderKids();



			}

			else if (pItem.getID() == GUI_ACCOLADES)
			{
				helper.setBlend(helper.BlendMode.BLEND_NORMAL);
				WPGL.glPushMatrix();
				Vec2D g_GuiSize = m_Gui.getSize();
				// The stack's origin is the GUI's horizontal centre at the scroll offset; each
				// accolade is drawn and then the origin moves up by its height.
				WPGL.glTranslatef(g_GuiSize[0] * 0.5f, m_fAccoladeOffset, 0);

				float fCurrYPos = m_fAccoladeOffset;
				int i;
				for (i = 0; i < m_vAccolades.Count; i++)
				{
					// Accolades that start in the lower 40 percent of the GUI height are skipped
					// but still take up their space.
					if (fCurrYPos < m_Gui.getSize()[1] * 0.6f)
					{
						m_vAccolades[i].render(m_fAccoladeFade);
					}
					WPGL.glTranslatef(0, -m_vAccolades[i].getHeight(), 0);
					fCurrYPos -= m_vAccolades[i].getHeight();
				}
				WPGL.glPopMatrix();
				pItem.renderKids();


			}

			else if (pItem.getID() == GUI_IMG_BAR)
			{
				pItem.render();
				float fOffset = 1;
				if (m_nFlipEndTime >= 0)
				{
					int nAnimationTime = m_nSceneTime - m_nFlipEndTime;
					const int LAST_DIGIT_SCORE_ANIMATE_TIME = 600;
					if (nAnimationTime < LAST_DIGIT_SCORE_ANIMATE_TIME)
					{
						// Scales the score text for 600 ms after the roll ends: it stays at 1
						// until 100 ms, grows to 1.8 by 200 ms, and shrinks back to 1 by 600 ms;
						// e.g. at 400 ms, 0.6 becomes 0.5 and the scale is 1.4.
						fOffset = (nAnimationTime - 100) / ((float)LAST_DIGIT_SCORE_ANIMATE_TIME - 100);
						MathHelpers.clampVal(ref fOffset, 0f, 1f);
						if (fOffset < 0.2f)
						{
							fOffset /= 0.2f;
						}
						else
						{
							fOffset = 1 - ((fOffset - 0.2f) / 0.8f);
						}
						fOffset = 1 + 0.8f * fOffset;
					}
				}
				Vec2D vPos = m_pImgBar.getScreenPos() + m_pImgBar.getSize() * 0.5f;
				WPGL.glPushMatrix();
				WPGL.glColor4f(1f, 1f, 1f, 1f);
				// The x shift by half the text width scales with fOffset, so the text grows about
				// a fixed point.
				WPGL.glTranslatef(((int)vPos[0]) + ((int)(m_fTextWidth * 0.5f)) * fOffset, vPos[1] + (3 * fSpriteScale), 0f);
				GlobalMembers.mgrFont.renderStr(6, m_pScoreText, 0f, 0f, (int)TextAllignment.TEXT_CENTER, fOffset);
				WPGL.glPopMatrix();
				// Sparkles show only after the score pop has finished.
				if (m_nFlipEndTime >= 0 && (m_nSceneTime - m_nFlipEndTime >= 600))
				{
					for (int i = 0; i < m_nDigits; i++)
					{
						if (m_pScoreSparkles[i] != null)
						{
							m_pScoreSparkles[i].render();
						}
					}
				}
			}
			else
			{
				pItem.render();
			}
		}

		public void updateConfetti(int nDT)
		{
			m_confetti.update(nDT);
		}

		/// <summary>
		/// Title and description are only set when given, so null leaves the AccoladeInfo defaults
		/// in place.
		/// </summary>
		public void queueAccolade(AccoladeType eType, int nValue1 = 0, ulong nValue2 = 0, string sTitle = null, string sDesc = null)
		{
			AccoladeInfo pInfo = new AccoladeInfo();
			pInfo.eType = eType;
			pInfo.nValue1 = nValue1;
			pInfo.nValue2 = nValue2;
			if (sTitle != null)
			{
				pInfo.sTitle = sTitle;
			}
			if (sDesc != null)
			{
				pInfo.sDesc = sDesc;
			}
			m_vAccolades.Add(pInfo);
		}

		public void clearAccolades()
		{
			m_vAccolades.Clear();
		}

		/// <summary>
		/// Three number entries are queued for landed, crashed and coins earned, so the result is
		/// true once this runs.
		/// </summary>
		public bool checkAccolades()
		{
			GlobalMembers.g_GameState.bPositiveAction = true;
			queueAccolade(AccoladeType.ACCOLADE_TEXT_NUMBER, 668, (ulong)GlobalMembers.g_GameState.nLanded);
			queueAccolade(AccoladeType.ACCOLADE_TEXT_NUMBER, 667, (ulong)GlobalMembers.g_GameState.nCrashed);
			queueAccolade(AccoladeType.ACCOLADE_TEXT_NUMBER, 658, GlobalMembers.g_GameState.nCoinsEarnt);
			if (GlobalMembers.g_GameState.nScoreL > 0)
			{
				// Beyond these three, a new best score wins over a best-in tier, and best-in picks
				// the highest threshold exceeded; e.g. a best-in value of 30 gives the 20 tier.
				if (GlobalMembers.g_GameState.bBestScore && GlobalMembers.g_GameState.nPrevBestScore > 0)
				{
					queueAccolade(AccoladeType.ACCOLADE_TEXT_NUMBER, 5, GlobalMembers.g_GameState.nScoreL);
					GlobalMembers.g_GameState.bPositiveAction = true;
				}
				else if (GlobalMembers.g_GameState.nBestIn > 45)
				{
					queueAccolade(AccoladeType.ACCOLADE_BEST_IN, 45, GlobalMembers.g_GameState.nScoreL);
					GlobalMembers.g_GameState.bPositiveAction = true;
				}
				else if (GlobalMembers.g_GameState.nBestIn > 20)
				{
					queueAccolade(AccoladeType.ACCOLADE_BEST_IN, 20, GlobalMembers.g_GameState.nScoreL);
					GlobalMembers.g_GameState.bPositiveAction = true;
				}
				else if (GlobalMembers.g_GameState.nBestIn > 10)
				{
					queueAccolade(AccoladeType.ACCOLADE_BEST_IN, 10, GlobalMembers.g_GameState.nScoreL);
					GlobalMembers.g_GameState.bPositiveAction = true;
				}
				else if (GlobalMembers.g_GameState.nBestIn > 5)
				{
					queueAccolade(AccoladeType.ACCOLADE_BEST_IN, 5, GlobalMembers.g_GameState.nScoreL);
					GlobalMembers.g_GameState.bPositiveAction = true;
				}
				// Beating a positive average adds its own entry, separate from the best-score or
				// best-in entry above.
				if (GlobalMembers.g_GameState.nScoreL > GlobalMembers.g_GameState.nAvgScoreL && GlobalMembers.g_GameState.nAvgScoreL > 0)
				{
					queueAccolade(AccoladeType.ACCOLADE_TEXT_NUMBER, 1, GlobalMembers.g_GameState.nAvgScoreL);
					GlobalMembers.g_GameState.bPositiveAction = true;
				}
			}
			if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_BLITZ && GlobalMembers.g_GameState.bLongestTime && GlobalMembers.g_GameState.nPrevLongestTime > 0)
			{
				// The time is turned into whole seconds, e.g. 93500 becomes 93; blitz mode never
				// gets this entry.
				queueAccolade(AccoladeType.ACCOLADE_TEXT_TIME, 3, (ulong)(long)GlobalMembers.g_GameState.nTime / 1000);
				GlobalMembers.g_GameState.bPositiveAction = true;
			}
			System.Collections.Generic.List<AchievementInfo> pAchievements = GlobalMembers.mgrAchievements.getList();
			// Each earned achievement is matched by name against the manager's list, and its index
			// there is queued; the first match wins.
			for (int j = 0; j < GlobalMembers.g_GameState.vAchievements.Count; j++)
			{
				for (int i = 0; i < pAchievements.Count; i++)
				{
					if (pAchievements[i].pNameW == GlobalMembers.g_GameState.vAchievements[j])
					{
						queueAccolade(AccoladeType.ACCOLADE_ACHIEVEMENT, i);
						GlobalMembers.g_GameState.bPositiveAction = true;
						break;
					}
				}
			}
			return m_vAccolades.Count > 0;
		}

		public void init(bool bContinue, float fBarY = -1)
		{
			m_bContinue = bContinue;
			m_bExiting = false;
			m_isExitSlideIn = false;
			// A non-negative fBarY is a screen y; it is turned into a y inside the top frame,
			// which is set in place first so its screen position is final.
			if (fBarY >= 0)
			{
				m_pFrameTop.setIn();
				Vec2D vPos = m_pImgBar.getPos();
				vPos[1] = fBarY - m_pFrameTop.getScreenPos()[1];
				m_pImgBar.setPos(vPos);
			}
			GuiLabel pLabelContinue = (GuiLabel)m_Gui.getItem(GUI_LBL_PLAY_NEXT, 0);
			if (m_bContinue)
			{
				
				// Shows the stage after the current one; e.g. nCurStage 0 shows 2, so the stage
				// index appears to start at zero.
				GlobalMembers.g_tmpWide.printf("{0:d}", GlobalMembers.g_GameState.nCurStage + 2);
				pLabelContinue.setText(GlobalMembers.mgrStrings.formatString(479, GlobalMembers.g_tmpWide.ToString()));
			}
			else
			{
				pLabelContinue.setText(303);
			}
		}
		/// <summary>
		/// The planet frame alone gets the clicked item; the other frames slide out with none.
		/// </summary>
		protected void goOut(GuiItem pItem)
		{
			m_pFrameShare.slideOut(null);
			m_pFrameExit.slideOut(null);
			m_pFrameTop.slideOut(null);
			m_pFramePlanet.slideOut(pItem);
		}

		/// <summary>
		/// bPlanet picks whether the planet frame slides back in too; guiEvent passes true before
		/// opening stats.
		/// </summary>
		protected void goIn(bool bPlanet)
		{
			m_bExiting = false;
			m_pFrameTop.slideIn(null);
			m_pFrameShare.slideIn(null);
			m_pFrameExit.slideIn(null);
			m_pFrameDescription.fadeIn(null);
			if (bPlanet)
			{
				m_pFramePlanet.slideIn(null);
			}
		}

		protected static void syncCallback(CC_BinaryBlob_Class b, IntPtr pPointer)
		{
		}

		/// <summary>
		/// Makes a same-sized render target holding the texture with the item's tint added in, then
		/// draws the item in white with non-premultiplied blending, so the tint is baked into its
		/// pixels.
		/// </summary>
		private void createPrerenderAddictiveTexture(GuiUberImage uberImage, ref int oldImg, ref int newImg)
		{
			if (uberImage != null)
			{
				PColour oldColour = uberImage.getColour();
				Microsoft.Xna.Framework.Color alpha = new Microsoft.Xna.Framework.Color(oldColour.r, oldColour.g, oldColour.b, 0.0f);
				// The current texture index goes to oldImg for hideScene to restore; newImg is set
				// only when the copy is made.
				oldImg = uberImage.getImage();
				Microsoft.Xna.Framework.Graphics.Texture2D tex = GlobalMembers.mgrTexture.getTexture(oldImg);
				if (tex != null)
				{
					Microsoft.Xna.Framework.Graphics.RenderTarget2D prerender = new Microsoft.Xna.Framework.Graphics.RenderTarget2D(GlobalMembers.g_GraphicsDevice, tex.Width, tex.Height);
					int idx = GlobalMembers.mgrTexture.create(prerender);
					if (idx != -1)
					{
						uberImage.setImage(idx);
						newImg = idx;
						Microsoft.Xna.Framework.Graphics.Texture2D white = new Microsoft.Xna.Framework.Graphics.Texture2D(GlobalMembers.g_GraphicsDevice, 1, 1);
						white.SetData<uint>(new uint[1] { 0xFFFFFFFF });
						GlobalMembers.g_GraphicsDevice.SetRenderTarget(prerender);
						GlobalMembers.g_GraphicsDevice.Clear(Microsoft.Xna.Framework.Graphics.ClearOptions.Target, new Microsoft.Xna.Framework.Color(0.0f, 0.0f, 0.0f, 0.0f), 1, 0);
						Microsoft.Xna.Framework.Graphics.SpriteBatch drawBatch = new Microsoft.Xna.Framework.Graphics.SpriteBatch(GlobalMembers.g_GraphicsDevice);
						// One plus One, for both colour and alpha, adds the two draws together:
						// the texture first, then a white quad tinted by the item colour with
						// alpha 0, which adds the tint to the colour while leaving alpha as it
						// was.
						Microsoft.Xna.Framework.Graphics.BlendState wipeBlend = new Microsoft.Xna.Framework.Graphics.BlendState();
						wipeBlend.AlphaBlendFunction = Microsoft.Xna.Framework.Graphics.BlendFunction.Add;
						wipeBlend.AlphaSourceBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
						wipeBlend.AlphaDestinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
						wipeBlend.ColorBlendFunction = Microsoft.Xna.Framework.Graphics.BlendFunction.Add;
						wipeBlend.ColorSourceBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
						wipeBlend.ColorDestinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One;
						Microsoft.Xna.Framework.Rectangle wipeRec = new Microsoft.Xna.Framework.Rectangle(0, 0, prerender.Width, prerender.Height);
						drawBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, wipeBlend, Microsoft.Xna.Framework.Graphics.SamplerState.LinearClamp, Microsoft.Xna.Framework.Graphics.DepthStencilState.None, Microsoft.Xna.Framework.Graphics.RasterizerState.CullNone);
						drawBatch.Draw(tex, wipeRec, Microsoft.Xna.Framework.Color.White);
						drawBatch.Draw(white, wipeRec, alpha);
						drawBatch.End();
						// Drawing returns to the back buffer before the item's colour and blend
						// are swapped.
						GlobalMembers.g_GraphicsDevice.SetRenderTarget(null);
						uberImage.setColour(new PColour(1.0f, 1.0f, 1.0f, 1.0f));
						uberImage.setBlendAdd(helper.BlendMode.BLEND_NON_PREALPHA);
					}
				}
			}
		}

		protected bool m_bContinue;
		protected bool m_bExiting;

		/// <summary>
		/// Confetti spawns while digits roll and is drawn in two passes around the GUI.
		/// </summary>
		protected Confetti m_confetti = new Confetti();
		protected int m_newPlanetImg = -1;
		protected int m_oldPlanetImg = -1;

		protected SceneGame m_pGame;

		protected GuiSlideFrame m_pFrameTop;
		protected GuiSlideFrame m_pFramePlanet;
		protected GuiSlideFrame m_pFrameShare;
		protected GuiSlideFrame m_pFrameExit;
		protected GuiFadeFrame m_pFrameDescription;

		/// <summary>
		/// IDs used with m_Gui.getItem and in the guiEvent and renderCustomItem switches.
		/// </summary>
		public const int GUI_IMG_GLOW = 167047960;

		public const int GUI_ACCOLADES = 217140141;

		public const int GUI_FRAME_TOP = 147004003;
		public const int GUI_IMG_BAR = 195838900;
		public const int GUI_FRAME_PLANET = 247157608;
		public const int GUI_IMG_PLANET = 202807950;
		public const int GUI_GIRL = 159875624;
		public const int GUI_BTN_STATS = 35858302;
		public const int GUI_BTN_CONTINUE = 246676258;
		public const int GUI_LBL_PLAY_NEXT = 201293197;

		public const int GUI_FRAME_DESCRIPTION = 241805207;
		public const int GUI_LBL_SCORE_DESCRIPTION = 209452064;

		public const int GUI_FRAME_EXIT = 162208731;
		public const int GUI_BTN_EXIT = 17338644;

		public const int GUI_FRAME_SHARE = 245568012;
		public const int GUI_BTN_FACEBOOK = 269510636;
		public const int GUI_BTN_TWITTER = 133673314;

		public const int GUI_MR_OGLE = 187895188;

		/// <summary>
		/// Accolade scroll state: the offset moves from m_fAccoladeStart up to m_fAccoladeEnd, and
		/// m_fAccoladeFade scales accolade alpha.
		/// </summary>
		protected float m_fAccoladeFade;
		protected float m_fAccoladeOffset;
		protected float m_fAccoladeStart;
		protected float m_fAccoladeEnd;
		protected bool m_bScrollDone;
		protected bool m_bAutoScroll;
		protected bool m_bScrollStarted;
		protected bool m_bDragging;
		/// <summary>
		/// Scene time at the last drag start; with m_vDragDist it tells a tap from a drag.
		/// </summary>
		protected int m_nDragTime;
		protected Vec2D m_vDragDist = new Vec2D();
		protected int m_nImgMode;

		protected GuiItem m_pImgBar;
		/// <summary>
		/// Target and drawn bar widths; the target only grows and the drawn width eases up to it.
		/// </summary>
		protected float m_fMaxBarWidth;
		protected float m_fBarWidth;
		protected float m_fTextWidth;

		protected GuiItem[] m_pScoreSparkles = new GuiItem[20];

		/// <summary>
		/// One rolling score digit: pChar is the score text from this digit to the end, with its
		/// first char changed while rolling, and nOffset counts roll steps.
		/// </summary>
		protected class Digit
		{
			public bool bConfetti;

			public bool bVisible;
			public string pChar;
			public int nOffset;
			public bool bDone;
			public Vec2D vPos = new Vec2D();

			public Digit()
			{
				bVisible = false;
				pChar = null;
				nOffset = 0;
				bDone = false;
			}
		}

		/// <summary>
		/// Sized 20 like the sparkles and the reset loops in showScene and mouseEvent.
		/// </summary>
		protected Digit[] m_pScoreDigits = helper.generateArray<Digit>(20);
		protected string m_pScoreText;
		protected int m_nDigits;
		protected int m_nFlipTime;
		/// <summary>
		/// Scene time when the last digit finished, or -1 while rolling; it drives the bar move and
		/// the score pop.
		/// </summary>
		protected int m_nFlipEndTime;
		protected bool m_bForceDigitsUpdate;
		protected StringBuilder m_pScoreBuffer = new StringBuilder(20);
		/// <summary>
		/// Static and so shared by every instance of this scene; showScene resets all three.
		/// </summary>
		protected static bool s_bSyncStarted;
		protected static bool s_bSyncDone;
		protected static bool s_bSyncValid;
		protected GuiLabel m_pLabelLeaderboardString;
		protected int m_nLeaderboardSwitchTimer;
		protected int m_nLeaderboardCurrentStringIndex;
		/// <summary>
		/// Despite its prefix this is a flag: true between a press on the description frame and its
		/// release.
		/// </summary>
		protected bool m_nLeaderboardPressed;
		protected System.Collections.Generic.List<AccoladeInfo> m_vAccolades = new System.Collections.Generic.List<AccoladeInfo>();
		protected bool m_isExitSlideIn;

		/// <summary>
		/// Set once the unlock and bot-level checks have run for this show, so they are not
		/// repeated.
		/// </summary>
		protected bool m_bBotsLeveled;

		protected bool m_bFacebookShown;
		protected bool m_bTwitterShown;
	}
}
