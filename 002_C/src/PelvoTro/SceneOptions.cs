/*
 * Runs the options scene. Two sliders set the sound-effect and music volumes, and buttons reset
 * tutorial tips, open the restore-save scene, open a widget menu or go back. Each leaving action
 * slides the GuiSlideFrame out with the clicked item as its event item, and the GUI_FRAME_OUT that
 * returns decides what happens next. Slider changes are written to the sound manager and the
 * profile right away, while a tutorial reset is only flagged in guiEvent and carried out in the
 * next update. update also turns the global back-button flag into a back click and keeps both
 * sliders in step with the sound manager.
 */
namespace PelvoTro {
    public class SceneOptions : Scene
    {
        public SceneOptions(string sName)
            : base(sName) {
            m_pFrame = null;
        }

        public override void showScene() {
            base.showScene();
            // m_pSlider is reused here and ends up holding the music slider, which update reads.
            m_pSlider = (GuiSlider)m_Gui.getItem((int)(GUI_SLIDER_SFX), (int)0);
            m_pSlider.setSliderPercent(GlobalMembers.mgrSound.getSoundVolume());
            m_pSlider = (GuiSlider)m_Gui.getItem((int)(GUI_SLIDER_MUSIC), (int)0);
            m_pSlider.setSliderPercent(GlobalMembers.mgrSound.getMp3Volume());
            m_pFrame = (GuiSlideFrame)m_Gui.getItem((int)(GUI_FRAME), (int)0);
            m_pFrame.slideIn(null);
            m_bResetTips = false;
            m_bRestartGame = false;
            // When a game is running, the back button is shifted 40 units right.
            if (GlobalMembers.g_pEng.getScene("game", false).m_bActive)
            {
                GuiItem pBackButton = m_Gui.getItem((int)(GUI_BTN_BACK), (int)0);
                Vec2D vPointPos = pBackButton.getPosL();
                vPointPos.x += 40.0f;
                pBackButton.setPosL(vPointPos);
            }
            
            // With a null old top, regainFocus only sets up the background and the restore button.
            regainFocus(null);

            FCHelpers.setButtonSound(this, (int)(GUI_BTN_BACK), SoundConstant.SND_CANCEL);

            // The back button is hidden, but the back-button flag handled in update still sends
            // its click.
            m_Gui.getItem((int)(GUI_BTN_BACK), (int)0).setHidden(true);
        }

        public override void hideScene() {
            base.hideScene();
        }

        public override void regainFocus(Scene pOldTop) {
            m_pBg = (SceneBackground)GlobalMembers.g_pEng.getScene("background", false);
            // The background is adjusted only when that scene is active.
            if (m_pBg.m_bActive)
            {
                m_pBg.setSkyColour(GlobalMembers.g_skyColour);
                m_pBg.setOffset(0.7f, 5.0f);
            }

            GuiButton pBtnSave = (GuiButton)m_Gui.getItem((int)GUI_BTN_RESTORESAVE, (int)0);
            // Resets the restore button to opaque white before its state is set.
            pBtnSave.setColour(new PColour(1.0f, 1.0f, 1.0f, 1.0f));
            // Restoring a save is allowed only when no game is running and the build is not a
            // trial; otherwise the button is greyed and disabled.
            if (!GlobalMembers.g_pEng.getScene("game", false).m_bActive)
            {
                if (GlobalMembers.USE_TRIAL_VERSION)
                {
                    pBtnSave.enableGrayscale(true);
                    pBtnSave.setEnabled(false);
                }
                else
                {
                    pBtnSave.enableGrayscale(false);
                    pBtnSave.setEnabled(true);
                }
            }
            else
            {
                pBtnSave.enableGrayscale(true);
                pBtnSave.setEnabled(false);
            }
        }

        public override bool mouseEvent(PtEvent e) {
            MrOgle pOgle = (MrOgle)m_Gui.getItem((int)GUI_MR_OGLE, (int)0);
            pOgle.globalMouseEvent(ref e);

            // Ignores input while the frame slides out.
            if (m_pFrame.isAnimatingOut())
            {
                return false;
            }

            return base.mouseEvent((PtEvent)e);
        }
        public override void guiEvent(GuiEventType type, GuiItem pItem)
        {
            int nID = pItem.getID();

            if (type == GuiEventType.GUI_BTN_CLICK)
            {
                // Only sets a flag; update does the actual reset.
                if (nID == (int)GUI_RESET_TUTORIALS)
                {
                    m_bResetTips = true;
                }
                else if (nID == (int)GUI_BTN_BACK)
                {
                    m_pFrame.slideOut(pItem);
                }
                else if (nID == (int)GUI_WIDGET)
                {
                    // The widget menu is delayed here and shown again once the frame has slid out.
                    GuiFMWidget pWidget = (GuiFMWidget)m_Gui.getItem((int)GUI_WIDGET, (int)0);
                    pWidget.delayMenu();
                    m_pFrame.slideOut(pItem);
                }
                else if (nID == (int)GUI_BTN_RESTORESAVE)
                {
                    m_pFrame.slideOut(pItem);
                }
                  
            }
            else if (type == GuiEventType.GUI_SLIDER_DRAGGING || type == GuiEventType.GUI_SLIDER_RELEASE)
            {
                // Dragging and releasing both apply the value live.
                GuiSlider pSlider = (GuiSlider)pItem;
                float nPercent = pSlider.getSliderPercent();
                int nSliderID = pSlider.getID();
                if(nSliderID == GUI_SLIDER_MUSIC)
                {
                    GlobalMembers.mgrSound.setMp3Volume(nPercent);
                    GlobalMembers.g_pProfile.setVarF(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_VOL_MUSIC][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_VOL_MUSIC][1], nPercent);
                    // Raising the music above 0 while user music plays pauses that music and
                    // resumes the game mp3.
                    if(nPercent > 0.0f && GlobalMembers.mgrSound.isPlayingUserMusic())
                    {
                        GlobalMembers.mgrSound.pauseUserMusic();
                        GlobalMembers.mgrSound.resumeMp3();
                    }
                }
                else if(nSliderID == GUI_SLIDER_SFX)
                {
                    GlobalMembers.mgrSound.setSoundVolume(nPercent);
                    GlobalMembers.g_pProfile.setVarF(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_VOL_SFX][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_VOL_SFX][1], nPercent);
                    // On release, plays a button sound as a sample of the new level.
                    if(type == GuiEventType.GUI_SLIDER_RELEASE)
                    {
                        GlobalMembers.mgrSound.play(SoundConstant.SND_BUTTON, false);
                    }
                }
                
                 // The profile is saved on every drag event, not only on release.
                 GlobalMembers.g_pProfile.save("sy"); 
                
            }
            else if(type == GuiEventType.GUI_FRAME_OUT)
            {
                 // Back pops this scene.
                 if (nID == (int)(GUI_BTN_BACK))
                 {
                     GlobalMembers.g_pEng.popScene();
                 }
                 else if(nID == (int)GUI_WIDGET)
                 {
                     GuiFMWidget pWidget = (GuiFMWidget)m_Gui.getItem((int)GUI_WIDGET, (int)0);
                     pWidget.showMenu();
                     m_pFrame.slideIn(null);
                 }
                 else if (nID == (int)GUI_BTN_RESTORESAVE)
                 {
                     // Pushes restoreSave and slides the frame back in, so it is shown on return.
                     GlobalMembers.g_pEng.pushScene("restoreSave", (byte[])null);
                     m_pFrame.slideIn(null);
                 }
            }
            else if (type == GuiEventType.GUI_MESSAGEBOX_YES)
            {
                // A yes answer resets the tips and also restarts the game.
                if (nID == (int)GUI_RESET_TUTORIALS)
                {
                    m_bResetTips = true;
                    m_bRestartGame = true;
                }
            }
        }

        public override void render(bool bTop) {
            helper.set2DViewport();

            // Draws only when this scene is on top.
            if (!bTop)
                return;
            base.render(bTop);
        }

        public override void update(int nDT) {
            // Consumes the global back flag and treats it as a click on the back button before the
            // base update.
            if (GlobalMembers.g_bHandleBackButton)
            {
                GlobalMembers.g_bHandleBackButton = false;
                guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem((int)GUI_BTN_BACK, (int)0));
            }

            base.update(nDT);

            if (!m_bActive)
                return;

            if(m_pBg.m_bActive)
            {
                m_pBg.update(nDT);
            }

            // check mgr value
            float nPercent = m_pSlider.getSliderPercent();
            // The music slider eases toward the mp3 volume at 0.003 per ms, e.g. 0.048 per 16 ms
            // update.
            MathHelpers.match(ref nPercent, GlobalMembers.mgrSound.getMp3Volume(), (float)nDT*0.003f);

            m_pSlider.setSliderPercent(nPercent);

            // The SFX slider snaps straight to the sound volume.
            nPercent = GlobalMembers.mgrSound.getSoundVolume();
            GuiSlider pSoundSlider = (GuiSlider)m_Gui.getItem((int)GUI_SLIDER_SFX, (int)0);
            pSoundSlider.setSliderPercent(nPercent);

            // reset
            if(m_bResetTips)
            {
                m_bResetTips = false;

                // Clears the tip flag for each PlaneCast index below CAST_NUM, then each
                // bot-intro-shown flag and the bot-intro message counter.
                for(int i=0; i<(int)(PlaneCast.CAST_NUM); i++)
                {
                    GlobalMembers.g_pProfile.setVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_TIP][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_TIP, i), false);
                }

                for(int i=0; i<(int)(IntroType.NUM_INTROS); i++)
                {
                    GlobalMembers.g_pProfile.setVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_SHOWN][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_BOT_INTRO_SHOWN, i), false);
                }

                GlobalMembers.g_pProfile.setVarI(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_MSGNO][0], GlobalMembers.g_pSaveNames[(int)SaveVars.SV_BOT_INTRO_MSGNO][1], (int)0);


                if(m_bRestartGame)
                {
                    // A game that is not yet over is scored before the restart.
                    if (!GlobalMembers.g_GameState.bOver)
                    {
                        GlobalMembers.g_pProfile.scoreLevel();
                    }
                    
                    // g_tmpStr gets the current mode's debug name plus |options_tip_restart, then
                    // the loading image is saved and the game restarts.
                    GlobalMembers.g_tmpStr = "" + GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName + "|options_tip_restart";
                    SceneGame pSceneGame = (SceneGame)GlobalMembers.g_pEng.getScene("game", false);
                    GlobalMembers.g_pEng.saveLoadingImg();
                    pSceneGame.restartGame();
                }
                else
                {
                    // Without a restart, an OK message box shows string 554.
                    SceneMsgBox msgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", (byte[])null);
                    msgBox.init(this, MsgType.MSGBOX_OK, (int)-1, GlobalMembers.mgrStrings.getString(554));
                }
            }
        }

         /// <summary>
         /// Fetched in showScene; slideIn, slideOut and isAnimatingOut drive the transitions.
         /// </summary>
         protected GuiSlideFrame m_pFrame;
         /// <summary>
         /// Holds the music slider after showScene.
         /// </summary>
         protected GuiSlider m_pSlider;
        protected SceneBackground m_pBg;
           /// <summary>
           /// Set in guiEvent and consumed once by update.
           /// </summary>
           protected bool m_bResetTips;
        /// <summary>
        /// Read only when m_bResetTips is set; it decides between a restart and a message box.
        /// </summary>
        protected bool m_bRestartGame;
        /// <summary>
        /// IDs used to look items up in m_Gui.
        /// </summary>
        public const int GUI_FRAME = (int)220186928;

        public const int GUI_SLIDER_SFX = (int)6;

        public const int GUI_SLIDER_MUSIC = (int)3;

        public const int GUI_RESET_TUTORIALS = (int)7;

        public const int GUI_LBL_TITLE = (int)220843750;

        public const int GUI_MR_OGLE = (int)187895188;

        public const int GUI_MR_OGLE_PUPIL = (int)117511127;

        public const int GUI_BTN_RESTORESAVE = (int)159791646;

        public const int GUI_WIDGET = (int)43072048;

        public const int GUI_BTN_BACK = (int)5;
    }

}
