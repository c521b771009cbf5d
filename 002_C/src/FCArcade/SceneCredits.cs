/*
 * Runs the credits as a scene over the game: while it is shown, it keeps a copy of the game
 * scene's two colours, eases those colours toward fixed targets each update, and puts them back on
 * hide. The vertical offset m_nOffset is shared between update(), which advances it over time
 * unless the player is dragging, mouseEvent(), which moves it by the drag distance, and render(),
 * which lays out every credit line from it and wraps it back once the last line is past the screen
 * height. A pending hardware back press is turned into a click on the back button, and the scene
 * pops itself when m_fAlpha drops below zero.
 */
using Microsoft.Xna.Framework.GamerServices;
using System;
namespace FCArcade {
    public class SceneCredits : Scene {
        public const int GUI_BTN_BACK = 17205579;

        protected int m_nBackground;
        protected PColour[] m_cGame = new PColour[2];
        protected int m_nState;
        protected bool m_bDrag;
        protected bool m_bFadeOut;
        protected float m_fAlpha;
        /// <summary>
        /// Vertical scroll of the whole credits block, added as a y translation in render.
        /// </summary>
        protected float m_nOffset;
        protected SceneGame m_pGame;
        public SceneCredits(string sName)
            : base(sName) {
            m_bDeleteMe = true;
        }
        public virtual void Dispose() {
        }
        public override void showScene() {
            base.showScene();
            // The game scene must exist here; its colours are saved so hideScene can restore them.
            m_pGame = (SceneGame)(GlobalMembers.g_pEng.getScene("game", false));
            m_cGame[0] = m_pGame.m_Colours[0];
            m_cGame[1] = m_pGame.m_Colours[1];
            m_bFadeOut = false;
            m_bDrag = false;
            // The fade starts just above zero so the m_fAlpha < 0 check in update does not pop the
            // scene at once.
            m_fAlpha = 0.001f;
            m_nState = 0;
            // Starts slightly negative; render uses the same -25 when it wraps the scroll.
            m_nOffset = -25.0f;
            bool bInGame = (bool)(GlobalMembers.g_pEng.getScene("game", false).m_bActive);
            bool bCharacter = (bool)(GlobalMembers.g_pEng.getScene("menuShip", false).m_bActive);
            // Shifts the back button 40 units right when the game scene is active and the ship
            // menu is not.
            if (bInGame && !bCharacter) {
                GuiItem pBtn = m_Gui.getItem((int)(GUI_BTN_BACK), 0);
                Vec2D pos = pBtn.getPosL();
                pos.x += 40.0f;
                pBtn.setPosL(pos);
            }
            FCHelpers.setButtonSound(this, GUI_BTN_BACK, SoundConstant.SND_CANCEL);
            m_Gui.getItem((int)(GUI_BTN_BACK), 0).setHidden(true);
        }
        public override void hideScene() {
            base.hideScene();
            if (m_pGame.m_bActive) {
                m_pGame.m_Colours[0] = m_cGame[0];
                m_pGame.m_Colours[1] = m_cGame[1];
            }
        }
        public override void guiEvent(GuiEventType type, GuiItem pItem) {
            int id = (int)(pItem.getID());
            GuiEventType GuiEventTypeSwitchOnTemp = type;
            switch (GuiEventTypeSwitchOnTemp) {
                case GuiEventType.GUI_BTN_CLICK:
                    {
                        int GUISwitchOnTemp = id;
                        switch (GUISwitchOnTemp) {
                            case GUI_BTN_BACK:
                                GlobalMembers.g_pEng.popScene();
                                break;
                        }
                        break;
                    }
            }
        }
        public override bool mouseEvent(PtEvent e) {
            if (base.mouseEvent(e) == true)
                return true;
            bool bResult = false;
            // Only events with val 1 are handled and consumed; any others return false so other
            // handlers can see them.
            if (e.val == 1) {
                if (e.type == PTEventType.PTE_MOUSE_DOWN) {
                    m_bDrag = true;
                } else if (e.type == PTEventType.PTE_MOUSE_MOVE) {
                    if (m_bDrag) {
                        // Dragging moves the text by the pointer's dy and never below 0, e.g.
                        // offset 10 with dy -30 becomes 0.
                        m_nOffset += e.dy;
                        if (m_nOffset < 0.0f)
                            m_nOffset = 0.0f;
                    }
                } else if (e.type == PTEventType.PTE_MOUSE_UP) {
                    m_bDrag = false;
                }
                bResult = true;
            }
            return bResult;
        }
        public override void update(int nDT) {
            // A pending back press is consumed once and handled like a click on the back button.
            if (GlobalMembers.g_bHandleBackButton == true) {
                GlobalMembers.g_bHandleBackButton = false;
                guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem((int)(GUI_BTN_BACK), 0));
            }
            base.update(nDT);
            if (m_pGame.m_bActive) {
                PColour white = new PColour(10, 142, 250, 255);
                PColour blue = new PColour(0, 18, 106, 255);
                // Each update moves the game's two colours toward these fixed targets with factor
                // 25.
                m_pGame.m_Colours[0].interpFactor(new PColour(white), 25f);
                m_pGame.m_Colours[1].interpFactor(new PColour(blue), 25f);
            }
            // auto scroll when not dragging
            if (!m_bDrag)
                m_nOffset += nDT / 60.0f;
            // Fades in over 3000 ticks or out over 8000; alpha is capped at 1, and dropping below
            // 0 pops the scene.
            if (m_bFadeOut)
                m_fAlpha -= nDT / 8000.0f;
            else
                m_fAlpha += nDT / 3000.0f;
            if (m_fAlpha > 1.0f)
                m_fAlpha = 1.0f;
            if (m_fAlpha < 0.0f) {
                GlobalMembers.g_pEng.popScene();
            }
            if (GlobalMembers.mgrSound.isPlayingMp3() == false)
                GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
        }
        public override void render(bool bTop) {
            helper.set2DViewport();
            WPGL.glColor4f(1.0f, 1.0f, 1.0f, 1.0f);
            // draw text
            int creditslines = GlobalMembers.g_pCredits.Length;
            float offsetY = 0.0f;
            // Half the screen width, taken with a shift, is the x anchor for every line.
            float offsetX = GlobalMembers.g_pEng.getScreenWidth(false) >> 1;
            float lineSpacing = GlobalMembers.mgrFont.getFontLineHeight(2);
            float scaleX = GlobalMembers.g_GameState.nSpriteScale;
            WPGL.glPushMatrix();
            WPGL.glTranslatef(0, m_nOffset, 0);
            // draw credits text
            WPGL.glColor4f(1.0f, 1.0f, 1.0f, 1.0f);
            GlobalMembers.mgrFont.setShadow(true,
                new Vec2D(1 * scaleX, -1 * scaleX),
                new PColour(0.0f, 0.0f, 0.0f, 0.5f));
            int currentTitle = 0;
            for (int i = -1; i < creditslines; ++i) {
                // Each line sways sideways by up to 4 units, with a phase set by its current y,
                // e.g. y 0 gives no shift and about 18.85 gives the full 4.
                float step = (offsetY + m_nOffset) * 1.0f / 12.0f;
                float sd = ((float)(Math.Sin((float)(step)))) * 4.0f;
                WPGL.glPushMatrix();
                WPGL.glTranslatef(sd, 0, 0);
                // Index -1 draws the header, with a half-size mark beside it, and leaves a
                // two-line gap below.
                if (i < 0) {
                    //header
                    GlobalMembers.mgrFont.renderStr(4, "Talnero", offsetX, offsetY, 2);
                    float width = GlobalMembers.mgrFont.getStrWidth(4, "Talnero", 1.0f);
                    GlobalMembers.mgrFont.renderStr(4, "™", (offsetX) + (width * 0.5f) + 4, offsetY, 1, 0.5f);
                    offsetY -= lineSpacing * 2;
                } else {
                    // A line starting with '~' is replaced by the next entry of g_pCreditTitles,
                    // so that table needs at least one entry per '~' line.
                    if (GlobalMembers.g_pCredits[i].Length > 0 && GlobalMembers.g_pCredits[i][0] == '~') {
                        GlobalMembers.mgrFont.renderStr(2, GlobalMembers.mgrStrings.getString(GlobalMembers.g_pCreditTitles[currentTitle++]),
                            offsetX, offsetY, 2);
                    } else {
                        GlobalMembers.mgrFont.renderStr(2, GlobalMembers.g_pCredits[i],
                            offsetX, offsetY, 2);
                    }
                    offsetY -= lineSpacing;
                }
                WPGL.glPopMatrix();
            }
            GlobalMembers.mgrFont.setShadow(false);
            WPGL.glPopMatrix();
            // reset
            if (m_nOffset + offsetY > GlobalMembers.g_pEng.getScreenHeight(false))
                m_nOffset = -25.0f;
            base.render(bTop);
        }
    }
}
