/*
 * Runs the game-mode menu, with four mode billboards in a horizontal snap scroll and a
 * stage-number strip that rises from the bottom for modes that have several stages. showScene
 * reads the saved mode and stage, unlocks modes that have enough landed planes, and builds the
 * billboards. It then calls update once to lay them out. update follows the scrolls each frame,
 * saves any new selection to the profile, and positions and scales the billboards around the
 * scroll offset. Clicking an unlocked billboard sets m_nPlayMode. This blocks input and starts a
 * background transition, and the game starts once the background and scroll stop moving. In the
 * trial version, a yes/no promotion box appears before the transition.
 */
using System;
using System.Linq;

namespace FCArcade
{
	public class SceneMenuMode : Scene
	{
		public const int GUI_FRAME =					220186928;
		public const int GUI_MODE_SCROLL =				209109153;
		public const int GUI_BTN_BACK =					17205579;
		public const int GUI_WIDGET =					43072048;
		public const int GUI_STAGE_SCROLL =					36082486;
		public const int GUI_STAGE_BAR =				263992383;
		public const int GUI_LBL_STAGE_SELECT =				169635206;
		public const int GUI_STAGE_SCROLL_CLIP =				180780265;
		public const int GUI_DOTS =				159774420;
		public const int GUI_LBL_SUBTITLES =				133721301;
		public const float BILLBOARD_GAP =			0.6f;

		public const int STAGE_SCROLL_FONT =			2;
		public const int GUI_PLAY_INFO =				151124045;

		/// <summary>
		/// Message box ID used to tell the promotion dialog's answers apart in guiEvent.
		/// </summary>
		protected enum MsgBoxID {
			BuyPromotionID,
		};
		
		protected bool					m_bShouldShowBuyPopup;
		
		// static/persistant members:
		protected GuiFadeFrame			m_pFrame;
		protected GuiSnapScroll			m_pScroll;
		protected GuiSnapScroll			m_pStageScroll;
		protected SceneBackground		m_pBg;
		protected SceneGame				m_pGame;

		// persistant members:
		protected GuiBillboard[]		m_pBillboards = new GuiBillboard[4];
		protected int					m_nMode;			// mode on the main menu
		protected int					m_nStage;			// stage on the main menu
		
		/// <summary>
		/// Set to -1 so that the first update sees a change and runs the per-mode setup.
		/// </summary>
		protected int					m_nLastMode;
		protected int					m_nLastStage;
		
		/// <summary>
		/// Stays -1 until an unlocked billboard is clicked; from then on mouseEvent ignores input
		/// and update runs the start transition.
		/// </summary>
		protected int					m_nPlayMode;		// mode being played
		protected int					m_nPlayStage;
		
		protected bool					m_bStageScrollShown;
		/// <summary>
		/// Runs from 0, with the stage strip hidden below its parent, to 1, with the strip fully
		/// raised.
		/// </summary>
		protected float					m_fStageScrollOffset;
		
		public SceneMenuMode (string sName) : base(sName)
		{
		}

		public override void showScene ()
		{
			base.showScene();
			
			FCApp.unlockDefaults();
			
			// load static data:
			m_pGame			= (SceneGame)(GlobalMembers.g_pEng.getScene("game", false));
			
			// set persistant data:
			regainFocus(null);
			
			// set dots:
			GuiDots pDots = (GuiDots)m_Gui.getItem(GUI_DOTS, 0);
			pDots.setCount(4);

			GuiLabel labelSubtitles = (GuiLabel)m_Gui.getItem(GUI_LBL_SUBTITLES, 0);
			labelSubtitles.setHidden(true);

			String[] buffer = null;
			buffer = GlobalMembers.VAR(SaveVars.SV_MODE_SELECTED);
			m_nMode				= GlobalMembers.g_pProfile.getVarI(buffer[0], buffer[1], 0);
			
			buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_SEL, m_nMode);
			m_nStage			= GlobalMembers.g_pProfile.getVarI(buffer[0], buffer[1], 0);

			m_nLastMode			= -1;
			m_nLastStage		= -1;
			m_nPlayMode			= -1;
			
			m_pScroll		= (GuiSnapScroll)m_Gui.getItem(GUI_MODE_SCROLL, 0);
			// One billboard step is 0.6 of the GUI width, so the neighbouring billboards show at
			// the sides.
			m_pScroll.setInterval(BILLBOARD_GAP * m_Gui.getSize()[0]);
			m_pScroll.setRange(0, 3);
			m_pScroll.setValue(m_nMode, true);
			m_pScroll.setMinimumVelocity(0.001f);
			m_pScroll.setMinimumDistance(16);
			
			m_pStageScroll	= (GuiSnapScroll)m_Gui.getItem(GUI_STAGE_SCROLL, 0);
			m_pStageScroll.setInterval(GlobalMembers.mgrFont.getFontLineHeight(STAGE_SCROLL_FONT) * 1.1f);
			buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_MAX, m_nMode);
			// Range runs from 0 to the highest saved stage for the mode, so only reached stages
			// can be chosen.
			m_pStageScroll.setRange(0,GlobalMembers.g_pProfile.getVarI(buffer[0], buffer[1], 0));
			m_pStageScroll.setValue(m_nStage, true);
			
			m_bStageScrollShown = false;
			m_fStageScrollOffset = 0;
			
			m_pFrame			= (GuiFadeFrame)m_Gui.getItem(GUI_FRAME, 0);
			
			// autosize progress bars:
			GuiItem pStageBar			= m_Gui.getItem(GUI_STAGE_BAR, 0);
			GuiLabel pLabelStageSelect	= (GuiLabel)m_Gui.getItem(GUI_LBL_STAGE_SELECT, 0);
			
			Vec2D size = pStageBar.getSize();
			// keep is the width needed for the label text, a fixed margin scaled by sprite scale,
			// and the space to the right of the label.
			float keep = 22 * GlobalMembers.g_GameState.nSpriteScale + pLabelStageSelect.getTextWidth() + (size[0] - (pLabelStageSelect.getPos()[0] + pLabelStageSelect.getSize()[0]));
			float wide = Math.Max(keep, GlobalMembers.mgrTexture.getImgSize(pStageBar.getImage(), true)[0]);
			
			// The label keeps its text width plus the extra width the bar gains over keep; the bar
			// then takes wide and is centred in its parent.
			FCHelpers.resizeItemFromTopRight(pLabelStageSelect, new Vec2D(pLabelStageSelect.getTextWidth() + wide - keep, pLabelStageSelect.getSize()[1]));
			size[0] = wide;
			FCHelpers.resizeItemFromTopRight(pStageBar, size);
			pStageBar.setPos(new Vec2D(pStageBar.getParent().getSize()[0] * 0.5f - size[0] * 0.5f, pStageBar.getPos()[1]));
			
			buffer = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
			int landed = GlobalMembers.g_pProfile.getVarI(buffer[0], buffer[1], 0);
			bool bAnyUnlocked = false;
			int i;
			for (i = 0; i < 4; i++)
			{
				// A mode unlocks once the landed-plane count reaches its threshold; bAnyUnlocked
				// marks a mode that was not already unlocked.
				if (landed >= GlobalMembers.g_pGameModes[i].nPlanesToUnlock) {
					buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, i);
					if (!GlobalMembers.g_pProfile.getVarB(buffer[0], buffer[1], false))
						bAnyUnlocked = true;
					
					buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, i);
					GlobalMembers.g_pProfile.setVarB(buffer[0], buffer[1], true);
				}
				
				// create billboard:
				GuiBillboard pBillboard = new GuiBillboard(this, -1);
				m_pFrame.addChild(pBillboard, m_pScroll);
				
				m_pBillboards[i] = pBillboard;
				
				pBillboard.setMode(i);
			}
			if (bAnyUnlocked)
				GlobalMembers.g_pProfile.saveAll();
			
			m_pScroll.setGravity(0.4f);
			m_pScroll.setOffset(4);
			
			// trick to sort out positions:
			update(10);
			
			FCHelpers.setButtonSound(this, GUI_BTN_BACK, 2);
			m_Gui.getItem(GUI_BTN_BACK, 0).setHidden(true);
		}

		public override void hideScene ()
		{
			// Clears the vignette that the start transition added.
			m_pBg.setVignette(-1, default(PColour));
			base.hideScene();
		}

		public override void regainFocus (Scene pOldTop)
		{
			base.regainFocus(pOldTop);
			
			// set persistant data:
			m_pBg	= (SceneBackground)GlobalMembers.g_pEng.getScene("background", false);
			m_pBg.setSkyColour(GlobalMembers.g_skyColour, false);
			m_pBg.setOffset(0.5f, 5);
		}

		public override bool mouseEvent (PtEvent e)
		{
			if (m_pFrame.isAnimatingIn() || m_pFrame.isAnimatingOut() || m_nPlayMode >= 0)
				return false;
			
			bool success = base.mouseEvent(e);
			
			if (GlobalMembers.g_pEng.getTopScene() != this)
				return success;
			
			// Raises gravity to 1.0 while dragging; showScene set it to 0.4.
			if (m_pScroll.isDragging())
				m_pScroll.setGravity(1.0f);
			
			return success;
		}

		public override void guiEvent (GuiEventType type, GuiItem pItem)
		{
			if (type == GuiEventType.GUI_BTN_CLICK) {
				int id = pItem.getID();
				
				if (id == GUI_BTN_BACK) {
					m_pFrame.fadeOut(pItem);
					return;
				} else if (id == GUI_WIDGET) {
					GuiFMWidget widget = (GuiFMWidget)m_Gui.getItem(GUI_WIDGET, 0);
					widget.delayMenu();
					// The widget menu is delayed until the fade-out finishes; GUI_FRAME_OUT then
					// shows it and fades the frame back in.
					m_pFrame.fadeOut(pItem);
					return;
				}
				String[] buffer = null;
				
				for (int i = 0; i < 4; i++)
				{
					if (m_pBillboards[i] == pItem)
					{
						// Locked billboards ignore clicks.
						if (m_pBillboards[i].isModeLocked())
							break;

						// Set before the trial check, so input stays blocked while the promotion
						// dialog is open.
						m_nPlayMode = i;
						if (GlobalMembers.USE_TRIAL_VERSION && !GlobalMembers.g_pProfile.isEnabledGainCoin()) {
							raiseBuyPromotion();
							return;
						}

						m_pGame.m_nHue = m_pGame.getRandomHue();
						
						buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_SEL, m_nPlayMode);
						m_nPlayStage = GlobalMembers.g_pProfile.getVarI(buffer[0], buffer[1], 0);
						
						buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_SELECTED, m_nPlayMode);
						GlobalMembers.g_pProfile.setVarI(buffer[0], buffer[1], m_nPlayMode);
						// Snaps the scroll to the chosen billboard; update waits until it stops
						// moving before starting the game.
						m_pScroll.setValue(m_nPlayMode, false);
						m_pBg.setOffset(3, 4);
						m_pBg.setSkyColour(m_pGame.getStageBgColour(m_nMode, m_nPlayStage), false);
						
						return;
					}
				}
				
			} else if (type == GuiEventType.GUI_FRAME_OUT) {
				if (pItem.getID() == GUI_BTN_BACK)
					GlobalMembers.g_pEng.setScene("menu", null, false);
				else if (pItem.getID() == GUI_WIDGET) {
					GuiFMWidget widget = (GuiFMWidget)m_Gui.getItem(GUI_WIDGET, 0);
					widget.showMenu();
					m_pFrame.fadeIn(null);
				}
			} else if (type == GuiEventType.GUI_MESSAGEBOX_NO) {
				if (pItem.getID() == (int)MsgBoxID.BuyPromotionID) {
					// Declining the promotion runs the same start steps as the plain billboard
					// click.
					m_pGame.m_nHue = m_pGame.getRandomHue();
					
					String[] buffer = null;
					buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_SEL, m_nPlayMode);
					m_nPlayStage = GlobalMembers.g_pProfile.getVarI(buffer[0], buffer[1], 0);
					
					buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_SELECTED, m_nPlayMode);
					GlobalMembers.g_pProfile.setVarI(buffer[0], buffer[1], m_nPlayMode);
					m_pScroll.setValue(m_nPlayMode, false);
					m_pBg.setOffset(3, 4);
					m_pBg.setSkyColour(m_pGame.getStageBgColour(m_nMode, m_nPlayStage), false);
				}
			} else if (type == GuiEventType.GUI_MESSAGEBOX_YES) {
				if (pItem.getID() == (int)MsgBoxID.BuyPromotionID) {
					FCHelpers.UnlockFullVersion();
				}
			}
		}

		public override void update (int nDT)
		{
			// android back button
			if (GlobalMembers.g_bHandleBackButton) {
				// Clearing the flag first makes one press produce a single back click.
				GlobalMembers.g_bHandleBackButton = false;
				
				guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_BACK, 0));
			}
			
			base.update(nDT);
			
			m_pBg.update(nDT);
			
			if (!m_bActive)
				return;
			
			if (!GlobalMembers.mgrSound.isPlayingMp3())
			  GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
			
			if (m_nPlayMode >= 0)
			{
				// The billboard alpha falls to 0 during the first half of the background
				// transition; at progress 0.25 it is 0.5.
				float alpha = 1 - m_pBg.getProgress() / 0.5f;
				MathHelpers.clampVal(ref alpha, 0, 1);
				
				// Fades the frame with the chosen billboard given as the exception, then fades
				// that billboard's play-info item separately.
				FCHelpers.setChildAlpha(m_pFrame, m_pBillboards[m_nPlayMode], alpha);
				FCHelpers.setChildAlpha(m_pBillboards[m_nPlayMode].getItem(GUI_PLAY_INFO, 0), null, alpha);
				
				alpha = m_pBg.getProgress();
				
				PColour col = m_pGame.getStageEdgeColour(m_nMode, getStage());
				col[3] = alpha;
				
				m_pBg.setVignette(15, col);
				
				// The game starts only after both the background and the mode scroll have settled.
				if (!m_pBg.isMoving() && !m_pScroll.isMoving()) {
					m_pGame.newGame(m_nPlayMode, m_nPlayStage);
					return;
				}
			}
			
			m_nMode		= m_pScroll.getValue();
			
			// mode changed?
			if (m_nLastMode != m_nMode)
			{
				String[] buffer = null;
				buffer = GlobalMembers.VAR(SaveVars.SV_MODE_SELECTED);
				GlobalMembers.g_pProfile.setVarI(buffer[0], buffer[1], m_nMode);

				// dots:
				GuiDots pDots = (GuiDots)m_Gui.getItem(GUI_DOTS, 0);
				pDots.setValue(m_nMode);
				
				// bring last billboard to front:
				GuiItem pItem = m_pBillboards[m_nMode];
				// Removing and adding the item back puts the centred billboard last among the
				// frame's children, so it draws over its neighbours.
				m_pFrame.remChild(pItem, false);
				m_pFrame.addChild(pItem, m_pScroll);
				
				m_nLastMode = m_nMode;
				
				// Single-stage modes hide the stage strip; other modes reload their saved stage
				// and stage range.
				m_bStageScrollShown = !GlobalMembers.g_pGameModes[m_nMode].bOneStage;
				
				if (m_bStageScrollShown)
				{
					buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_SEL, m_nMode);
					m_nPlayStage = m_nStage = GlobalMembers.g_pProfile.getVarI(buffer[0],buffer[1], 0);
					buffer = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_MAX, m_nMode);
					m_pStageScroll.setRange(0, GlobalMembers.g_pProfile.getVarI(buffer[0],buffer[1], 0));
					m_pStageScroll.setValue(m_nStage, true);
				}
				
				GuiLabel labelSubtitles = (GuiLabel)m_Gui.getItem(GUI_LBL_SUBTITLES, 0);
				labelSubtitles.setText(GlobalMembers.g_pGameModes[m_nMode].nTitle);
				
				// The subtitle restarts at alpha 0 and fades back in lower down in update.
				FCHelpers.setChildAlpha(labelSubtitles, null, 0);
			}
			
			if (m_bStageScrollShown)
			{
				m_nStage = m_pStageScroll.getValue();
				
				if (m_nLastStage != m_nStage)
				{
					String[] bufferlast = null;
					bufferlast = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_SEL, m_nMode);
					// Each mode saves its own stage choice under its index.
					GlobalMembers.g_pProfile.setVarI(bufferlast[0], bufferlast[1], m_nStage);
					m_nLastStage = m_nStage;
				}
			}
			
			// The offset moves 0.003 per millisecond; at 16 ms per frame the strip takes about 21
			// frames to rise.
			MathHelpers.match(ref m_fStageScrollOffset, m_bStageScrollShown ? 1 : 0, nDT * 0.003f);
			
			// animate height and location:
			Vec2D pos = m_pStageScroll.getPos();
			// At offset 0 the strip's top sits at the parent's bottom edge; at 1 the whole strip
			// shows.
			pos[1] = m_pStageScroll.getParent().getSize()[1] - m_fStageScrollOffset * m_pStageScroll.getSize()[1];
			m_pStageScroll.setPos(pos);
			
			GuiLabel labelSubtitles2 = (GuiLabel)m_Gui.getItem(GUI_LBL_SUBTITLES, 0);
			labelSubtitles2.setHidden(GlobalMembers.mgrStrings.getStringsLang() == (int)FMLangs.LANG_EN);

			if (m_nPlayMode < 0) {
				float alpha = labelSubtitles2.getColour()[3];
				MathHelpers.match(ref alpha, 1, nDT * 0.003f);
				FCHelpers.setChildAlpha(labelSubtitles2, null, alpha);
			}
			
			Vec2D frameSize = m_Gui.getSize();
			float width = frameSize[0];
			float height = m_Gui.getSize()[1];
			
			// position billboards:
			for (int i = 0; i < 4; i++)
			{
				GuiBillboard pBillboard = m_pBillboards[i];
				
				// Only billboards within one step of the scroll offset are drawn; at offset 0,
				// billboards 2 and 3 are hidden (range -1 to 1).
				if (i < Math.Floor(m_pScroll.getOffset() - 1) || i > Math.Ceiling(m_pScroll.getOffset() + 1))
				{
					pBillboard.setHidden(true);
					continue;
				}
				
				float offset	= i - m_pScroll.getOffset();
				// Scale shrinks from 1 at the centre toward 0.7 at one step away, and the height
				// ratio moves from 0.5 toward 0.43.
				float scale		= MathHelpers.lerp(1, 0.7f, Math.Abs(offset), true);
				float hoffset	= MathHelpers.lerp(0.5f, 0.43f, Math.Abs(offset), true);
				
				Vec2D size = pBillboard.getSize();
				
				// The centre point sits at width/2 plus one scroll interval per step of offset,
				// and the top-left corner is half the billboard's size back from it.
				pBillboard.setPos(new Vec2D(width * 0.5f + offset * m_pScroll.getInterval(), height * hoffset) - size * 0.5f);
				pBillboard.setScale(scale);
				pBillboard.setHidden(false);
			}
		}

		/// <summary>
		/// Sets the alpha of the item and all its descendants by recursion, skipping pExcept and
		/// everything under it.
		/// </summary>
		protected void setChildAlpha(GuiItem pItem, GuiItem pExcept, float nAlpha) {
			if (pItem == pExcept)
				return;
			
			PColour col = pItem.getColour();
			col[3] = nAlpha;
			
			pItem.setColour(col);
			
			pItem = pItem.getChildren();
			while (pItem != null) {
				setChildAlpha(pItem, pExcept, nAlpha);
				pItem = pItem.getNext();
			}
		}
		
		public override void render(bool bTop) {
			// Keeps drawing behind the shop or message box when either is on top.
			if (!bTop
			    && GlobalMembers.g_pEng.getTopScene().m_sName.CompareTo("buffshop") != 0
			    && GlobalMembers.g_pEng.getTopScene().m_sName.CompareTo("msgbox") != 0)
				return;

			helper.set2DViewport();
			
			if (m_nPlayMode >= 0)
			{
				// This overlay fades in over the second half of the transition; at progress 0.75
				// it is 0.5.
				float alpha = (m_pBg.getProgress() - 0.5f) / 0.5f;
				MathHelpers.clampVal(ref alpha, 0, 1);
				
				helper.setBlend(helper.BlendMode.BLEND_ADD, false);
				
				Vec2D sc = GlobalMembers.g_pEng.getScreenSize(false);
				Vec2D img = GlobalMembers.mgrTexture.getImgSize(Scene.s_nLoadImg, true);
				
				GlobalMembers.mgrTexture.apply(Scene.s_nLoadImg, false);
				
				WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_TEXTURE);
				WPGL.glPushMatrix();
				// The texture matrix flips the image vertically before it is drawn along the
				// bottom edge with additive blending.
				WPGL.glTranslatef(0, 1, 0);
				WPGL.glScalef(1, -1, 1);
				WPGL.glColor4f(1, 1, 1, alpha);
				helper.fillRect(0, sc[1] - img[1], sc[0], img[1], 0);
				WPGL.glPopMatrix();
				
				WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_MODELVIEW);
				
				helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);
				
				float scale = GlobalMembers.g_GameState.nSpriteScale;
				PColour col = m_pGame.getStageEdgeColour(m_nPlayMode, m_nStage);
				col[3] = alpha;
			
				GlobalMembers.mgrFont.setShadow(true, new Vec2D(1, -1), col);
				GlobalMembers.mgrFont.renderStr(3, GlobalMembers.mgrStrings.getString(491), sc[0] - 12 * scale, 14 * scale, 4, 1.0f);
				GlobalMembers.mgrFont.setShadow(false);
			}
			
			base.render(bTop);
		}

		public override void renderCustomItem (GuiItem pItem)
		{
			if (pItem.getID() == GUI_STAGE_BAR)
			{
				// The strip follows the frame's fade through the lower of the frame's progress and
				// alpha.
				float alpha = Math.Min(m_pFrame.getProgress(), m_pFrame.getColour()[3]);
				
				// clip region:
				GuiItem pClip = m_Gui.getItem(GUI_STAGE_SCROLL_CLIP, 0);
				Vec2D pos = pClip.getScreenPos(); Vec2D size = pClip.getSize();
				
				helper.setClip2D(pos[0], pos[1], size[0], size[1]);
				
				GlobalMembers.mgrFont.pushState();
				
				// colour:
				float offset = m_pStageScroll.getOffset();
				// Clamping keeps the stage indices below within the stage range.
				MathHelpers.clampVal(ref offset, 0, m_pStageScroll.getMax()); // Bounce simlulation adds a small value outside the boundaries. So it is a must to exclude it.
				
				// Colours repeat every 10 stages; at offset 12.3, stage1 is 2, stage2 is 3 and the
				// colours are blended 30% toward stage 3.
				int stage1 = (int)Math.Floor(offset) % 10;
				int stage2 = (int)Math.Ceiling(offset) % 10;

				float lerp = offset - (float)Math.Floor(offset);
				
				PColour col = m_pGame.getStageEdgeColour(m_nMode, stage1);
				col.interpPerc(m_pGame.getStageEdgeColour(m_nMode, stage2), lerp);
				col.apply(alpha);
				
				GlobalMembers.mgrTexture.remove(false);
				helper.fillRect(pos, size, 0);
				
				// text:
				Vec2D center = pos + size * 0.5f;
				
				// Draws enough numbers to fill the clip width plus two, centred on the current
				// value; numbers outside the range are skipped.
				int halfNum = (int)(size[0] / m_pStageScroll.getInterval()) + 2;
				
				int i;
				int p;
				for (i = 0; i < halfNum; i++)
				{
					p = m_pStageScroll.getValue() - halfNum / 2 + i;
					
					if (p < m_pStageScroll.getMin() || p > m_pStageScroll.getMax())
						continue;
					
					// The selected stage is drawn in white; the others use the blended stage
					// background colour.
					if (p == m_pStageScroll.getValue())
					{
						GlobalMembers.mgrFont.setFill(true, new PColour(1, 1, 1, alpha));
						GlobalMembers.mgrFont.setShadow(true, new Vec2D(0, -1), new PColour(0, 0, 0, alpha));
					}
					else
					{
						col = m_pGame.getStageBgColour(m_nMode, stage1);
						col.interpPerc(m_pGame.getStageBgColour(m_nMode, stage2), lerp);
						
						GlobalMembers.mgrFont.setFill(true, new PColour(col[0], col[1], col[2], alpha));
						GlobalMembers.mgrFont.setShadow(true, new Vec2D(0, -1), new PColour(0, 0, 0, alpha));
					}
					
					// Numbers are shown starting from 1, while stage indices start at 0.
					GlobalMembers.g_tmpWide.printf("{0:d}", p + 1);
					
					Vec2D itemPos = new Vec2D(center[0] + m_pStageScroll.getItemOffset(p), center[1]);
					
					GlobalMembers.mgrFont.renderStr(STAGE_SCROLL_FONT, GlobalMembers.g_tmpWide.getBuffer(), itemPos[0], itemPos[1], 34, 1);
					
				}
				GlobalMembers.mgrFont.popState();
				
				// reset clip:
				helper.resetClip2D();
				
				// bar:
				pItem.render();
			}
		}
		
		// accessor methods from SceneGame:
		protected int getStage() {
			// update uses this for the vignette colour, picking m_nPlayStage whenever m_nPlayMode
			// is at least -1.
			return (m_nPlayMode >= -1) ? m_nPlayStage : m_nStage;
		}
		
		public void needRaiseBuyPromotion() {
			m_bShouldShowBuyPopup = true;
		}
		
		public void raiseBuyPromotion() {
			// The dialog's answer comes back to guiEvent as GUI_MESSAGEBOX_YES or
			// GUI_MESSAGEBOX_NO, carrying BuyPromotionID.
			SceneMsgBox dialog = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
			dialog.init(this, MsgType.MSGBOX_YESNO, (int)MsgBoxID.BuyPromotionID, 549, -1, -1, false);
		}
	}
}
