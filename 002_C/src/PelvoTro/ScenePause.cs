using System;
using Microsoft.Xna.Framework.Graphics;     // required for common graphics functionality, colours, rectangles, etc.
using Microsoft.Xna.Framework.Input.Touch;  // used for input handling

namespace PelvoTro
{
    public class ScenePause : Scene
    {
        public const int GUI_FRAME = 220186928;
        public const int GUI_MR_OGLE = 187895188;
        public const int GUI_MR_OGLE_PUPIL = 117511127;
        public const int GUI_BTN_EXIT = 2;
        public const int GUI_BTN_RESTART = 6;
        public const int GUI_BTN_RESUME = 5;
        public const int GUI_IMG_MODE = 167266468;
        public const int GUI_IMG_MODE_CENTER = 58841013;
        public const int GUI_IMG_BOT = 195839364;

        public const int GUI_BTN_UNLOCK = 217845240;
        public const int GUI_LBL_UNLOCK = 189224180;

        // CHEATING
        public const int GUI_CB_LIFE = 83054349;
        public const int GUI_LBL_CBLIFE = 21758695;
        public const int GUI_CB_COIN = 82737558;
        public const int GUI_LBL_CBCOIN = 21441904;
        public const int GUI_BTN_STAGE = 35857859;

        protected GuiFadeFrame m_pFrame;
        protected bool m_bStopMusic;

        // Parent scene
        protected SceneGame m_pGame;

        public ScenePause(String sName)
            : base(sName)
        {
        }

        override public void showScene()
        {
            base.showScene();
            m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game");

            // Fade-in
            m_pFrame = (GuiFadeFrame)m_Gui.getItem(GUI_FRAME, 0);
            m_pFrame.fadeIn(null);

            // mode image
            GlobalMembers.g_tmpStr = string.Format("ui/mode/mode_{0:D2}_title.png", (int)GlobalMembers.g_GameState.nMode);
            GuiItem pImg = m_Gui.getItem(GUI_IMG_MODE, 0);
            pImg.setImage(GlobalMembers.g_tmpStr);

            // Align and rescale
            GuiItem pAlign = m_Gui.getItem(GUI_IMG_MODE_CENTER, 0);
            Vec2D vSize = GlobalMembers.mgrTexture.getImgSize(pImg.getImage(), true);
            Vec2D vPos = pAlign.getPos() + ((pAlign.getSize() - vSize)*0.5f);
            vPos.set((int)vPos[0], (int)vPos[1]);
            pImg.setSize(vSize);
            pImg.setPos(vPos);

            // bot image
            int nBot = 0;
            for (int i = 0; i < 3; ++i)
            {
                if (GlobalMembers.g_GameState.nBotEquip[i] != -1)
                {
                    GuiItem bot = m_Gui.getItem(GUI_IMG_BOT, nBot);
                    bot.setImage(m_pGame.m_pBotSprite[i].getImage());
                    bot.setHidden(false);
                    ++nBot;
                }
            }

            // hide unused bot slots
            for (; nBot < 3; ++nBot)
            {
                GuiItem bot = m_Gui.getItem(GUI_IMG_BOT, nBot);
                bot.setHidden(true);
            }

            // Checkboxes
            GuiCheckbox coins = (GuiCheckbox)m_Gui.getItem(GUI_CB_COIN, 0);
            GuiCheckbox life = (GuiCheckbox)m_Gui.getItem(GUI_CB_LIFE, 0);
            if (GlobalMembers.isInfinityCoin)
                coins.setChecked(true);
            if (GlobalMembers.isInfinityLife)
                life.setChecked(true);
            if (!GlobalMembers.ENABLE_CHEAT)
            {
                coins.setHidden(true);
                life.setHidden(true);
                m_Gui.getItem(GUI_BTN_UNLOCK, 0).setHidden(true);
                m_Gui.getItem(GUI_BTN_STAGE, 0).setHidden(true);
            }
        }

        override public void hideScene()
        {
            base.hideScene();
        }

        override public void regainFocus(Scene pOldTop)
        {
            m_pFrame.setOut();
            m_pFrame.fadeIn(null);
        }

        override public bool mouseEvent(PtEvent e)
        {
            MrOgle pOgle = (MrOgle)m_Gui.getItem(GUI_MR_OGLE, 0);
            pOgle.globalMouseEvent(ref e);

            return base.mouseEvent(e);
        }

        override public void guiEvent(GuiEventType type, GuiItem pItem)
        {
            if (type == GuiEventType.GUI_BTN_CLICK)
            {
                if (pItem.getID() == GUI_BTN_RESTART)
                {
                    SceneMsgBox pBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
                    pBox.init(this, MsgType.MSGBOX_YESNO, pItem.getID(), 249);
                }
                else if (pItem.getID() == GUI_BTN_EXIT)
                {
                    if (GlobalMembers.g_GameState.nScoreL > 0)
                    {
                        SceneMsgBox pBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
                        pBox.init(this, MsgType.MSGBOX_YESNO, pItem.getID(), 246);
                    }
                    else
                    {
                        guiEvent(GuiEventType.GUI_MESSAGEBOX_YES, pItem);
                    }
                }
                // CHEATS
                else if (pItem.getID() == GUI_BTN_UNLOCK)
                {
                    if (GlobalMembers.isUnlockAll)
                        return;
                    string[] key;
                    // Unlock modes and stages
                    key = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, 2);
                    GlobalMembers.g_pProfile.setVarB(key[0], key[1], true);
                    key = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_MAX, 2);
                    GlobalMembers.g_pProfile.setVarI(key[0], key[1], 31);
                    key = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, 3);
                    GlobalMembers.g_pProfile.setVarB(key[0], key[1], true);
                    // Unlock all ships
                    for (int i = 1, size = 11; i < size; ++i)
                    {
                        key = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, i);
                        GlobalMembers.g_pProfile.setVarB(key[0], key[1], true);
                    }
                    // Unlock 2 more bot-slots, does not really matter this a cheat
                    key = GlobalMembers.VAR_INDEX(SaveVars.SV_SLOT_OWNED, 1);
                    GlobalMembers.g_pProfile.setVarB(key[0], key[1], true);
                    key = GlobalMembers.VAR_INDEX(SaveVars.SV_SLOT_OWNED, 2);
                    GlobalMembers.g_pProfile.setVarB(key[0], key[1], true);
                    // Unlock bots
                    for (int i = 1; i < 12; ++i)
                    {
                        GlobalMembers.g_pBots[i].unlockMe();
                    }

                    GlobalMembers.g_pBots[13].unlockMe();
                }
                else if (pItem.getID() == GUI_BTN_STAGE)
                {
                    SceneGame game = (SceneGame)GlobalMembers.g_pEng.getScene("game");
                    game.cheatSkipStage();
                }
                else
                {
                    // MrOgle
                    m_pFrame.fadeOut(pItem);
                    SceneMenuHelp pHelp = (SceneMenuHelp) GlobalMembers.g_pEng.getScene("menuHelp");
                    if (pHelp != null) pHelp.m_bShowOriginButton = false;
                }
            }
            else if (type == GuiEventType.GUI_MESSAGEBOX_YES)
            {
                // Quit game?
                if (pItem.getID() == GUI_BTN_RESTART || pItem.getID() == GUI_BTN_EXIT)
                {
                    m_pFrame.fadeOut(m_Gui.getItem(pItem.getID(), 0));
                    // Commit bot usage when leaving the game
                    for (int i = 0; i < 3; ++i)
                    {
                        if (GlobalMembers.g_GameState.nBotEquip[i] != -1)
                        {
                            GlobalMembers.g_pBots[GlobalMembers.g_GameState.nBotEquip[i]].useEnergy();
                        }
                    }
                }
            }
            else if (type == GuiEventType.GUI_FRAME_OUT)
            {
                if (pItem.getID() == GUI_BTN_RESTART)
                {
                    GlobalMembers.mgrSound.stopMp3(true);

                    if (!GlobalMembers.g_GameState.bOver)
                    {
                        GlobalMembers.g_pProfile.scoreLevel();
                    }

                    GlobalMembers.g_tmpStr = string.Format("{0}|pause_restart", GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName);
                    SceneGame pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game");
                    GlobalMembers.g_pEng.saveLoadingImg();
                    pGame.restartGame();
                    // and resume music
                    GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
                }
                // Quit game?
                else if (pItem.getID() == GUI_BTN_EXIT)
                {
                    GlobalMembers.mgrSound.stopMp3(true);

                    // save high-score
                    if (!GlobalMembers.g_GameState.bOver)
                    {
                        GlobalMembers.g_pProfile.scoreLevel();
                    }

                    // forget about power crystal, as player quit the game
                    GlobalMembers.g_GameState.m_bPowerCrystal = false;

                    GlobalMembers.g_tmpStr = string.Format("{0}|pause_quit", GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName);
                    GlobalMembers.g_tmpStr = string.Format("{0:D}", GlobalMembers.g_GameState.nScoreL);

                    GlobalMembers.g_pEng.saveLoadingImg();
                    GlobalMembers.g_pEng.setRootScene("background", null, true);
                    GlobalMembers.g_pEng.pushScene("menu", null, true);

                    GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
                }
                else
                {
                    GlobalMembers.g_pEng.popScene();
                }
            }
            else if (type == GuiEventType.GUI_CHECKBOX_CHANGE)
            {
                if (pItem.getID() == GUI_CB_COIN)
                {
                    GlobalMembers.isInfinityCoin = !GlobalMembers.isInfinityCoin;
                }
                else if (pItem.getID() == GUI_CB_LIFE)
                {
                    GlobalMembers.isInfinityLife = !GlobalMembers.isInfinityLife;
                }

            }
        }

        override public void update(int nDT)
        {
            if (GlobalMembers.g_bHandleBackButton)
            {
                GlobalMembers.g_bHandleBackButton = false;
                GuiItem button = m_Gui.getItem(GUI_BTN_RESUME, 0);
                guiEvent(GuiEventType.GUI_BTN_CLICK, button);
            }
            base.update(nDT);
            // auto-pause music when interrupt by other process
            if (!GlobalMembers.mgrSound.isPlayingMp3())
            {
                GlobalMembers.g_GameState.nMusicStoppedTimer += nDT;
                // 90 seconds later, resume music
                if (GlobalMembers.g_GameState.nMusicStoppedTimer >= 90 * 1000)
                {
                    GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
                    GlobalMembers.mgrSound.stopMp3(false);
                    GlobalMembers.g_GameState.nMusicStoppedTimer = 0;
                }
            }
            else
            {
                GlobalMembers.g_GameState.nMusicStoppedTimer = 0;
            }
        }

        override public void render(bool bTop)
        {
            helper.set2DViewport();

            // Clear any sprite pictures
            GlobalMembers.mgrTexture.remove(false);

            // trick: support transparent effect when pausing, we draw a mask on the whole screen
            m_pGame.getBgColour().apply(0.5f * m_pFrame.getProgress());
            // 40 width cropped off left and right
            float fCropWidth = 40;
            helper.fillRect(fCropWidth,
                            0,
                            GlobalMembers.g_pEng.getScreenWidth(false) - (fCropWidth * 2),
                            GlobalMembers.g_pEng.getScreenHeight(false),
                            0);

            if (bTop == false) return;

            // Overlay
            base.render(bTop);

            // Tiny Hacky overlay
            m_pGame.renderSpawnInfo(1.0f);
        }

        // Override for sin wave on bots
        public override void renderCustomItem(GuiItem pItem)
        {
            if (pItem.getID() == GUI_IMG_BOT)
            {
                float scale = GlobalMembers.g_GameState.nSpriteScale;
                int nInstance = m_Gui.getInstance(pItem, 0);
                float dt = ((float)Math.Sin((2 * Math.PI * (m_nSceneTime + (nInstance * 300))) / 2000)) * 5 * scale;
                Vec2D vPos = pItem.getScreenPos() + pItem.getSize() * 0.5f;

                WPGL.glPushMatrix();
                WPGL.glTranslatef(vPos[0], vPos[1] + dt, 0);
                WPGL.glScalef(0.8f, 0.8f, 1);
                WPGL.glTranslatef(-vPos[0], -vPos[1], 0);
                pItem.render();
                WPGL.glPopMatrix();
            }
            else
            {
                pItem.render();
            }
        }

        public void forceIn()
        {
            m_pFrame.setIn();
            m_Gui.update(17);
        }
    }
}
