/*
 * Shows a scrollable list of saved-game summaries and lets the player restore, back up or reset
 * the profile. getRestoreInfo fills m_restoreDeviceList with one RestoreDeviceInfo read from the
 * profile on disk, and setupDeviceScrollList turns each entry into a row in the scroll frame.
 * Button clicks open yes/no message boxes that carry the button's ID, and the YES reply comes back
 * through guiEvent under that same ID to run the action. setState switches which panels show, and
 * close() slides the frame out, after which the GUI_FRAME_OUT event pops the scene.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace PelvoTro
{
	/// <summary>
	/// Summary of one saved game shown as a list row: currency totals, owned bot count and games
	/// played, plus the device ID that addRestoreDevice uses to spot duplicates.
	/// </summary>
	public class RestoreDeviceInfo
	{
		public string m_sDeviceId;
		public string m_sDeviceName;
		public ulong m_nCash; 
		public ulong m_nBatteries;
		public ulong m_nPowerCrystals; 
		public int m_nTimeDiff;
		public int m_nBots;
		public int m_nGamesPlayed;
		public int m_nDeviceCount;
		public bool m_bCurrent;

		/// <summary>
		/// Resets every field in place so the object can be reused; afterwards isValid returns
		/// false.
		/// </summary>
		public void clear()
		{
			m_sDeviceId = "";
			m_sDeviceName = "";
			m_nCash = 0;
			m_nBatteries = 0;
			m_nPowerCrystals = 0;
			m_nTimeDiff = 0;
			m_nBots = 0;
			m_nGamesPlayed = 0;
			m_nDeviceCount = 0;
			m_bCurrent = false;
		}

		/// <summary>
		/// addRestoreDevice uses this both to reject new records and to skip empty slots while
		/// checking for duplicates.
		/// </summary>
		public bool isValid() { return (m_sDeviceId.Length > 0); }
	}

	public class SceneRestoreSave : Scene
	{
		/// <summary>
		/// IDs passed to getItem to find items in the scene layout or, for the row-level ones such
		/// as the background, labels and restore button, inside each row built by
		/// setupDeviceScrollList.
		/// </summary>
		public const int GUI_ITEM_BG = 191195005;
		public const int GUI_DIVIDER = 98761618;
		public const int GUI_IMG_COINS = 38926290;	
		public const int GUI_LBL_COINS = 200886816;
		public const int GUI_IMG_BATTERY = 123876407;
		public const int GUI_LBL_BATTERY = 60113349;
		public const int GUI_IMG_CRYSTAL = 272029059;
		public const int GUI_LBL_CRYSTAL = 93560641;
		public const int GUI_LBL_BOTS = 252449276;	
		public const int GUI_LBL_GAMES_PLAYED = 90941374;
		public const int GUI_LBL_GAMES_PLAYED_VALUE = 271331453;
		public const int GUI_LBL_DEVICE = 64811122;
		public const int GUI_BTN_RESTORE = 165408975;
		public const int GUI_CURRENT_TITLE = 129848630;
		public const int GUI_LBL_CURRENT_TITLE = 193652459;
		public const int GUI_FRAME = 220186928;
		public const int GUI_TITLE = 236487047;
		public const int GUI_DETAILS = 215170926;
		public const int GUI_MESSAGE_BG = 121791263;
		public const int GUI_FRAME_SCROLL = 78898198;
		public const int GUI_LBL_TITLE = 220843750;
		public const int GUI_LOADING = 121073054;
		public const int GUI_LBL_SYNC_DESCRIPTION = 34026407;
		public const int GUI_USER_INVALID = 89207909;
		public const int GUI_BTN_BACKUP = 9737692;
		public const int GUI_BTN_BACK = 17205579;
		public const int GUI_BTN_RESET = 34152434;

		/// <summary>
		/// Last state accepted by setState; guiEvent checks it for RS_CLOSING so that an OK reply
		/// arriving while closing finishes the close.
		/// </summary>
		protected RestoreSaveState m_eState;
		protected GuiSlideFrame	m_pFrame;
		protected GuiScrollFrame m_pScroll;
		/// <summary>
		/// Free GUI ID reserved in showScene and given to each new row on creation, before setID
		/// replaces it with the row index.
		/// </summary>
		protected int m_nItemId;	// wp7 only
		/// <summary>
		/// Number of filled entries at the front of m_restoreDeviceList; every loop over the list
		/// and the restore-button bounds check stop at it.
		/// </summary>
		protected int m_restoreDeviceCount;
		/// <summary>
		/// Row picked by the last restore click, or -1 when none; the YES handler checks it against
		/// m_restoreDeviceCount again before acting.
		/// </summary>
		protected int m_selectDeviceIndex;
		/// <summary>
		/// Slots start null; getRestoreInfo stores a new record at index 0 and addRestoreDevice
		/// appends at m_restoreDeviceCount, which must stay below this length.
		/// </summary>
		protected RestoreDeviceInfo[] m_restoreDeviceList = new RestoreDeviceInfo[3];	// max of 3 saves allowed

		public SceneRestoreSave(string sName)
			:base(sName)
		{
			// All slots are still null here, so this only zeroes the count.
			clearRestoreDevices();
			m_nItemId = 0;
			m_selectDeviceIndex = -1;
		}

		public override void showScene()
		{
			base.showScene();
			// When the frame reports GUI_FRAME_IN, guiEvent loads the profile summary and builds
			// the rows.
			m_pFrame = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME);
			m_pFrame.slideIn(null);

			m_pScroll = (GuiScrollFrame)m_Gui.getItem(GUI_FRAME_SCROLL);
			// The offset grows with sprite scale, e.g. a scale of 2 gives -12.
			m_pScroll.setIndicatorOffset(-(6f * GlobalMembers.g_GameState.nSpriteScale));
			m_pScroll.lockAxes(true, false);
			m_pScroll.scrollTo(new Vec2D(m_pScroll.getMinScrollOffset(0), m_pScroll.getMinScrollOffset(1)));

			// One ID reserved for the row containers that setupDeviceScrollList creates later.
			m_nItemId = m_Gui.getFreeIds(1);

			GuiButton pResetButton = (GuiButton)m_Gui.getItem(GUI_BTN_RESET);
			Vec2D vResetButtonPos = pResetButton.getPos();
			Vec2D vResetButtonSize = pResetButton.getSize();
			GuiButton pBackupButton = (GuiButton)m_Gui.getItem(GUI_BTN_BACKUP);
			Vec2D vBackupButtonPos = pBackupButton.getPos();
			Vec2D vBackupButtonSize = pBackupButton.getSize();

			// Change up positions of buttons
			Vec2D vSize = new Vec2D(vResetButtonSize[0] + vBackupButtonSize[0], vResetButtonSize[1]);
			// Centres reset and backup as a pair: total width is both widths plus the gap, e.g.
			// widths 100 and 120 with 32 padding give 252, so on an 800-wide screen reset sits at
			// x 274 and backup at 274 + 100 + 32 = 406.
			float fPadding = 32.0f;
			vSize[0] += fPadding;
			float fScreenWidth = GlobalMembers.g_pEng.getScreenWidth(false);

			// Set the positions of the buttons
			vResetButtonPos[0] = (fScreenWidth - vSize[0]) * 0.5f;
			vBackupButtonPos[0] = vResetButtonPos[0] + vResetButtonSize[0] + fPadding;
			pResetButton.setPosL(vResetButtonPos);
			pBackupButton.setPosL(vBackupButtonPos);

			// start in the waiting state
			setState(RestoreSaveState.RS_WAITING_USER);
			
			// Hidden because the hardware back press is handled in update, which raises a click on
			// this same button.
			m_Gui.getItem(GUI_BTN_BACK).setHidden(true);	// don't need to handle back button normally
		}

		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			// For message-box events this is the ID the box was initialised with, which the YES
			// and OK branches compare against button IDs.
			int id = pItem.getID();
			if (type == GuiEventType.GUI_BTN_CLICK)
			{
				if (id == GUI_BTN_BACK)
				{
					close();
				}
				else if (id == GUI_BTN_RESTORE)
				{
					// Maps the clicked button to the row it belongs to; an index outside the
					// filled entries opens no box.
					int nInstance = m_Gui.getInstance(pItem, 0);
					if ((nInstance >= 0) && (nInstance < m_restoreDeviceCount))
					{
						m_selectDeviceIndex = nInstance;

						SceneMsgBox pMsgBoxScene = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
						// The button ID goes in as the box's ID, so the YES reply is handled below
						// under the same ID.
						pMsgBoxScene.init(this, MsgType.MSGBOX_YESNO, id, 588, -1, -1, false);
					}
				}
				else if (id == GUI_BTN_BACKUP)
				{
					SceneMsgBox pMsgBoxScene = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
					pMsgBoxScene.init(this, MsgType.MSGBOX_YESNO, id, 100, -1, -1, false);
				}
				else if (id == GUI_BTN_RESET)
				{
					SceneMsgBox pMsgBoxScene = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
					pMsgBoxScene.init(this, MsgType.MSGBOX_YESNO, id, 583, -1, -1, false);
				}
			}
			else if (type == GuiEventType.GUI_MESSAGEBOX_OK)
			{
				// OK after a backup only dismisses the info box; the scene stays open.
				if (id == GUI_BTN_BACKUP)
				{
				}
				else if (m_eState == RestoreSaveState.RS_CLOSING)
				{
					// Reached when an OK arrives after close() has set RS_CLOSING.
					close();
				}
			}
			else if (type == GuiEventType.GUI_MESSAGEBOX_YES)
			{
				if (id == GUI_BTN_RESTORE)
				{
					// Checked again in case the list changed while the box was open; the restored
					// data comes from the profile loaded below, not from the list entry.
					if ((m_selectDeviceIndex >= 0) && (m_selectDeviceIndex < m_restoreDeviceCount))
					{
						// First restore to the new profile from the backup
						Profile prof = new Profile();
						// Reads the save files into a separate Profile first; restoreFromProfile
						// then copies it into the global profile and saveAll writes the result, so
						// saving before the copy would write the unrestored data.
						prof.loadSys(true);		// open original as valid file
						prof.loadProfile(true);	// open original as valid file
						GlobalMembers.g_pProfile.restoreFromProfile(prof);
						GlobalMembers.g_pProfile.saveAll();		// save to new to hard drive
						
						// Then go to the wait screen and show the user message box
						setState(RestoreSaveState.RS_WAITING_USER);

						SceneMsgBox pMsgBoxScene = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
						pMsgBoxScene.init(this, MsgType.MSGBOX_OK, id, 596, -1, -1, false);
					}
				}
				else if (id == GUI_BTN_BACKUP)
				{
					setState(RestoreSaveState.RS_WAITING_USER);
					// Marks in the global profile that a backup exists before the files are
					// copied.
					GlobalMembers.g_pProfile.setVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_HAS_BACKUP][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_HAS_BACKUP][1], true);
					
					// The profile file names carry the active member ID, e.g. member 2 gives
					// prof_2.sav and prof_history_2.sav.
					FMCryptFile fmc = new FMCryptFile(GlobalMembers.pProfileKey);
					// Backup SYS file
					fmc.backup("sys.sav", true);

					// Backup profile file
					string sProfileFile = String.Format("prof_{0}.sav", GlobalMembers.g_nActiveMemberId);
					fmc.backup(sProfileFile, true);
					
					// Backup profile history file
					string sProfileHistoryFile = String.Format("prof_history_{0}.sav", GlobalMembers.g_nActiveMemberId);
					fmc.backup(sProfileHistoryFile, true);

					// Rebuilds the summary row from the profile on disk after the copy.
					getRestoreInfo();				// refresh backup info
					
					SceneMsgBox pMsgBoxScene = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
					pMsgBoxScene.init(this, MsgType.MSGBOX_OK, id, 102, -1, -1, false);
				}
				else if (id == GUI_BTN_RESET)
				{
					// Resets and saves at once; no confirmation box follows this reply.
					GlobalMembers.g_pProfile.resetOriProfile();
					GlobalMembers.g_pProfile.saveAll();
				}
			}
			else if (type == GuiEventType.GUI_FRAME_IN)
			{
				// The list is filled only once the frame has finished sliding in.
				getRestoreInfo();
			}
			else if (type == GuiEventType.GUI_FRAME_OUT)
			{
				// The slide-out started by close() has finished, so the scene is removed.
				GlobalMembers.g_pEng.popScene();
			}
		}

		protected void getRestoreInfo()
		{
			// Volumes are read before the temporary Profile is created and written back after, so
			// any change its creation makes to the sound manager's volumes is undone.
			float mp3Volume = GlobalMembers.mgrSound.getMp3Volume();
			float soundVolume = GlobalMembers.mgrSound.getSoundVolume();
			
			string sProfileFile = String.Format("prof_{0}.sav", GlobalMembers.g_nActiveMemberId);
			
			Profile tempProfile = new Profile();
			GlobalMembers.mgrSound.setMp3Volume(mp3Volume);
			GlobalMembers.mgrSound.setSoundVolume(soundVolume);
			// Loads the on-disk profile into this temporary copy; the global profile is not
			// touched.
			tempProfile.loadProfile(true);

			RestoreDeviceInfo currentDevice = new RestoreDeviceInfo();	// this is the restore

			// Values missing from the profile fall back to the default of 0 passed to each getVar
			// call.
			currentDevice.clear();
			string[] pCash = GlobalMembers.VAR(SaveVars.SV_CASH);
			currentDevice.m_nCash = tempProfile.getVarL(pCash[0], pCash[1], 0);
			string[] pBattery = GlobalMembers.VAR(SaveVars.SV_BATTERIES);
			currentDevice.m_nBatteries = tempProfile.getVarL(pBattery[0], pBattery[1], 0);
			string[] pCrystal = GlobalMembers.VAR(SaveVars.SV_POWERCRYSTALS);
			currentDevice.m_nPowerCrystals = tempProfile.getVarL(pCrystal[0], pCrystal[1], 0);
			int nBots = 0;
			// Counts owned bots as the buff-level slots 0 to 13 present in the profile; e.g. only
			// slots 0, 3 and 7 present give 3.
			for (int i=0; i < 14; i++)
			{
				string[] pBuff = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_LEVEL, i);
				bool bValid = tempProfile.isValid(pBuff[0], pBuff[1]);		// See if we have these bots...
				if (bValid) 
					nBots++;
			}
			currentDevice.m_nBots = nBots;
			string[] pGamesPlayed = GlobalMembers.VAR(SaveVars.SV_GAMES_PLAYED);
			currentDevice.m_nGamesPlayed = tempProfile.getVarI(pGamesPlayed[0], pGamesPlayed[1], 0);

			// The list is reset to this single entry each time, replacing slot 0; addRestoreDevice
			// is bypassed, so the empty device ID does not block it.
			m_restoreDeviceCount = 1; // Add current device info
			m_restoreDeviceList[0] = currentDevice; // set current to current for our purposes
			
			setupDeviceScrollList();
		}

		protected void setState(RestoreSaveState eState)
		{
			// All five items must exist, otherwise the call returns without changing m_eState.
			GuiItem pBackupButton = m_Gui.getItem(GUI_BTN_BACKUP);
			GuiItem pLoadingItem = m_Gui.getItem(GUI_LOADING);
			GuiItem pDetailsItem = m_Gui.getItem(GUI_DETAILS);
			GuiLabel pSyncLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_SYNC_DESCRIPTION);
			GuiLabel pInvalidUser = (GuiLabel)m_Gui.getItem(GUI_USER_INVALID);
			if ((pBackupButton == null) || (pLoadingItem == null) || (pDetailsItem == null) || (pSyncLabel == null) || (pInvalidUser == null))
				return;

			// States with no case here, such as RS_CLOSING, change no visibility but are still
			// stored.
			switch (eState)
			{
				case RestoreSaveState.RS_WAITING_SYNC:
					pBackupButton.setHidden(true);
					pLoadingItem.setHidden(false);
					pDetailsItem.setHidden(true);
					pInvalidUser.setHidden(true);
					pSyncLabel.setText(599);
					break;

				// Leaves the sync label's text as the previous state set it.
				case RestoreSaveState.RS_WAITING_USER:
					pBackupButton.setHidden(false);
					pLoadingItem.setHidden(true);
					pDetailsItem.setHidden(false);
					pInvalidUser.setHidden(true);
					break;

				case RestoreSaveState.RS_RESTORING:
					pBackupButton.setHidden(true);
					pLoadingItem.setHidden(false);
					pDetailsItem.setHidden(true);
					pInvalidUser.setHidden(true);
					pSyncLabel.setText(585);
					break;

				case RestoreSaveState.RS_BACKING_UP:
					pBackupButton.setHidden(true);
					pLoadingItem.setHidden(false);
					pDetailsItem.setHidden(true);
					pInvalidUser.setHidden(true);
					pSyncLabel.setText(99);
					break;

				// Error states bring back the backup button and show their message in the
				// invalid-user label instead of the details.
				case RestoreSaveState.RS_NO_DEVICE_ERROR:
					pBackupButton.setHidden(false);
					pLoadingItem.setHidden(true);
					pDetailsItem.setHidden(true);
					pInvalidUser.setHidden(false);
					pInvalidUser.setText(595);
					break;

				case RestoreSaveState.RS_CONNECT_ERROR:
					pBackupButton.setHidden(false);
					pLoadingItem.setHidden(true);
					pDetailsItem.setHidden(true);
					pInvalidUser.setHidden(false);
					pInvalidUser.setText(591);		// attach error message to labels
					break;
			}

			m_eState = eState;
		}

		public override void update(int nDT)
		{
			// The flag is cleared before handling so one press closes the scene only once.
			if (GlobalMembers.g_bHandleBackButton)
			{
				GlobalMembers.g_bHandleBackButton = false;
				guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_BACK));
			}
			base.update(nDT);
		}
		
		protected void setupDeviceScrollList()
		{
			float fSpriteScale = GlobalMembers.g_GameState.nSpriteScale;
			Vec2D vOffset = new Vec2D(0,0);
			GuiScrollFrame pList = (GuiScrollFrame)m_Gui.getItem(GUI_FRAME_SCROLL);
			// Old rows go first so a refresh after a backup does not duplicate them.
			pList.removeAllChildren();

			// now add in the right amount of children
			for (int i=0; i < m_restoreDeviceCount; i++)
			{
				// Each row is placed at vOffset, which moves down by the row's height after it is
				// built, so row 0 sits at y 0 and row 1 at minus row 0's height.
				GuiItem pNewItem = new GuiItem(this, m_nItemId, null, vOffset, new Vec2D(1.0f, 1.0f), GuiItemAlign.GUI_ALIGN_BL);	// always bottom left
				pNewItem.loadLayout("restoreSave_item");
				pList.addChild(pNewItem);

				GuiItem pBg = pNewItem.getItem(GUI_ITEM_BG);
				GuiItem pCoinLabel = pNewItem.getItem(GUI_LBL_COINS);
				GuiItem pRestoreButton = pNewItem.getItem(GUI_BTN_RESTORE);
				GuiItem pDivider = pNewItem.getItem(GUI_DIVIDER);
				GuiItem pCurrentTitle = pNewItem.getItem(GUI_CURRENT_TITLE);

				pDivider.setHidden(true);
				pCurrentTitle.setHidden(true);

				// The background stretches to the coin label's top edge plus 5 scaled pixels and
				// the restore button is centred on it; e.g. label y 40, height 20, scale 2 give
				// 70, and a 30-high button goes to y 20.
				pBg.setSize(new Vec2D(pBg.getSize()[0], pCoinLabel.getPos()[1] + pCoinLabel.getSize()[1] + 5 * fSpriteScale));
				pRestoreButton.setPos(new Vec2D(pRestoreButton.getPos()[0], pBg.getSize()[1] * 0.5f - pRestoreButton.getSize()[1] * 0.5f));

				// update each record within pNewItem (the container for child items)
				GuiItem pBgTemp = pNewItem.getItem(GUI_ITEM_BG);
				// The container takes the background's size so the vOffset step and the scroll
				// area use it.
				pNewItem.setSize(pBgTemp.getSize());	// must resize the pNewItem background to the child image
				GuiLabel pLblCoins = (GuiLabel)pNewItem.getItem(GUI_LBL_COINS);
				// g_tmpWide is one shared buffer, so each value is read with ToString before the
				// next formatNumber overwrites it.
				GlobalMembers.g_tmpWide.formatNumber(m_restoreDeviceList[i].m_nCash, false);
				pLblCoins.setText(GlobalMembers.g_tmpWide.ToString());

				GuiLabel pLblBatteries = (GuiLabel)pNewItem.getItem(GUI_LBL_BATTERY);
				GlobalMembers.g_tmpWide.formatNumber(m_restoreDeviceList[i].m_nBatteries, false);
				pLblBatteries.setText(GlobalMembers.g_tmpWide.ToString());

				GuiLabel pLblCrystals = (GuiLabel)pNewItem.getItem(GUI_LBL_CRYSTAL);
				GlobalMembers.g_tmpWide.formatNumber(m_restoreDeviceList[i].m_nPowerCrystals, false);
				pLblCrystals.setText(GlobalMembers.g_tmpWide.ToString());

				GuiLabel pLblBots = (GuiLabel)pNewItem.getItem(GUI_LBL_BOTS);
				GlobalMembers.g_tmpWide.formatNumber(m_restoreDeviceList[i].m_nBots, false);
				pLblBots.setText(GlobalMembers.mgrStrings.formatString(587, GlobalMembers.g_tmpWide.ToString(), null, null));
				
				GuiLabel pLblGamesPlayed = (GuiLabel)pNewItem.getItem(GUI_LBL_GAMES_PLAYED);
				pLblGamesPlayed.setText(GlobalMembers.mgrStrings.getString(659));
				GuiLabel pLblGamesPlayedValue = (GuiLabel)pNewItem.getItem(GUI_LBL_GAMES_PLAYED_VALUE);
				GlobalMembers.g_tmpWide.formatNumber(m_restoreDeviceList[i].m_nGamesPlayed, false);
				pLblGamesPlayedValue.setText(GlobalMembers.g_tmpWide.ToString());

				GuiLabel pLblDevice = (GuiLabel)pNewItem.getItem(GUI_LBL_DEVICE);
				pLblDevice.setHidden(true);	// we don't need to show the device

				// stack each item below the previous one
				vOffset[1] -= pNewItem.getSize()[1];

				// The row ID becomes its list index, replacing m_nItemId.
				pNewItem.setID(i);	// set this to the instance for later reference
			}

			// Recomputed only after every row is added; m_pScroll is the same GUI_FRAME_SCROLL
			// item as pList.
			pList.recalcScrollArea();
			pList.scrollTo(new Vec2D(m_pScroll.getMinScrollOffset(0), m_pScroll.getMinScrollOffset(1)));
		}

		protected void close()
		{
			// The GUI_FRAME_OUT event at the end of the slide pops the scene, and RS_CLOSING makes
			// a pending OK reply call close again.
			m_pFrame.slideOut(null);
			setState(RestoreSaveState.RS_CLOSING);
		}	

		protected bool addRestoreDevice(ref RestoreDeviceInfo deviceinfo)
		{
			// Returns false and leaves the list unchanged for records without a device ID.
			if (!deviceinfo.isValid())
				return false;

			// If this device is already in the list bail out
			for (int i=0; i < m_restoreDeviceCount; i++)
			{
				// A matching device ID counts as a duplicate; invalid existing entries are
				// skipped.
				if (m_restoreDeviceList[i].isValid() && m_restoreDeviceList[i].m_sDeviceId == deviceinfo.m_sDeviceId)
					return false;
			}

			// add in the item to the restore list
			m_restoreDeviceList[m_restoreDeviceCount] = deviceinfo;
			m_restoreDeviceCount++;
			return true;
		}

		protected void clearRestoreDevices()
		{
			// The bound matches the array length; entries are cleared in place and stay allocated.
			for (int i=0; i < 3; i++)
			{
				if (m_restoreDeviceList[i] != null)
					m_restoreDeviceList[i].clear();
			}
			m_restoreDeviceCount = 0;
		}
	}
}
