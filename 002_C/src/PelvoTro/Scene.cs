/*
 * Base class for everything the engine stacks. It owns a GUI tree loaded from a layout named after
 * the scene, and exposes the flags the engine reads: loading screen, full-screen, freeze
 * background, delete-on-pop and load state. The engine drives it through showScene, hideScene,
 * focus changes and per-frame update and render. Static fields hold texture ids shared by all
 * scenes, with -1 meaning none.
 */
using Microsoft.Xna.Framework.Graphics;

namespace PelvoTro
{
    public class Scene
    {
        /// <summary>
        /// Texture id drawn by renderLoading, or -1 to fall back to a text label.
        /// </summary>
        static public int   s_nLoadImg = -1;
        /// <summary>
        /// Id of the off-screen copy made by Engine.beginScreenBuffer, or -1 before any exists.
        /// </summary>
        static public int   s_nLoadBuffer = -1;
        static public bool  s_bEnableCheats = true;

        static public int s_nBaseSizeX = 800;
        static public int s_nBaseSizeY = 480;

        protected bool m_bFadedIn = false;

        public string       m_sName;
        public int          m_nSceneTime;
        public bool         m_bDeleteMe;
        public bool         m_bActive;
        public bool         m_bShowLoading;
        public SceneLoadState m_nLoadState;

        public bool         m_bFullScreen;
        public bool         m_bFreezeBackground;

        public int          m_nCheatsTapTimer;
        public int          m_nCheatsTapCount;

        public GuiStem      m_Gui;

        public Scene(string sceneName)
        {
            m_sName = sceneName;
            m_Gui = new GuiStem(this);
            m_bDeleteMe = false;
            m_bActive = false;
            m_nLoadState = SceneLoadState.SCENE_LOAD_WAITING;
            m_bShowLoading = false;
            m_bFullScreen = false;
            m_bFreezeBackground = false;
        }

        public virtual void delete()
        {
            m_Gui.removeAllChildren();
        }

        public virtual void setUserData(byte[] data)
        { }

        /// <summary>
        /// Resets the scene clock and cheat tap counters and rebuilds the GUI from the layout named
        /// m_sName. It then resets engine time and platform input.
        /// </summary>
        public virtual void showScene()
        {
            m_nCheatsTapTimer = m_nCheatsTapCount = 0;

            m_nSceneTime = 0;
            m_Gui.loadLayout(m_sName);
            GlobalMembers.g_pEng.resetTime();
            GlobalMembers.g_pPlatform.resetInput();
        }

        public virtual void loseFocus(Scene newTop) 
        {
            m_Gui.mouseCancel(false);
        }

        public virtual void regainFocus(Scene oldTop)
        {
        }

        public virtual void resumeScene()
        {
            m_Gui.mouseCancel(false);
        }

        /// <summary>
        /// Returns the load state to WAITING and empties the GUI, so a later push starts the scene
        /// from a clean state.
        /// </summary>
        public virtual void hideScene()
        {
            m_nSceneTime = 0;
            m_nLoadState = SceneLoadState.SCENE_LOAD_WAITING;
            m_Gui.removeAllChildren();
        }

        public virtual void rotateScene()
        {
            m_Gui.updateScreenPos(0f, 0f, true);
        }

        /// <summary>
        /// Reports clicks as handled without passing them on until m_nSceneTime reaches 400, so
        /// taps arriving right after the scene appears are ignored. After that the GUI decides.
        /// </summary>
        public virtual bool mouseEvent(PtEvent e)
        {
            if (m_nSceneTime < 400)
                return true;
		
            if (m_Gui.mouseEvent(e))
                return true;

            return false;
        }

        public virtual bool keyEvent(PtEvent e)
        {
            return false;
        }

        public virtual bool motionEvent(PtEvent e)
        {
            return false;
        }

        public virtual void guiEvent(GuiEventType type, GuiItem item)
        { }

        public virtual void update(int nDT)
        {
            m_nSceneTime += nDT;

            m_Gui.update(nDT);
        }

        public virtual void render(bool bTop)
        {
            m_Gui.render();
        }

        public virtual void renderCustomItem(GuiItem item)
        {
            item.render();
        }

        /// <summary>
        /// Draws the captured screen buffer first. It then draws either the load image over the
        /// whole screen or a "Loading..." label at half the width and a quarter of the height, for
        /// example (400, 120) on an 800 x 480 screen.
        /// </summary>
        public virtual void renderLoading()
        {
            GlobalMembers.g_pEng.renderScreenBuffer();

            if (s_nLoadImg != -1)
            {
                GlobalMembers.mgrTexture.apply(s_nLoadImg);
                helper.fillRect(0, 0, GlobalMembers.g_pEng.getScreenWidth(), GlobalMembers.g_pEng.getScreenHeight(), 0x0);
            }
            else
            {
                GlobalMembers.mgrFont.renderStr(0, "Loading...",
                    GlobalMembers.g_pEng.getScreenWidth() >> 1,
                    GlobalMembers.g_pEng.getScreenHeight() >> 2, 2, 1.0f);
            }
        }

        public bool isFadeIn() { return m_bFadedIn; }
    }
}
