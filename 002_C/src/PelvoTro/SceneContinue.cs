/*
 * Runs the continue prompt that sits over the running game scene after the player dies. showScene
 * resets the countdown, finds the game scene and the GUI frames, and lays out the price, continues
 * left, header width and best-score gap. update lets the game keep running for the first 4900 ms,
 * then slides the frames in and counts down from 10 seconds. Paying at the OK button, running out
 * of time, or pressing another button all call goOut, which slides the frames away. When the
 * bottom frame reports it is out, guiEvent either restores lives and returns to the game or ends
 * it. m_pGame is only set in showScene, so showScene must run before update, render or guiEvent.
 */
using System;
using Microsoft.Xna.Framework.Graphics;     // required for common graphics functionality, colours, rectangles, etc.
using Microsoft.Xna.Framework.Input.Touch;  // used for input handling

namespace PelvoTro
{
    // this scene should only ever be instanced from within a game scene
    public class SceneContinue : Scene
    {
        /// <summary>
        /// IDs used with m_Gui.getItem to find the items of this scene's layout; GUI_BTN_OK is also
        /// compared against clicked item IDs in guiEvent.
        /// </summary>
        public const int GUI_FRAME_BTM = 146984563;
        public const int GUI_FRAME_RAYS = 162651392;
        public const int GUI_BTN_OK = 2;
        public const int GUI_LBL_PRICE = 5;
        public const int GUI_IMG_COINS = 38926290;
        public const int GUI_LBL_PREV_SCORE = 264737913;
        public const int GUI_FRAME_TOP = 147004003;
        public const int GUI_IMG_BAR = 195838900;
        public const int GUI_IMG_TIME = 167511790;
        public const int GUI_IMG_HEADERBG = 254231947;
        public const int GUI_LBL_TITLE = 220843750;
        public const int GUI_LBL_CONTINUES_REMAINING = 216302037;

        // FLAGS
        private bool m_bFrameShown;
        /// <summary>
        /// Set only after coins are paid; when the bottom frame finishes sliding out it decides
        /// between resuming play and game over.
        /// </summary>
        private bool m_bContinue;

        // Countdown
        private int m_nSecLeft;
        /// <summary>
        /// Milliseconds counted only after the first 4900 ms of scene time, plus 750 for each tap
        /// or back press once past 5500 ms; m_nSecLeft is derived from it.
        /// </summary>
        private int m_nElapsedTime;

        // Frames
        private bool m_bCanContinue;
        /// <summary>
        /// Fetched from the GUI in showScene and null before then, so goIn and goOut depend on
        /// showScene having run.
        /// </summary>
        private GuiSlideFrame m_pFrameTop;
        private GuiSlideFrame m_pFrameBtm;
        private GuiFadeFrame m_pFrameRays;

        // Parent Scene
        private SceneGame m_pGame;

        // Countdown sprite
        private Sprite m_countdown = new Sprite();

        /// <summary>
        /// Showing the scene again resets the same fields, so an instance can be shown more than
        /// once and each showing starts a fresh 10 second countdown.
        /// </summary>
        public SceneContinue(String sName)
            : base(sName)
        {
            m_nElapsedTime = 0;
            m_nSecLeft = 10;
            m_bContinue = false;
            m_pGame = null;
            m_pFrameTop = null;
            m_pFrameBtm = null;
            m_bFrameShown = false;
        }

        override public void showScene()
        {
            base.showScene();

            // get game scene for rendering game background
            m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game");

            m_nElapsedTime = 0;
            m_nSecLeft = 10;
            m_bContinue = false;

            m_pFrameTop = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME_TOP, 0);
            // Each frame is put into its out state here so that goIn can later bring it in from
            // there.
            m_pFrameTop.slideOut(null);
            m_pFrameTop.setOut();

            m_bFrameShown = false;
            m_pFrameBtm = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME_BTM, 0);
            m_pFrameBtm.slideOut(null);
            m_pFrameBtm.setOut();

            m_pFrameRays = (GuiFadeFrame)m_Gui.getItem(GUI_FRAME_RAYS, 0);
            m_pFrameRays.setOut();

            // Get whether or not the player can select continue
            m_bCanContinue = (GlobalMembers.g_GameState.m_nContinueCount < 3);

            // Final check for whether or not to show bot intro before continuing
            string[] aa;
            // When no continue intro is pending but saved flag 5 of SV_BOT_INTRO_SHOWN is false,
            // continuing is blocked as well.
            if (!SceneBotIntro.checkIntro(IntroType.INTRO_CONTINUE))
            {
                aa = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, 5);
                if (!GlobalMembers.g_pProfile.getVarB(aa[0], aa[1]))
                {
                    // Cannot continue unless the player can see the bots available first!
                    m_bCanContinue = false;
                }
            }
 

            // Menu
            int nCost = GlobalMembers.g_GameState.getContinueCost();
            GuiLabel lbl = (GuiLabel)m_Gui.getItem(GUI_LBL_PRICE, 0);
            lbl.m_nAlign = (int)TextAllignment.TEXT_HRIGHT | (int)TextAllignment.TEXT_VCENTER;

            lbl.setText(GlobalMembers.mgrStrings.formatString(256, GlobalMembers.g_tmpWide.formatNumber(nCost).getBuffer(), null, null));
            lbl.getSizeL();

            Vec2D vLabelPos = lbl.getParent().getPos();
            Vec2D vLabelSize = lbl.getParent().getSizeL();

            // Resize label container
            vLabelSize.x = lbl.getTextWidth() + 35 + 35;
            vLabelPos.x = (GlobalMembers.g_pEng.getScreenWidth(false) - vLabelSize.x) * 0.5f;
            lbl.getParent().setSizeL(vLabelSize);
            lbl.getParent().setPos(vLabelPos);

            float fScale = GlobalMembers.g_GameState.nSpriteScale;

            // Align with right of container
            GuiItem imgItem = m_Gui.getItem(GUI_IMG_COINS, 0);
            Vec2D vImgPos = imgItem.getPos();
            // The coin image goes 35 units in from the container's right edge, inside the right
            // padding.
            vImgPos.x = vLabelSize.x - (35);
            imgItem.setPos(FCHelpers.alignV(vImgPos));

            // Countdown
            int nCountdown = Math.Min(m_nSecLeft, 9);
            m_countdown.setImage("ui/HUD/countdown_44.png", 44 * fScale, false);
            m_countdown.setAnim(nCountdown, nCountdown, SpriteMode.SPRITE_MODE_FRAME, 200, 1);

            // Continues left
            GuiLabel lbl2 = (GuiLabel)m_Gui.getItem(GUI_LBL_CONTINUES_REMAINING, 0);
            // Counts 0 and 1 show 3 - count remaining (3 or 2); at count 2 or more a fixed string
            // is shown instead.
            if (GlobalMembers.g_GameState.m_nContinueCount < 2)
                lbl2.setText(GlobalMembers.mgrStrings.formatString(257, GlobalMembers.g_tmpWide.formatNumber(3 - GlobalMembers.g_GameState.m_nContinueCount).getBuffer(), null, null));
            else
                lbl2.setText(GlobalMembers.mgrStrings.getString(255));

            // Round title
            GuiLabel lbl3 = (GuiLabel)m_Gui.getItem(GUI_LBL_TITLE, 0);
            GuiItem image = m_Gui.getItem(GUI_IMG_HEADERBG, 0);
            GuiItem bar = m_Gui.getItem(GUI_IMG_BAR, 0);

            // Ensure the header is wide enough
            {
                Vec2D vSize = bar.getSize();
                // The header is the larger of the bar width and the wider label plus 30 * scale;
                // with bar 300, widest text 250 and scale 1 the result is max(300, 280) = 300.
                float fBoxWidth = Math.Max(vSize[0], Math.Max(lbl3.getTextWidth(), lbl2.getTextWidth()) + 15 * 2 * fScale);
                image.setSize(new Vec2D(fBoxWidth, image.getSize()[1]));
            }

            // Score related stuff to display
            string[] key = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, (int)GlobalMembers.g_GameState.nMode);
            ulong nBestScore = GlobalMembers.g_pProfile.getVarL(key[0], key[1]);
            bool bDisplayScore = true;
            // The gap is shown only when the best score is no lower than the current one and at
            // most twice it; at a current score of 1000, a best of 1800 shows a gap of 800 and a
            // best of 2500 hides it. At a current score of 0 it shows only if the best is also 0.
            if (nBestScore < GlobalMembers.g_GameState.nScoreL)
                bDisplayScore = false;
            else if (nBestScore > ((ulong)GlobalMembers.g_GameState.nScoreL) * 2UL)
                bDisplayScore = false;

            // To make these more readable
            GuiLabel previousScoreLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_PREV_SCORE, 0);
            GuiItem continueButton = m_Gui.getItem(GUI_BTN_OK, 0);
            if (bDisplayScore)
            {
                ulong nHighScoreDiff = nBestScore - (ulong)GlobalMembers.g_GameState.nScoreL;

                // Set and resize to actual values taken
                previousScoreLabel.setText(GlobalMembers.mgrStrings.formatString(258, GlobalMembers.g_tmpWide.formatNumber(nHighScoreDiff).getBuffer(), null, null));
                // Continue button below high score text
                Vec2D v = continueButton.getPos();
                // The button is moved so that its far edge lies 10 * scale before the score
                // label's position.
                v.y = previousScoreLabel.getPos().y - (5f * 2 * fScale) - continueButton.getSize().y;
                continueButton.setPos(FCHelpers.alignV(v));
            }
            else
            {
                previousScoreLabel.setHidden(true);
                // Continue button below title banner
                Vec2D v = continueButton.getPos();
                // With the label hidden, the button is centred on the label's vertical middle
                // instead.
                v.y = previousScoreLabel.getPos().y + previousScoreLabel.getSize().y * 0.5f - continueButton.getSize().y * 0.5f;
                continueButton.setPos(FCHelpers.alignV(v));
            }

            // Reset rays offset
            m_pGame.m_fRaysOffset = 0;
        }

        override public bool mouseEvent(PtEvent e)
        {
            if (base.mouseEvent(e)) return true;

            // Quick-skip by pressing the screen
            if (m_nSceneTime > 1500 + 4000)
            {
                if (e.type == PTEventType.PTE_MOUSE_DOWN)
                    m_nElapsedTime += 750;
            }

            return false;
        }

        override public void guiEvent(GuiEventType type, GuiItem pItem)
        {
            if (type == GuiEventType.GUI_BTN_CLICK)
            {
                if (pItem.getID() == GUI_BTN_OK)
                {
                    // check whether player have enough coins
                    ulong nCoinAmount = (ulong)GlobalMembers.g_GameState.getContinueCost();
                    // Without enough coins a yes/no box is shown; its YES answer arrives below as
                    // GUI_MESSAGEBOX_YES and quits the game.
                    if (GlobalMembers.g_pProfile.getCoins() < nCoinAmount)
                    {
                        SceneMsgBox pBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
                        pBox.init(this, MsgType.MSGBOX_YESNO, -1, 253);
                    }
                    else
                    {
                        // Deduct coins
                        GlobalMembers.g_pProfile.loseCoins((long)nCoinAmount);
                        // The count rises only after the coins are deducted, so an unpaid attempt
                        // never uses up one of the three continues.
                        GlobalMembers.g_tmpStr = string.Format("{0}|continue", GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName);
                        ++GlobalMembers.g_GameState.m_nContinueCount;
                        m_bContinue = true;
                        goOut();
                    }
                }
                else
                {
                    // Any other button leaves m_bContinue false, so the frame-out handling below
                    // ends in game over.
                    goOut();
                }
            }
            else if (type == GuiEventType.GUI_MESSAGEBOX_YES)
            {
                // Quit game back to the HUB!
                m_pGame.endGame(false, false);
                GlobalMembers.g_pEng.saveLoadingImg();
                GlobalMembers.g_pEng.setRootScene("background", null, true);
                GlobalMembers.g_pEng.pushScene("menu", null, true);
                GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
            }
            else if (type == GuiEventType.GUI_MESSAGEBOX_OK)
            {
                // An OK answer replays the OK button click, so the coin check runs again with the
                // current balance.
                GuiItem button = m_Gui.getItem(GUI_BTN_OK, 0);
                guiEvent(GuiEventType.GUI_BTN_CLICK, button);
            }
            else if (type == GuiEventType.GUI_FRAME_OUT)
            {
                // Only the bottom frame's out event is handled, because goOut slides the bottom
                // frame every time but the top frame only when continuing.
                if (pItem.getID() == GUI_FRAME_BTM)
                {
                    if (m_bContinue)
                    {
                        // continue
                        GlobalMembers.g_GameState.nLives = GlobalMembers.mgrSettings.getVarI("start_lives", 3);
                        m_pGame.m_nDeathTimer = 0;
                        GlobalMembers.g_pEng.popScene();
                    }
                    else
                    {
                        // get original Y position from bar before popping scene
                        float fBarOrgY = m_Gui.getItem(GUI_IMG_BAR, 0).getScreenPos()[1];
                        // game over
                        GlobalMembers.g_pEng.popScene();
                        m_pGame.endGame(false, false, fBarOrgY);
                        m_pGame.changeState(GameStateEnum.GAME_STATE_OVER);
                    }
                }
            }
        }

        override public void update(int nDT)
        {
            // The back button also fast-forwards by 750 ms after 5500 ms, then asks through a
            // yes/no box whether to quit.
            if (GlobalMembers.g_bHandleBackButton)
            {
                // Need to fast-forward while the intro plays!
                if (m_nSceneTime > 1500 + 4000)
                    m_nElapsedTime += 750;

                // Handle the back button by asking whether to quit
                GlobalMembers.g_bHandleBackButton = false;
                SceneMsgBox pMsgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
                pMsgBox.init(this, MsgType.MSGBOX_YESNO, 0, 678);
            }

            base.update(nDT);

            // For the first 4900 ms only the game itself is updated, and the countdown and frames
            // wait.
            if (m_nSceneTime < 4900)
            {
                m_pGame.update(nDT);
                return;
            }

            // With continuing blocked, the scene removes itself and sends the game straight to its
            // game-over state.
            if (!m_bCanContinue)
            {
                GlobalMembers.g_pEng.popScene();
                m_pGame.endGame(false, false);
                m_pGame.changeState(GameStateEnum.GAME_STATE_OVER);
            }
            else
            {
                if (!m_bFrameShown)
                {
                    // While a continue intro is pending it is shown and update returns each frame,
                    // leaving m_bFrameShown false until the intro is done.
                    if (SceneBotIntro.checkIntro(IntroType.INTRO_CONTINUE))
                    {
                        SceneBotIntro.showIntro(IntroType.INTRO_CONTINUE);
                        return;
                    }
                    else
                    {
                        goIn();
                        m_bFrameShown = true;

                        // "I am a Bug Hunter!"
                        if (GlobalMembers.g_GameState.usingBot(9))
                            m_pGame.activateBot(9);
                    }
                }

                m_pGame.updateBots(nDT);

                // Update rays
                m_pGame.m_fRaysAlpha = m_pFrameRays.getProgress();

                // Update twinkles
                m_pGame.setTimer(false, -1.0f);
                m_pGame.updateTimer(nDT, false);

                // Update the count-down
                m_nElapsedTime += nDT;
                // Whole seconds left, clamped at 0; 3250 ms elapsed gives 10 - 3 = 7.
                int nSecLeft = (10) - (m_nElapsedTime / 1000);
                if (nSecLeft < 0) nSecLeft = 0;
                // The work runs only when the whole second changes, so each sound plays once per
                // second.
                if (nSecLeft != m_nSecLeft)
                {
                    m_nSecLeft = nSecLeft;
                    int nCountdown = Math.Min(m_nSecLeft, 9);
                    m_countdown.setAnim(nCountdown, nCountdown, SpriteMode.SPRITE_MODE_FRAME, 200, 1);
                    // Seconds 8 to 6 play the light tick, 5 to 1 the normal tick, and 9 and 0 are
                    // silent.
                    if (m_nSecLeft < 9)
                    {
                        if (m_nSecLeft > 5) GlobalMembers.mgrSound.play((int)SoundConstant.SND_COUNTDOWN_LITE, false);
                        else if (m_nSecLeft > 0) GlobalMembers.mgrSound.play((int)SoundConstant.SND_COUNTDOWN, false);
                    }

                    // OUT OF TIME
                    if (m_nSecLeft == 0)
                    {
                        // At 0 this runs once, because the value then stays 0; unless the player
                        // has paid, it leads to game over.
                        goOut();
                    }
                }
            }
        }

        override public void render(bool bTop)
        {
            // Set orthographic view again - probably done already
            helper.set2DViewport();
            // The bots are drawn after the GUI with the game's offset and scale, so they line up
            // with the game underneath and sit over this scene.
            base.render(bTop);

            // Render bots on top
            WPGL.glPushMatrix();
            WPGL.glTranslatef(GlobalMembers.g_GameState.vGameOffset[0], GlobalMembers.g_GameState.vGameOffset[1], 0);
            WPGL.glScalef(GlobalMembers.g_GameState.nGameScale, GlobalMembers.g_GameState.nGameScale, 1);
            m_pGame.renderBots();
            WPGL.glPopMatrix();
        }

        public override void renderCustomItem(GuiItem pItem)
        {
            // The time image is replaced by the countdown sprite drawn at the item's centre, moved
            // 4 * scale along Y; every other item renders normally.
            if (pItem.getID() == GUI_IMG_TIME)
            {
                // Do a custom quasi-centre here using reverse origin method
                float scale = GlobalMembers.g_GameState.nSpriteScale;
                GuiItem timeItem = m_Gui.getItem(GUI_IMG_TIME, 0);
                Vec2D vPos = timeItem.getScreenPos() + timeItem.getSize() * 0.5f;
                vPos[1] += 4 * scale;

                WPGL.glColor3f(1,1,1);
                m_countdown.setSnap(true);
                m_countdown.draw(vPos, 0.0f, 1.0f);
            }
            else
            {
                pItem.render();
            }
        }

        // Helper
        private void goOut()
        {
            // Only transition out of they clicked ok
            if (m_bContinue)
            {
                m_pFrameTop.slideOut(null);
            }

            // Always transition rays and bottom continue section though
            m_pFrameBtm.slideOut(null);
            m_pFrameRays.fadeOut(null);

            GuiButton pButton = (GuiButton)m_Gui.getItem(GUI_BTN_OK, 0);
            // Disabling the button stops a second click from taking coins again while the frames
            // slide out.
            pButton.setEnabled(false);
        }

        // Helper
        private void goIn()
        {
            // Slide in all frames
            m_pFrameTop.slideIn(null);
            m_pFrameRays.fadeIn(null);
            m_pFrameBtm.slideIn(null);

            // Enable button
            GuiButton pButton = (GuiButton)m_Gui.getItem(GUI_BTN_OK, 0);
            // The button is enabled again here because goOut disables it.
            pButton.setEnabled(true);
        }

    }
}
