/*
 * Wraps the engine for a host loop. The constructor publishes the content manager and graphics
 * device through GlobalMembers, then builds an 800x480 setup at scale 1, a new Engine and a
 * WebBrowserInfo. Initialize must run before Update and Draw, since it starts the engine and
 * creates the shared SpriteBatch. Update splits elapsed milliseconds into fixed ticks for the
 * engine, and Draw clears the screen and renders. The other methods read and set flags on the
 * shared WebBrowserInfo so the host can open, show and close a browser, and confirmExitGame
 * decides from the top scene how the back button acts.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace FCArcade
{
    public class GameFCArcade
    {
        private object achievementsLockObject = new object();

        public GameFCArcade(ContentManager contentManager, GraphicsDevice graphicsDevice)
        {
            GlobalMembers.g_ContentManager = contentManager;
            GlobalMembers.g_ContentManager.RootDirectory = "Content";
            GlobalMembers.g_GraphicsDevice = graphicsDevice;
            GlobalMembers.g_CurSetup = new Setup();
            // These w, h and s values are passed unchanged to initEngine in Initialize.
            GlobalMembers.g_CurSetup.w = 800;
            GlobalMembers.g_CurSetup.h = 480;
            GlobalMembers.g_CurSetup.s = 1.0f;

            GlobalMembers.g_pEng = new Engine();

            WPGL.init(graphicsDevice);

            GlobalMembers.g_WebBrowserInfo = new WebBrowserInfo();
        }

        public void Initialize()
        {
            // On failure the error is shown and LoadContent is skipped, so g_SpriteBatch stays
            // unset.
            if (!GlobalMembers.g_pEng.initEngine(GlobalMembers.g_CurSetup.w, GlobalMembers.g_CurSetup.h, GlobalMembers.g_CurSetup.s))
            {
                helper.showError(new string[1] { "Engine creation failed!" });
                return;
            }
            LoadContent();
        }

        protected void LoadContent()
        {
            GlobalMembers.g_SpriteBatch = new SpriteBatch(GlobalMembers.g_GraphicsDevice); 
        }

        public void UnloadContent()
        {

        }

        public void Update(int nDT)
        {
            bool backPressed = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed;
            InputTouch.update();
            int nTime = FCApplication.s_nTickTime;
            // After a time reset at most one tick is simulated, so a long stall is not replayed as
            // many steps.
            if (GlobalMembers.g_pEng.m_bResetTime)
            {
                GlobalMembers.g_pEng.m_bResetTime = false;
                if (nDT >= nTime)
                    nDT = nTime;
            }
            int nLoop = 0;
            // Steps of up to one tick run while at least half a tick remains, and a smaller
            // remainder is dropped rather than carried over. With a tick of 20 and nDT 45, this
            // runs steps of 20 and 20 and leaves 5; nDT 15 gives a single step of 15.
            while (nDT >= (nTime >> 1))
            {
    		    int SUB = 0;
    		    if (nDT > nTime)								// > 50Hz
    		    {
    		    	SUB += nTime;
    		    	nDT = nDT - nTime;
    		    }
    		    else
    		    {
    		    	SUB += nDT;
    		    	nDT = 0;
    		    }
    	        GlobalMembers.g_pEng.update(SUB);
                // Caps catch-up at ten engine updates per call, and any time still left is
                // discarded.
                if (++nLoop >= 10)
                    nDT = 0;
            }
        }

        public void Draw()
        {
            GlobalMembers.g_GraphicsDevice.Clear(Color.Black);
            GlobalMembers.g_GraphicsDevice.SamplerStates[0] = SamplerState.LinearClamp;
            GlobalMembers.g_pEng.render();
        }

        public void resetInput()
        {
           InputTouch.reset();
        }

        /// <summary>
        /// The host polls needOpenBrowser and calls browserOpened to clear this request.
        /// </summary>
        public void openBrowser()
        {
            GlobalMembers.g_WebBrowserInfo.needOpen = true;
            GlobalMembers.g_WebBrowserInfo.failedLastTime = false;
        }

        public bool needOpenBrowser()
        {
            return GlobalMembers.g_WebBrowserInfo.needOpen;
        }
        
        public void navigationFailed()
        {
            GlobalMembers.g_WebBrowserInfo.failedLastTime = true;
        }
        
        public void browserOpened()
        {
            GlobalMembers.g_WebBrowserInfo.needOpen = false;
        }

        public void DisplayBrowser(bool display)
        {
            GlobalMembers.g_WebBrowserInfo.isShowen = display;
        }

        public bool isDisplayedBrowser()
        {
            return GlobalMembers.g_WebBrowserInfo.isShowen;
        }

        /// <summary>
        /// Clears the open, shown and both browser-kind flags, but keeps uri, navigating and
        /// failedLastTime.
        /// </summary>
        public void closeBrowser()
        {
            GlobalMembers.g_WebBrowserInfo.needOpen = false;
            GlobalMembers.g_WebBrowserInfo.isShowen = false;
            GlobalMembers.g_WebBrowserInfo.usingIEBrowser = false;
            GlobalMembers.g_WebBrowserInfo.usingWebBrowser = false;
        }
        
        
        public Uri getBrowserUri()
        {
            return GlobalMembers.g_WebBrowserInfo.uri;
        }

        public void uisingIEBrowser(bool use)
        {
            GlobalMembers.g_WebBrowserInfo.usingIEBrowser = use;
        }

        public bool isUsingIEBrowser()
        {
            return GlobalMembers.g_WebBrowserInfo.usingIEBrowser;
        }

        public void ussingWebBrowser(bool use)
        {
            GlobalMembers.g_WebBrowserInfo.usingWebBrowser = use;
        }

        public bool isUsingWebBrowser()
        {
            return GlobalMembers.g_WebBrowserInfo.usingWebBrowser;
        }

        /// <summary>
        /// Returns true only when the menu is on top, after pushing a yes/no message box owned by
        /// the menu. A splash on top, or a message box owned by the splash that is no longer fading
        /// in, sets ExitGame instead and returns false. Any other scene, or no scene, also returns
        /// false.
        /// </summary>
        public bool confirmExitGame()
        {
            Scene pTop = GlobalMembers.g_pEng.getTopScene();														// get top scene
            if (pTop != null)
            {
                if (pTop.m_sName == "menu")
                {
                    SceneMsgBox pMsgBox = (SceneMsgBox)(GlobalMembers.g_pEng.pushScene("msgbox"));
                    pMsgBox.init(pTop, MsgType.MSGBOX_YESNO, 0, 247, -1, -1, false);
                    GlobalMembers.g_bHandleBackButton = false;
                    return true;
                }
                else if (pTop.m_sName == "splash")
                {
                    GlobalMembers.ExitGame = true;
                    GlobalMembers.g_bHandleBackButton = false;
                }
                else if (pTop.m_sName == "msgbox")
                {
                    Scene pOwner = ((SceneMsgBox)pTop).getOwner();

                    if (pOwner != null && pOwner.m_sName == "splash" && !pTop.isFadeIn())
                    {
                        GlobalMembers.ExitGame = true;
                        GlobalMembers.g_bHandleBackButton = false;
                    }
                }
            }
            return false;
        }
    };
}
