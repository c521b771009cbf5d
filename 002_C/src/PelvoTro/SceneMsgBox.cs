using System;


/*!
  \file SceneMsgBox.cs
  \brief Message box screen
*/

namespace PelvoTro
{
	/*!
	  \brief Screen overlay showing messages, with options

	  Shows a message with done/cancel option
	*/
	public class SceneMsgBox : Scene
	{
		public const int GUI_FRAME = 1;
		public const int GUI_MR_OGLE = 187895188;
		public const int GUI_MR_OGLE_PUPIL = 117511127;
		public const int GUI_BTN_OK = 2;
		public const int GUI_LBL_OK = 155804313;
		public const int GUI_LBL_TEXT = 3;
		public const int GUI_BTN_NO = 4;
		public const int GUI_LBL_NO = 155804284;
		public const int GUI_BTN_YES = 5;
		public const int GUI_LBL_YES = 177554596;
		protected GuiFadeFrame m_pFrame;
		protected Scene m_pOwner;
		protected MsgType m_nType;
		protected int m_nID;
		protected bool m_bVertical;
		protected bool m_bCloseByBackButton;
		protected int m_nSelection;
		protected bool m_bFullScreen = true;
		public SceneMsgBox(string sName) : base(sName)
		{
			m_nType = MsgType.MSGBOX_OK;
			m_pOwner = null;
			m_nID = - 1;
			m_bVertical = false;
			m_bFullScreen = true;
			m_nSelection = - 1;
			// The scenes under the box are not frozen while it shows.
			m_bFreezeBackground = false;
		}

		/*!
		  \brief Destructor
		*/
		~SceneMsgBox()
		{
		}

		/*!
		  \brief Popup animation
		*/
		public override void showScene()
		{
			base.showScene();

			// m_bFadedIn stays false until GUI_FRAME_IN arrives.
			m_bFadedIn = false;

		   m_pFrame = (GuiFadeFrame)m_Gui.getItem(GUI_FRAME, 0);

			m_pFrame.fadeIn(null);

			GlobalMembers.mgrSound.play(4, false);

			// setButtons also runs here, so a box shown without init uses the OK layout from the
			// constructor.
			setButtons();
		}

		/*!
		  \brief Hide
		*/
		public override void hideScene()
		{
			base.hideScene();
		}

		/*!
		  \brief Overridable mouse event function
		 
		  \param e Event to crack
		  \return If scene handled the event or not
		*/
		public override bool mouseEvent(PtEvent e)
		{
			// If not active, then ignore the event
			if ( !m_bActive)
			{
				return false;
			}
			// Got a selection already? Then ignore
			if ( m_nSelection != - 1)
			{
				return false;
			}

			// Pass to Mr Ogle
			MrOgle pOgle = (MrOgle)m_Gui.getItem(GUI_MR_OGLE, 0);
			if (pOgle != null)
			{
				pOgle.globalMouseEvent(ref e);
			}

			return base.mouseEvent(e);
		}

		//-------------
		/* interfaces */
		//-------------

		/*!
		  \brief Event from the gui
		 
		  \param type Type of event (activation, value change etc)
		  \param item Item that generated the event
		*/
		public override void guiEvent(GuiEventType type, GuiItem item)
		{
			switch (type)
			{
			case GuiEventType.GUI_BTN_CLICK:
				if (m_nSelection != - 1)
				{
					return;
				}
				 // The choice is stored and acted on only when the fade-out ends, in
				 // GUI_FRAME_OUT.
				 m_nSelection = item.getID();
				m_pFrame.fadeOut(null);

				break;

			case GuiEventType.GUI_FRAME_IN:
				 m_bFadedIn = true;
				break;

			case GuiEventType.GUI_FRAME_OUT:
				// A close by the back button reports OK for an OK box and NO for a yes/no box.
				if (m_bCloseByBackButton)
				{
					 m_bCloseByBackButton = false;
					// The frame takes the dialog id, so the owner tells dialogs apart by
					// pItem.getID(). The box is popped before the owner is notified.
					m_pFrame.setID(m_nID);
					GlobalMembers.g_pEng.popScene();

					// Trigger the event
					if (m_nType == MsgType.MSGBOX_OK)
					{
						triggerEvent(GUI_BTN_OK);
					}
					if (m_nType == MsgType.MSGBOX_YESNO)
					{
						triggerEvent(GUI_BTN_NO);
					}
				}
				else
				{
					m_pFrame.setID(m_nID);
					GlobalMembers.g_pEng.popScene();

					// Trigger the event
					triggerEvent(m_nSelection);
				}
				break;
			}
		}

		/*!
		  \brief Update without input
		*/
		public override void update(int nDT)
		{
			if (GlobalMembers.g_bHandleBackButton)
			{
				GlobalMembers.g_bHandleBackButton = false;
				 m_bCloseByBackButton = true;
				m_pFrame.fadeOut(null);
			}

			base.update(nDT);
		}

		/*!
		  \brief Render the scene
		*/
		public override void render(bool bTop)
		{
			// Sanity check
			if (m_pFrame == null)
			{
				return;
			}

			// Dim background
			helper.set2DViewport();
			GlobalMembers.mgrTexture.remove(false);
			// The dimming follows the fade. Fully in it is 0.6 alpha; halfway it is 0.3.
			WPGL.glColor4f(1f, 1f, 1f, 0.6f * m_pFrame.getProgress());

			float n = 0f;
			if ( !m_bFullScreen)
			{
				// When not full screen, the dim rectangle is inset 40 on each side, the same 40
				// adjustSize takes off the frame.
				n = 40f;
			}

			helper.fillRect(0f + n, 0f, GlobalMembers.g_pEng.getScreenWidth(false) - (n * 2), GlobalMembers.g_pEng.getScreenHeight(false), 0f);

			// The dimming is drawn even when not on top. The widgets are drawn only on top.
			if ( !bTop)
			{
				return;
			}

			base.render(bTop);
		}

		/*!
		  \brief Set the content and type, with confirm/cancel to display
		 
		  \param pOwner Pointer to scene object that owns this message box
		  \param nType Type of dialog box
		  \param nID ID of the dialog
		  \param pText Text to show in the dialog
		*/
		public void init(Scene pOwner, MsgType nType, int nID, string pText)
		{
			// Set var
			 m_pOwner = pOwner;
			m_nType = nType;
			 m_nID = nID;
			 m_nSelection = - 1;
			 m_bVertical = false;

			// Set the text
			GuiLabel pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_TEXT, 0);
			pLabel.setText(pText);

			setButtons();
			adjustSize();
		}

		/*!
		  \brief Set the content and type, with confirm/cancel to display
		 
		  \param pOwner Pointer to scene object that owns this message box
		  \param nType Type of dialog box
		  \param nID ID of the dialog
		  \param nText Text to show in the dialog
		  \param nConfirmText Text to show on the positive button
		  \param nCancelText Text to show on the negative button
		  \param bVertical If the buttons should be aligned vertically
		*/
		public void init(Scene pOwner, MsgType nType, int nID, int nText, int nConfirmText = -1, int nCancelText = -1, bool bVertical = false)
		{
			// Set var
			 m_pOwner = pOwner;
			m_nType = nType;
			 m_nID = nID;
			 m_nSelection = - 1;
			 m_bVertical = bVertical;

			// Set the text
			GuiLabel pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_TEXT, 0);
			pLabel.setText(nText);
			if (nConfirmText != - 1)
			{
				GuiLabel pLabel2 = (GuiLabel)m_Gui.getItem(GUI_LBL_YES, 0);
				pLabel2.setText(nConfirmText);
				pLabel2 = (GuiLabel)m_Gui.getItem(GUI_LBL_OK, 0);
				pLabel2.setText(nConfirmText);
			}
			if (nCancelText != - 1)
			{
				GuiLabel pLabel2 = (GuiLabel)m_Gui.getItem(GUI_LBL_NO, 0);
				pLabel2.setText(nCancelText);
			}

			setButtons();
			adjustSize();
		}

		public Scene getOwner()
		{
			return m_pOwner;
		}

		//-------------
		/* sub-methods */
		//-------------

		/*!
		  \brief Hide/show buttons depending on message box type
		*/
		protected void setButtons()
		{
			GuiItem pYesBtn = m_Gui.getItem(GUI_BTN_YES, 0);
		   GuiItem pNoBtn = m_Gui.getItem(GUI_BTN_NO, 0);
			GuiItem pOKBtn = m_Gui.getItem(GUI_BTN_OK, 0);

		   GuiLabel pYesLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_YES, 0);
		   GuiLabel pNoLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_NO, 0);
		   GuiLabel pOKLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_OK, 0);
			switch (m_nType)
			{
			case MsgType.MSGBOX_OK:
				pYesBtn.setHidden(true);
				pNoBtn.setHidden(true);
				pOKBtn.setHidden(false);
				break;

			case MsgType.MSGBOX_YESNO:
				pYesBtn.setHidden(false);
				pNoBtn.setHidden(false);
				pOKBtn.setHidden(true);
				break;
			}
		}

		/*!
		  \brief Do widget adjustments to make the frame the correct size

		  Made complicated by the fact that the frame is sized around the child widgets
		*/
		protected void adjustSize()
		{
			// Determine if we're full screen
			Scene pScene = GlobalMembers.g_pEng.getScene("game", false);
			// Full screen applies when no game is active or the owner is one of the listed menu
			// scenes. Otherwise the box is narrowed.
			if ( !pScene.m_bActive)
			{
				 m_bFullScreen = true;
			}
			else if ( m_pOwner != null && (m_pOwner.m_sName == "buffs" || m_pOwner.m_sName == "buffshop" || m_pOwner.m_sName == "menuShip" || m_pOwner.m_sName == "buffinfo" || m_pOwner.m_sName == "stageOver" || m_pOwner.m_sName == "botLevel"))
			{
				 m_bFullScreen = true;
			}
			else
			{
				 m_bFullScreen = false;
			}

			// Adjust the heights to look nice
			if ( !m_bFullScreen)
			{
				// The box narrows by 40: Mr Ogle moves up 40, the frame moves right 40 and loses
				// 80 of width, and the label moves left 40 to offset the frame shift.
				float nAdjust = 40f;
				GuiItem pOgleItem = m_Gui.getItem(GUI_MR_OGLE, 0);
				Vec2D v = pOgleItem.getPosL();
				v.x += 0;
				v.y -= nAdjust;
				pOgleItem.setPosL(v);

				GuiItem pFrameItem = m_Gui.getItem(GUI_FRAME, 0);
				Vec2D v1 = pFrameItem.getPosL();
				v1.x += nAdjust;
				pFrameItem.setPosL(v1);
				Vec2D v2 = pFrameItem.getSizeL();
				v2.x -= nAdjust * 2;
				pFrameItem.setSizeL(v2);

				GuiItem pLabelItem = m_Gui.getItem(GUI_LBL_TEXT, 0);
				Vec2D v3 = pLabelItem.getPosL();
				v3.x -= nAdjust;
				pLabelItem.setPosL(v3);
			}

			// Do an adjust
			// With Mr Ogle, he's the exception, he'll be offset
			// he's not involved with the sizing at all
			GuiLabel pMessage = (GuiLabel)m_Gui.getItem(GUI_LBL_TEXT, 0);
			GuiItem pYesBtn = m_Gui.getItem(GUI_BTN_YES, 0);
			GuiItem pNoBtn = m_Gui.getItem(GUI_BTN_NO, 0);
			GuiItem pOKBtn = m_Gui.getItem(GUI_BTN_OK, 0);
		   float nSpriteScale = GlobalMembers.g_GameState.nSpriteScale;


		   // Layout starts at the No button's y, even when that button is hidden.
		   float nTop = pNoBtn.getPos().y;
			float nBottom;


		   float v4 = m_pFrame.getSize().y;

		   float v5 = pMessage.getPos().y;

		   float v6 = pMessage.getSize().y;
		   // nBottom is the margin below the message, kept when the frame is resized. Frame height
		   // 300, message y 150 and height 100 give 50.
		   nBottom = v4 - (v5 + v6);

			// Needful :)
			GuiItem[] aBtns = new GuiItem[] {pYesBtn, pNoBtn, pOKBtn};
			GuiItem[] aBtnsTouched = new GuiItem[3];
			int nTouchedCount = 0;
			float nTotalWidth = 0;
			for (int i = 0;i < 3;i++)
			{
				if ( !aBtns[i].getHidden())
				{
					nTotalWidth += aBtns[i].getSize().x;
					aBtnsTouched[nTouchedCount++] = aBtns[i];
				}
			}
			// Visible buttons have 10 * scale between them. Two 100-wide buttons at scale 1 give
			// 210.
			nTotalWidth += (nTouchedCount - 1) * 10 * nSpriteScale;

			// Start at top
			float nY = nTop;

			// Place the buttons
			if (m_bVertical)
			{
				// Vertical buttons are stacked in reverse order and centred, 5 * scale apart, with
				// 5 * scale more after the last.
				for (int i = nTouchedCount - 1;i >= 0;i--)
				{
					aBtnsTouched[i].setPos(new Vec2D(m_pFrame.getSize().x * 0.5f - aBtnsTouched[i].getSize().x * 0.5f, nY));
					nY += aBtnsTouched[i].getSize().y + 5 * nSpriteScale;
				}
				nY += 5 * nSpriteScale;
			}
			else
			{
				float nX = m_pFrame.getSize().x * 0.5f - nTotalWidth * 0.5f;
				for (int i = 0;i < nTouchedCount;i++)
				{
					aBtnsTouched[i].setPos(new Vec2D(nX, nY));
					nX += aBtnsTouched[i].getSize().x + 10 * nSpriteScale;
				}
				// The row height uses the Yes button even when only OK is shown.
				nY += pYesBtn.getSize().y + 10 * nSpriteScale;
			}

			// Place the label
			float nMsgHeight = pMessage.getTextHeight();
			// The label is sized to its text and placed below the buttons. The frame height
			// becomes buttons plus text plus nBottom.
			pMessage.setSize(new Vec2D(pMessage.getSize().x, nMsgHeight));
			pMessage.setPos(new Vec2D(pMessage.getPos().x, nY));
			nY += nMsgHeight + nBottom;

			// After the height changes, the frame is re-centred on its old centre.
			Vec2D vCenter = m_pFrame.getPos() + m_pFrame.getSize() * 0.5f;
			m_pFrame.setSize(new Vec2D(m_pFrame.getSize().x, nY));
			m_pFrame.setPos(vCenter - m_pFrame.getSize() * 0.5f);
		}

		/*!
		  \brief Trigger the event, by calling scene that owns us
		 
		  \param nSelection The ID of the button that got pressed
		*/
		protected void triggerEvent(int nSelection)
		{
			// Ownership is a right not a mandatory thing
			if (m_pOwner != null)
			{
				// A selection other than yes, no or OK notifies no one.
				if (nSelection == GUI_BTN_YES)
				{
					m_pOwner.guiEvent(GuiEventType.GUI_MESSAGEBOX_YES, m_pFrame);
				}
				else if (nSelection == GUI_BTN_NO)
				{
					m_pOwner.guiEvent(GuiEventType.GUI_MESSAGEBOX_NO, m_pFrame);
				}
				else if (nSelection == GUI_BTN_OK)
				{
					m_pOwner.guiEvent(GuiEventType.GUI_MESSAGEBOX_OK, m_pFrame);
				}
			}
		}
	}

}
