using System;

namespace PelvoTro
{
	/*!
	  \brief Tells the player what the last game unlocked (a new mode or mothership)

	  Pushed by the stage over screen, which carries on when this pops.
	  The news is shown in the message box; OK goes back.
	*/
	public class SceneUnlock : Scene
	{
		public SceneUnlock(string sName) : base(sName)
		{
			m_Gui.disableSaveLoad(true);
		}

		/*!
		  \brief Show the unlock

		  \param nType Mode or mothership
		  \param sName Name of what was unlocked
		*/
		public void init(UnlockType nType, string sName)
		{
			int nText = (nType == UnlockType.UNLOCK_MODE) ? TextIDs.TEXT_MODE_UNLOCKED : TextIDs.TEXT_MOTHERSHIP_UNLOCKED;

			// The unlock type is passed on as the message box ID, and sName fills the placeholder
			// in the chosen text.
			SceneMsgBox pMsgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
			pMsgBox.init(this, MsgType.MSGBOX_OK, (int)nType, GlobalMembers.mgrStrings.formatString(nText, sName, null, null));
		}

		//-----------------------------------------------------------------------------
		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			if (type == GuiEventType.GUI_MESSAGEBOX_OK)
			{
				// Only OK is handled here. It pops the scene and returns to whatever pushed this
				// one.
				GlobalMembers.g_pEng.popScene();
			}
		}
	}
}
