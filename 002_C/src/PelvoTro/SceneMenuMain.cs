/*
 * Runs the main menu scene. It shows the menu GUI over the shared background scene, decides from
 * build flags, language and profile flags which buttons are visible, enabled or greyed, and routes
 * button events to other scenes. Play fades the GuiFadeFrame out with the play button as its event
 * item, and the GUI_FRAME_OUT that comes back switches to the menuMode scene. Each update also
 * keeps the menu music playing and, once the frame has finished showing, pushes a one-time restore
 * popup driven by profile variables. Input is blocked while the frame animates out.
 */
using System;
using Microsoft.Xna.Framework;

namespace PelvoTro {

    public class SceneMenuMain : Scene {
        #region init, dispose and events
        /// <summary>
        /// All flags start cleared; RestoreSaveCallback sets m_bRestoreSyncPrompt later.
        /// </summary>
        public SceneMenuMain(string sName) : base(sName) {
            m_bRestoreSyncPrompt = false;
            m_nLastRestoreSyncTime = (int)0;
            m_bFMNewsShown = false;
        }

        public virtual void Dispose() {
        }
        #endregion

        #region GUI events
        public override bool mouseEvent(PtEvent e) {
            // The MrOgle item sees every pointer event first, by reference, before any gating.
            MrOgle pOgle = (MrOgle)m_Gui.getItem((int)GUI_MR_OGLE, (int)0);
            pOgle.globalMouseEvent(ref e);

            // Blocks input while the frame fades out, so no second button can fire during the
            // transition.
            if (m_pFrame.isAnimatingOut()) {
                return false;
            }
            if (base.mouseEvent(e)) {
                return true;
            }
            return false;
        }
        #endregion

        #region Standard scene stuff
        public override void showScene() {
            base.showScene();
            FCApp.unlockDefaults();

            // The frame and background must be fetched here, before regainFocus and update use
            // them.
            m_pFrame = (GuiFadeFrame)m_Gui.getItem((int)(GUI_FRAME), (int)0);

            m_pBg = (SceneBackground)GlobalMembers.g_pEng.getScene("background", false);
            m_pBg.setSkyColour(GlobalMembers.g_skyColour, true);
            m_pBg.setOffset(0.0f, 5.0f);
            m_pBg.update(15);

            // With a null old top, regainFocus skips the fade reset and only resets the background
            // offset and the shop button.
            regainFocus(null);

            if(GlobalMembers.g_GameState.bPositiveAction)
            {
                GlobalMembers.g_GameState.bPositiveAction = false;
            }
            // When neither the bot-intro-shown flag nor the bot-intro-gifted flag is set, the shop
            // button's visibility follows the SV_BOT_INTRO_SHOWN value read through VAR. If either
            // flag is set, the button is left as it is.
            if (!GlobalMembers.g_pProfile.getVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_SHOWN][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_INTRO_SHOWN, (int)0), false)
                && !GlobalMembers.g_pProfile.getVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_GIFTED][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_INTRO_GIFTED, (int)0), false))
            {
                GuiItem pBuffShopButton = m_Gui.getItem((int)(GUI_BTN_SHOP), (int)0);
                bool bBotIntroShow = GlobalMembers.g_pProfile.getVarB(GlobalMembers.VAR(SaveVars.SV_BOT_INTRO_SHOWN), false);

                if (bBotIntroShow)
                {
                    pBuffShopButton.setHidden(false);
                }
                else
                {
                    pBuffShopButton.setHidden(true);
                }
            }

            GuiButton pBtnLeaderboards = (GuiButton)m_Gui.getItem((int)GUI_BTN_LEADERBOARDS, (int)0);
            GuiButton pBtnAchievements = (GuiButton)m_Gui.getItem((int)GUI_BTN_ACHIEVEMENTS, (int)0);

            GuiItem pIconLeaderboard = m_Gui.getItem((int)GUI_ICON_LEADERBOARD, (int)0);
            GuiItem pIconAchievement = m_Gui.getItem((int)GUI_ICON_ACHIEVEMENT, (int)0);

            // For Russian text, both icons shrink to 80% and their labels are scaled to 0.8, then
            // resized to fit.
            if (GlobalMembers.mgrStrings.getStringsLang() == (int)(FMLangs.LANG_RU))
            {
                Vec2D vSize = pIconLeaderboard.getSize();
                vSize *= 0.8f;
                pIconLeaderboard.setSize(vSize);
                GuiLabel pLblLeader = (GuiLabel)m_Gui.getItem((int)GUI_LBL_LEADERBOARD, (int)0);
                pLblLeader.m_nScale = (float)0.8;
                pLblLeader.sizeToData(true);
                vSize = pIconAchievement.getSize();
                vSize *= 0.8f;
                pIconAchievement.setSize(vSize);
                GuiLabel pAddLabel = (GuiLabel)m_Gui.getItem((int)GUI_LBL_ACHIEVEMENTS, (int)0);
                pAddLabel.m_nScale = (float)0.8;
                pAddLabel.sizeToData(true);
            }

            // Trial builds grey out and disable both the leaderboard and the achievement buttons
            // and icons.
            if (GlobalMembers.USE_TRIAL_VERSION)
            {
                pBtnLeaderboards.enableGrayscale(true);
                pBtnLeaderboards.setEnabled(false);
                pBtnAchievements.enableGrayscale(true);
                pBtnAchievements.setEnabled(false);
                pIconLeaderboard.enableGrayscale(true);
                pIconLeaderboard.grayscale(true);
                pIconAchievement.enableGrayscale(true);
                pIconAchievement.grayscale(true);
            }
            else if (!GlobalMembers.USE_XBOX_SERVICE)
            {
                if (GlobalMembers.NONE_XBOX_LIVE)
                {
                    pBtnAchievements.enableGrayscale(false);
                    pBtnAchievements.setEnabled(true);
                    pIconAchievement.enableGrayscale(false);
                    pIconAchievement.grayscale(false);
                    pBtnLeaderboards.setHidden(true);
                    pIconLeaderboard.setHidden(true);
                }
                else
                {
                    pBtnLeaderboards.enableGrayscale(true);
                    pBtnLeaderboards.setEnabled(false);
                    pIconLeaderboard.enableGrayscale(true);
                    pIconLeaderboard.grayscale(true);
                }
            }
            // SIM_UPDATE_VER runs last, so it overrides the settings above and enables both
            // buttons and icons.
            if (GlobalMembers.SIM_UPDATE_VER)
            {
                pBtnAchievements.enableGrayscale(false);
                pBtnAchievements.setEnabled(true);
                pIconAchievement.enableGrayscale(false);
                pIconAchievement.grayscale(false);
                pBtnLeaderboards.enableGrayscale(false);
                pBtnLeaderboards.setEnabled(true);
                pIconLeaderboard.enableGrayscale(false);
                pIconLeaderboard.grayscale(false);
            }
            m_bFMNewsShown = false;
            GuiShadowLabel vip_success_debug = (GuiShadowLabel)m_Gui.getItem((int)(GUI_LBL_BUY), (int)0);
            // The buy label gets string 676 every time the scene is shown.
            vip_success_debug.setText(676);
            GuiItem pBtnBuy = m_Gui.getItem((int)(GUI_BTN_BUY), (int)0);
            // The buy button stays visible only in trial builds.
            if (!GlobalMembers.USE_TRIAL_VERSION)
            {
                pBtnBuy.setHidden(true);
            }
        }

        public override void hideScene() {
            base.hideScene();
        }

        public override void regainFocus(Scene pOldTop) {
            // Returning from any scene other than fmnews replays the frame's fade in, starting
            // from out. A null old top, as passed from showScene, skips this.
            if (pOldTop != null && String.Compare(pOldTop.m_sName, "fmnews") != 0)
            {
                m_pFrame.setOut();
                m_pFrame.fadeIn(null);
            }
            m_pBg.setOffset(0.0f, 5.0f);
            // Applies the same shop-button rule as showScene each time focus comes back.
            if (!GlobalMembers.g_pProfile.getVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_SHOWN][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_INTRO_SHOWN, (int)0), false)
                && !GlobalMembers.g_pProfile.getVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_GIFTED][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_INTRO_GIFTED, (int)0), false))
            {
                GuiItem pBuffShopButton = m_Gui.getItem((int)(GUI_BTN_SHOP), (int)0);
                bool bBotIntroShow = GlobalMembers.g_pProfile.getVarB(GlobalMembers.VAR(SaveVars.SV_BOT_INTRO_SHOWN), false);

                if (bBotIntroShow)
                {
                    pBuffShopButton.setHidden(false);
                }
                else
                {
                    pBuffShopButton.setHidden(true);
                }
            }
        }

        public override void guiEvent(GuiEventType type, GuiItem pItem) {
            // A message box confirmation sets ExitGame; the switch below still runs on the item's
            // ID.
            if (type == GuiEventType.GUI_MESSAGEBOX_YES)
            {
                GlobalMembers.ExitGame = true;
            }
            // The switch acts on the item's ID, whatever the event type.
            switch (pItem.getID())
            {
            case GUI_BTN_MORE:
                GlobalMembers.g_pEng.pushScene("stats", null, false); break;
            case GUI_BTN_PLAY:
                // Fades out with the play button as the event item, so the GUI_FRAME_OUT below
                // carries its ID.
                m_pFrame.fadeOut(pItem); break;
            case GUI_BTN_SHOP:

                {
                    // Opens the shop already set to the bots page.
                    SceneBuffShop pShop = (SceneBuffShop)GlobalMembers.g_pEng.pushScene("buffshop", null, false);
                    pShop.setShop(ShopType.SHOP_BOTS);
                }
                break;
            case GUI_BTN_BUY:

                {
                    // The trial flag is checked again after the unlock attempt. When it has
                    // cleared, the buy button hides, and achievements, plus leaderboards when the
                    // Xbox service is used, become enabled.
                    FCHelpers.UnlockFullVersion();
                }
                if (!GlobalMembers.USE_TRIAL_VERSION)
                {
                    GuiItem pItemBuy = m_Gui.getItem((int)(GUI_BTN_BUY), (int)0);
                    pItemBuy.setHidden(true);

                    if (GlobalMembers.USE_XBOX_SERVICE)
                    {
                        GuiButton pBtnLeaderboards = (GuiButton)m_Gui.getItem((int)GUI_BTN_LEADERBOARDS, (int)0);
                        pBtnLeaderboards.setEnabled(true);

                        GuiItem pIconLeaderboard = m_Gui.getItem((int)GUI_ICON_LEADERBOARD, (int)0);
                        pIconLeaderboard.grayscale(false);
                    }

                    GuiButton pBtnAchievements = (GuiButton)m_Gui.getItem((int)GUI_BTN_ACHIEVEMENTS, (int)0);
                    pBtnAchievements.setEnabled(true);

                    GuiItem pIconAchievement = m_Gui.getItem((int)GUI_ICON_ACHIEVEMENT, (int)0);
                    pIconAchievement.grayscale(false);
                }
                break;
            case GUI_BTN_LEADERBOARDS:

                {
                    // Trial builds show an OK message box with string 549 instead of the
                    // leaderboard.
                    if (GlobalMembers.USE_TRIAL_VERSION)
                    {
                        SceneMsgBox pScene = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
                        pScene.init(this, MsgType.MSGBOX_OK, (int)-1, 549, -1, -1, false);
                    }
                    else
                    {
                        SceneLeaderboard pLeaderboard = (SceneLeaderboard)GlobalMembers.g_pEng.pushScene("leaderboard", null, false);
                    }
                }
                break;
            case GUI_BTN_ACHIEVEMENTS:

                {
                    SceneAchievements pLeaderboard = (SceneAchievements)GlobalMembers.g_pEng.pushScene("achievements", null, false);
                }
                break;
            }

            // Frame-out events finish transitions: the play ID switches to menuMode and the
            // leaderboards ID to the leaderboard scene, both through setScene rather than
            // pushScene.
            if (type == GuiEventType.GUI_FRAME_OUT)
            {
                if (pItem.getID() == (int)GUI_BTN_PLAY)
                {
                    GlobalMembers.g_pEng.setScene("menuMode", null, false);
                }
                else if (pItem.getID() == (int)(GUI_BTN_LEADERBOARDS))
                {
                    GlobalMembers.g_pEng.setScene("leaderboard", null, false);
                }
            }
        }
        #endregion

        #region update and render
        public override void update(int nDT) {
            base.update(nDT);
            // The background advances even while this scene is inactive.
            m_pBg.update(nDT);
            if (!m_bActive) {
                return;
            }
            // Starts the game music again whenever nothing is playing.
            if (!GlobalMembers.mgrSound.isPlayingMp3())
            {
                GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
            }
            string[] cEventVar = GlobalMembers.VAR(SaveVars.SV_RESTORE_ASK);
            string[] cDoneVar = GlobalMembers.VAR(SaveVars.SV_RESTORE_ASK_DONE);
            // The restore prompt is wanted when SV_RESTORE_ASK is set and SV_RESTORE_ASK_DONE is
            // not.
            if (GlobalMembers.g_pProfile.getVarB(cEventVar[0], cEventVar[1], false) && !GlobalMembers.g_pProfile.getVarB(cDoneVar[0], cDoneVar[1], false))
            {
                string[] cSuggestVar = GlobalMembers.VAR(SaveVars.SV_RESTORE_DONE);
                // If a restore was already done, the prompt is marked done without being shown.
                if (GlobalMembers.g_pProfile.getVarB(cSuggestVar[0], cSuggestVar[1], false))
                {
                    string[] cDoneUpdateVar = GlobalMembers.VAR(SaveVars.SV_RESTORE_ASK_DONE);
                    GlobalMembers.g_pProfile.setVarB(cDoneUpdateVar[0], cDoneUpdateVar[1], true);
                }
                else
                {
                    // Otherwise it waits until the frame is fully shown and idle, marks the prompt
                    // done first so it is pushed only once, and then pushes restorePopup.
                    if (m_pFrame.isShowing() && m_pFrame.finishedAnim())
                    {
                        string[] kDoneVar = GlobalMembers.VAR(SaveVars.SV_RESTORE_ASK_DONE);
                        GlobalMembers.g_pProfile.setVarB(kDoneVar[0], kDoneVar[1], true);
                        GlobalMembers.g_pEng.pushScene("restorePopup", null, false);
                    }
                }
            }
        }

        public override void render(bool bTop) {
            helper.set2DViewport();
            // Draws when this scene is on top, and also when the fmnews scene is on top so the
            // menu stays visible behind it.
            bool bFMRender = (String.Compare(GlobalMembers.g_pEng.getTopScene().m_sName, "fmnews") == 0);
            if (!bTop && !bFMRender)
                return;

            base.render(bTop);
        }

        /// <summary>
        /// pPointer must be a SceneMenuMain; the prompt flag becomes true only when a profile was
        /// supplied.
        /// </summary>
        protected static void RestoreSaveCallback(CC_BinaryBlob_Class pBlob, object pPointer, Profile prof, uint nCCMemberId) {
            SceneMenuMain pThis = (SceneMenuMain)pPointer;
            pThis.m_bRestoreSyncPrompt = ((prof != null));
        }
        #endregion
        /// <summary>
        /// IDs used to look items up in m_Gui.
        /// </summary>
        public const int GUI_FRAME = (int)220186928;

        public const int GUI_BTN_SHOP = (int)17824532;

        public const int GUI_BTN_MORE = (int)17616621;

        public const int GUI_BTN_PLAY = (int)17720624;

        public const int GUI_MR_OGLE = (int)187895188;

        public const int GUI_BTN_LEADERBOARDS = (int)238076511;

        public const int GUI_BTN_ACHIEVEMENTS = (int)51756587;

        public const int GUI_BTN_BUY = (int)27747574;

        public const int GUI_LBL_BUY = (int)177530083;

        public const int GUI_ICON_LEADERBOARD = (int)223495877;

        public const int GUI_ICON_ACHIEVEMENT = (int)269359548;

        public const int GUI_LBL_LEADERBOARD = (int)110814894;

        public const int GUI_LBL_ACHIEVEMENTS = (int)252588041;

        protected Vec2D m_vGirlPos = new Vec2D(0.0f);

        /// <summary>
        /// Fetched in showScene and then used by mouseEvent, regainFocus, guiEvent and update.
        /// </summary>
        protected GuiFadeFrame m_pFrame;
        protected SceneBackground m_pBg;
        public SceneGame m_game;
        protected bool m_bRestoreSyncPrompt;
        protected int m_nLastRestoreSyncTime;
        protected bool m_bFMNewsShown;
    }
}
