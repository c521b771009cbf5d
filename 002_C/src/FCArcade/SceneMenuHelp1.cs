/*
 * Runs the help menu, a slide-in frame whose buttons open the how-to-play, support or credits
 * scene or close the menu. A button click only starts the frame sliding out; the chosen action
 * runs later, when the frame reports GUI_FRAME_OUT for that button. Opening another scene slides
 * the frame back in, so the menu is waiting when that scene is popped. A blue overlay, drawn only
 * while the buffshop scene is active, fades in on show and fades out on exit through
 * m_fOverlayAlpha. The Android back button goes through the same path as the exit button.
 */
using System;
using System.Linq;

namespace FCArcade
{
	public class SceneMenuHelp1 : Scene
	{
		public const int GUI_FRAME =					220186928;
		public const int GUI_BTN_CREDITS =					3756279;
		public const int GUI_BTN_SUPPORT =					150109949;
		public const int GUI_BTN_MANUAL =					165028007;
		public const int GUI_MR_OGLE =								187895188;
		public const int GUI_MR_OGLE_PUPIL =						117511127;
		public const int GUI_BTN_EXIT =								2;
		
		protected GuiSlideFrame			m_pFrame;
		protected SceneBackground		m_pBg;
		protected Scene					m_pStore;
		protected bool					m_bStopMusic;
		
		/// <summary>
		/// Current overlay opacity, eased toward m_fOverlayAlphaTarget by update and used by render
		/// as a multiplier on 0.6.
		/// </summary>
		protected float					m_fOverlayAlpha;
		protected float					m_fOverlayAlphaTarget;
		
		public bool						m_bShowOriginButton;
		
		public SceneMenuHelp1 (string sName) : base(sName) {
			m_fOverlayAlpha = 0;
			m_fOverlayAlphaTarget = 0;
			m_bShowOriginButton = true;
		}

		public override void showScene ()
		{
			base.showScene();
			
			// Kept so that render can test whether the shop scene is active each frame.
			m_pStore		= GlobalMembers.g_pEng.getScene("buffshop", false);
			
			m_pFrame		= (GuiSlideFrame)m_Gui.getItem(GUI_FRAME, 0);
			
			// Reuses the focus handler to configure the background on first show.
			regainFocus(null);
			
			FCHelpers.setButtonSound(this, GUI_BTN_EXIT, 2);
			
			// Starts the overlay fade from fully transparent up to fully opaque.
			m_fOverlayAlphaTarget = 1;
			m_fOverlayAlpha = 0;
			
			// Determine whether we came here from the menu or in-game.
			bool bGameActive = GlobalMembers.g_pEng.getScene("game", false).m_bActive;
			bool bShipSelectActive = GlobalMembers.g_pEng.getScene("menuShip", false).m_bActive;
			// Reached from a running game rather than from the ship-select menu, so the exit
			// button is shifted 40 units right.
			if (bGameActive && !bShipSelectActive)
			{
				GuiItem close = m_Gui.getItem(GUI_BTN_EXIT, 0);
				Vec2D pos = close.getPosL();
				pos.x = pos.x + 40;
				close.setPosL(pos);
			}
			
			m_Gui.getItem(GUI_BTN_EXIT, 0).setHidden(true);
		}

		public override void hideScene ()
		{
			base.hideScene();
		}

		public override void regainFocus (Scene pOldTop)
		{
			m_pBg		= (SceneBackground)GlobalMembers.g_pEng.getScene("background", false);
			// The background is only adjusted while it is active; update applies the same check
			// before advancing it.
			if (m_pBg.m_bActive) {
				m_pBg.setSkyColour(GlobalMembers.g_skyColour, false);
				m_pBg.setOffset(0.7f, 5);
			}
		}

		public override bool mouseEvent (PtEvent e)
		{
			MrOgle mr = (MrOgle)m_Gui.getItem(GUI_MR_OGLE, 0);
			// The eye item gets every pointer event before the early return below, so it keeps
			// tracking the pointer during the slide-out.
			mr.globalMouseEvent(ref e);
			
			// Input is swallowed while the frame slides out, so a second click cannot start
			// another action.
			if (m_pFrame.isAnimatingOut())
				return false;
			
			return base.mouseEvent(e);
		}

		public override void guiEvent (GuiEventType type, GuiItem pItem)
		{
			if (type == GuiEventType.GUI_BTN_CLICK) {
				int id = pItem.getID();
				
				if (id == GUI_BTN_EXIT)
				  m_fOverlayAlphaTarget = 0;
				
				// The clicked item is handed to the frame so it comes back with GUI_FRAME_OUT and
				// selects the branch below.
				m_pFrame.slideOut(pItem);
				
			} else if (type == GuiEventType.GUI_FRAME_OUT) {
				if (pItem.getID() == GUI_BTN_MANUAL) {
					if (GlobalMembers.g_WebBrowserInfo.isShowen) {
						// While the browser is shown, no scene is pushed and the frame is not slid
						// back in.
						return;
					}

					String sUrl = "help/help";
					// Each listed language adds its code to the name; any other language,
					// including English, falls to "-en", so French gives "help/help-fr.html".
					switch (GlobalMembers.mgrStrings.getStringsLang()) {
						case (int)FMLangs.LANG_FR:
							sUrl += "-fr";
							break;
						case (int)FMLangs.LANG_IT:
							sUrl += "-it";
							break;
						case (int)FMLangs.LANG_GR:
							sUrl += "-gr";
							break;
						case (int)FMLangs.LANG_SP:
							sUrl += "-sp";
							break;
						case (int)FMLangs.LANG_CH:
							sUrl += "-cn";
							break;
						case (int)FMLangs.LANG_CHT:
							sUrl += "-cht";
							break;
						case (int)FMLangs.LANG_PG:
							sUrl += "-pg";
							break;
						case (int)FMLangs.LANG_PGB:
							sUrl += "-pgb";
							break;
						case (int)FMLangs.LANG_PL:
							sUrl += "-pl";
							break;
						case (int)FMLangs.LANG_RU:
							sUrl += "-ru";
							break;
						case (int)FMLangs.LANG_SPC:
							sUrl += "-spc";
							break;
						case (int)FMLangs.LANG_EN:
						default:
							sUrl += "-en";
							break;
					}
					sUrl += ".html";

					GlobalMembers.g_pEng.pushScene("howtoplay", null, false);
					m_pFrame.slideIn(null);
				} else if (pItem.getID() == GUI_BTN_SUPPORT) {
					if (GlobalMembers.g_WebBrowserInfo.isShowen) {
						return;
					}

					String sUrl = "GetSat/index";
					// There is no default case, so a language not listed, such as English, leaves
					// the name as "GetSat/index.html".
					switch (GlobalMembers.mgrStrings.getStringsLang()) {
						case (int)FMLangs.LANG_FR:
							sUrl += "_fr";
							break;
						case (int)FMLangs.LANG_IT:
							sUrl += "_it";
							break;
						case (int)FMLangs.LANG_GR:
							sUrl += "_gr";
							break;
						case (int)FMLangs.LANG_SP:
							sUrl += "_sp";
							break;
						case (int)FMLangs.LANG_CH:
							sUrl += "_ch";
							break;
						case (int)FMLangs.LANG_CHT:
							sUrl += "_cht";
							break;
						case (int)FMLangs.LANG_PG:
							sUrl += "_pg";
							break;
						case (int)FMLangs.LANG_PGB:
							sUrl += "_pgb";
							break;
						case (int)FMLangs.LANG_PL:
							sUrl += "_pl";
							break;
						case (int)FMLangs.LANG_RU:
							sUrl += "_ru";
							break;
						case (int)FMLangs.LANG_SPC:
							sUrl += "_spc";
							break;
					}
					sUrl += ".html";

					GlobalMembers.g_pEng.pushScene("support", null, false);
					m_pFrame.slideIn(null);
				} else if (pItem.getID() == GUI_BTN_CREDITS) {
					// A new credits scene is registered each time before it is pushed.
					GlobalMembers.g_pEng.addScene(new SceneCredits("credits"));
					GlobalMembers.g_pEng.pushScene("credits", null, false);
					m_pFrame.slideIn(null);
				} else
					GlobalMembers.g_pEng.popScene();
			}
		}

		public override void render (bool bTop)
		{
			helper.set2DViewport();
			// The untextured tint covers the whole screen while the shop is active, even when this
			// scene is not on top.
			if (m_pStore.m_bActive)
			{
				GlobalMembers.mgrTexture.remove(false);
				new PColour(26, 65, 142, 255).apply(0.6f * m_fOverlayAlpha);
				helper.fillRect(0, 0, GlobalMembers.g_pEng.getScreenWidth(false), GlobalMembers.g_pEng.getScreenHeight(false), 0);
			}
			
			// The menu's own items are drawn only when this is the top scene.
			if (!bTop)
				return;
			
			base.render(bTop);
		}

		public override void update (int nDT)
		{
			// android back button
			if (GlobalMembers.g_bHandleBackButton) {
				// The flag is cleared first so that one press produces exactly one exit click.
				GlobalMembers.g_bHandleBackButton = false;
				
				guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_EXIT, 0));
			}
			
			base.update(nDT);
			
			if (m_pBg.m_bActive)
				m_pBg.update(nDT);
			
			// The step of 0.1 is applied per update call and does not depend on nDT.
			MathHelpers.match(ref m_fOverlayAlpha, m_fOverlayAlphaTarget, 0.1f);
		}
	}
}
