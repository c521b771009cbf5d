/*
 * Runs the help and legal menu scene inside a sliding frame. A button click starts the frame
 * sliding out. When the frame reports GUI_FRAME_OUT, the clicked item's ID decides what follows:
 * open a legal page in a browser, push the About or help scene, or pop this scene. An overlay
 * alpha eases toward its target each update and is drawn only while the shop scene is active. A
 * pending platform back press is routed through the same click path as the back button.
 */
using System;


namespace FCArcade
{
	public class SceneMenuHelp : Scene
	{
		public const int GUI_FRAME = 220186928;

		public const int GUI_BTN_ABOUT = 13880138;
		public const int GUI_BTN_TOS = 27766972;
		public const int GUI_BTN_PP = 61473414;
		public const int GUI_BTN_EULA = 17335457;
		public const int GUI_BTN_HELP = 17425859;
		public const int GUI_MR_OGLE = 187895188;
		public const int GUI_MR_OGLE_PUPIL = 117511127;
		public const int GUI_BTN_EXIT = 2; //Back button

		public bool m_bShowOriginButton;

		protected GuiSlideFrame m_pFrame;
		protected SceneBackground m_pBg;
		protected Scene m_pStore;
		protected bool m_bStopMusic;

		/// <summary>
		/// The overlay alpha eases toward m_fOverlayAlphaTarget in update, starting from 0 on each
		/// show.
		/// </summary>
		protected float m_fOverlayAlpha;
		protected float m_fOverlayAlphaTarget;

		public SceneMenuHelp(string sName) : base(sName)
		{
			m_fOverlayAlpha = 0.0f;
			m_fOverlayAlphaTarget = 0.0f;
			m_bShowOriginButton = true;
		}
		
		public override void showScene()
		{
			base.showScene();
			m_pStore = GlobalMembers.g_pEng.getScene("buffshop");
			m_pFrame = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME);
			// Also sets m_pBg, which update dereferences, so showScene must run before update.
			regainFocus(null);

			FCHelpers.setButtonSound(this, GUI_BTN_EXIT, 2);
			m_fOverlayAlphaTarget = 1.0f;
			m_fOverlayAlpha = 0.0f;

			// The back button shifts 40 units right when the game scene is active and the ship
			// menu is not.
			bool isInGame = GlobalMembers.g_pEng.getScene("game").m_bActive;
			bool isInMenuShop = GlobalMembers.g_pEng.getScene("menuShip").m_bActive;
			if (isInGame && !isInMenuShop)
			{
				GuiItem pBackBut = m_Gui.getItem(GUI_BTN_EXIT);
				Vec2D backPos = pBackBut.getPosL();
				backPos.x += 40;
				pBackBut.setPosL(backPos);
			}

			// The button is hidden after positioning; the back action still arrives through
			// g_bHandleBackButton in update.
			m_Gui.getItem(GUI_BTN_EXIT).setHidden(true);
		}

		public override void hideScene()
		{
			base.hideScene();
		}

		public override void regainFocus(Scene pOldTop)
		{
			m_pBg = (SceneBackground)GlobalMembers.g_pEng.getScene("background");
			if (m_pBg.m_bActive)
			{
				m_pBg.setSkyColour(GlobalMembers.g_skyColour, false);
				m_pBg.setOffset(0.7f, 5);
			}
			
		}

		public override bool mouseEvent(PtEvent e)
		{
			MrOgle pMrOgle = (MrOgle)m_Gui.getItem(GUI_MR_OGLE);
			
			// The MrOgle item sees every event by reference before any filtering, even during
			// slide-out.
			pMrOgle.globalMouseEvent(ref e);
			// Input is ignored while the frame animates out, so a second button cannot be pressed
			// mid-transition.
			if (m_pFrame.isAnimatingOut())
				return false;
			return base.mouseEvent(e);
		}

		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			int nID = pItem.getID();
			
			if (type == GuiEventType.GUI_BTN_CLICK)
			{
				if (nID == GUI_BTN_EXIT)
				{
					m_fOverlayAlphaTarget = 0.0f;
				}

				// Every click only starts the slide-out; the real action runs on GUI_FRAME_OUT
				// using this item's ID.
				m_pFrame.slideOut(pItem);
			}
			else if (type == GuiEventType.GUI_FRAME_OUT)
			{

				if (nID == GUI_BTN_EULA || nID == GUI_BTN_PP || nID == GUI_BTN_TOS)
				{
					// Reads the language index with a default of -1; any unlisted value falls to
					// the "en" suffix.
					int nLangID = GlobalMembers.g_pProfile.getVarI(GlobalMembers.g_pSaveNames[0][0], GlobalMembers.g_pSaveNames[0][1], -1);
					
					string strURL;
					string endURL; 
					if (nID == GUI_BTN_EULA)
					{
						strURL = "http://legal.example/legalapp/mobileeula/US/";
						endURL = "/GM/";
					}
					else if (nID == GUI_BTN_PP)
					{
						strURL = "http://legal.example/legalapp/WEBPRIVACY/US/";
						endURL = "/PC/";
					}
					else
					{
						strURL = "http://legal.example/legalapp/WEBTERMS/US/";
						endURL = "/PC/";
					}
					
					// The page address is base + language code + end segment, so index 3 on
					// privacy gives "de" then "/PC/"; index 9 picks a different code for the EULA.
					switch (nLangID)
					{
						case 1:
							strURL += "fr";
							break;
						case 2:
							strURL += "it";
							break;
						case 3:
							strURL += "de";
							break;
						case 4:
							strURL += "es";
							break;
						case 5:
							strURL += "sc";
							break;
						case 6:
							strURL += "ru";
							break;
						case 7:
							strURL += "pl";
							break;
						case 8:
							strURL += "pt";
							break;
						case 9:
							if (nID == GUI_BTN_EULA)
								strURL += "co";
							else
								strURL += "es";
							break;
						case 10:
							strURL += "tc";
							break;
						case 11:
							strURL += "br";
							break;
						default:
							strURL += "en";
							break;
					}
						
					strURL += endURL;
					// The request is stored in global browser fields rather than opened here, and
					// the frame slides back in so the menu is usable on return.
					GlobalMembers.g_WebBrowserInfo.needOpen = true;
					GlobalMembers.g_WebBrowserInfo.uri = new System.Uri(strURL, System.UriKind.Absolute);
					GlobalMembers.g_WebBrowserInfo.usingIEBrowser = true;
					m_pFrame.slideIn(null);
					return;
				}
				else if (nID == GUI_BTN_ABOUT)
				{
					// A new About scene is added on every press before it is pushed.
					GlobalMembers.g_pEng.addScene(new SceneAbout("About"));
					GlobalMembers.g_pEng.pushScene("About");
					m_pFrame.slideIn(null);
					return;
				}
				else if (nID == GUI_BTN_HELP)
				{
					GlobalMembers.g_pEng.pushScene("menuHelp1");
					m_pFrame.slideIn(null);
					return;
				}
				else
				{
					// Any other ID, including the back button, pops this scene.
					GlobalMembers.g_pEng.popScene();
				}
			}
		}

		public override void render(bool bTop)
		{
			helper.set2DViewport();
			// The overlay draws even when this scene is not on top; the GUI itself draws only when
			// it is.
			if (m_pStore.m_bActive)
			{
				GlobalMembers.mgrTexture.remove();
				// Overlay opacity peaks at 0.6 once the alpha reaches 1.
				new PColour(26, 65, 142, 255).apply(0.6f * m_fOverlayAlpha);
				helper.fillRect(0, 0, GlobalMembers.g_pEng.getScreenWidth(), GlobalMembers.g_pEng.getScreenHeight());
			}
			if (!bTop)
				return;
			base.render(bTop);
		}

		public override void update(int nDT)
		{
			//hackish
			if (GlobalMembers.g_bHandleBackButton)
			{
				// The flag is cleared before dispatching, so one back press triggers one simulated
				// back click.
				GlobalMembers.g_bHandleBackButton = false;
				guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_EXIT));
			}

			base.update(nDT);

			if (m_pBg.m_bActive)
			{
				m_pBg.update(nDT);
			}

			// Runs every update with a 0.1 rate, so the overlay fades in after showScene and out
			// after back.
			MathHelpers.match(ref m_fOverlayAlpha, m_fOverlayAlphaTarget, 0.1f);
		}
	}
}
