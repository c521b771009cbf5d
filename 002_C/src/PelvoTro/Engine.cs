/*
 * Keeps scenes in a name-keyed registry and in a stack list whose last element is the top scene,
 * the only one that receives input and per-frame updates. Push, pop and bring-to-top calls hide,
 * show and refocus scenes, and popped scenes flagged for deletion are dropped at the end of a
 * later update. A scene with a loading screen is deferred: pushScene marks it waiting, render
 * draws its loading screen, and a following update shows it. render draws from the highest
 * full-screen scene upward and can cache what lies beneath a freeze-background scene. initEngine
 * builds the platform and global managers; shutdownEngine releases them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
    /// <summary>
    /// Acts as the settings handler for "speed_multiply": initEngine registers this instance, and
    /// later changes arrive through settingChanged.
    /// </summary>
    public class Engine : SettingsHandler
    {
        /// <summary>
        /// Counts updates since the last scene change. Pushing by name, popping and shutting down
        /// reset it to 0, and update raises it by one up to 10. isBusy reports true until it
        /// reaches 5, so the engine is busy for the first five updates after a reset.
        /// </summary>
        public int      m_nBusy;
        /// <summary>
        /// How many times the top scene is updated per engine update. It is taken from the
        /// "speed_multiply" setting (default 1), and settingChanged ignores values below 1.
        /// </summary>
        public int      m_nSpeedMult;
        public FMBuildInfo m_pVersion = null;
        
        public float    m_nInverseScreenScaleX = 0f;
        public float    m_nInverseScreenScaleY = 0f;
        public bool     m_bScreenScalingEnabled = false;

        /// <summary>
        /// Active scenes from bottom to top, with index Count - 1 as the top. pushScene sends an
        /// already active scene to bringToTop instead of adding it a second time.
        /// </summary>
        protected List<Scene> m_vSceneStack = new List<Scene>();
        /// <summary>
        /// Every scene known by name, keyed by m_sName. addScene replaces an entry with the same
        /// name without deleting the old scene.
        /// </summary>
        protected Dictionary<string, Scene> m_Scenes = new Dictionary<string, Scene>();
        /// <summary>
        /// Holds popped scenes that had m_bDeleteMe set. update deletes them only after its scene
        /// passes, so a scene that pops itself during its own update or GUI event is not deleted
        /// while its code is still running.
        /// </summary>
        protected List<Scene> m_vDeleteStack = new List<Scene>();

        /// <summary>
        /// Set by update once the stack is empty.
        /// </summary>
        public bool     m_bDone = false;
        public int      m_nTotalTime = 0;

        /// <summary>
        /// Raised by resetTime, which Scene.showScene calls each time a scene is shown.
        /// </summary>
        public bool     m_bResetTime = false;

        /// <summary>
        /// Always holds a single orientation value, because setOrientation reduces combined flags
        /// to one.
        /// </summary>
        protected ScreenOrientation m_nOrientation = ScreenOrientation.ORIENT_NORMAL;
        /// <summary>
        /// Physical screen size in pixels. getScreenWidth and getScreenHeight divide these by
        /// m_nScreenScale; for example, 1600 x 960 at scale 2 gives 800 x 480.
        /// </summary>
        protected int   m_nScreenWidth, m_nScreenHeight;
        protected float m_nScreenScale = 1f;

        /// <summary>
        /// True while a pushed scene with m_bShowLoading is waiting or rendered but not yet shown.
        /// While it is set, render only draws loading screens, and update either returns early or
        /// breaks out of its scene passes.
        /// </summary>
        protected bool  m_bNewScenes = false;

        protected uint  m_nMainBufferId = 0;
        protected uint  m_nScreenBufferId = 0;
        protected bool  m_bScreenBufferInit = false;

        /// <summary>
        /// Stack index of the freeze-background scene whose backdrop was captured by the last
        /// render, or -1. Push, pop and bringToTop reset it, so the backdrop is captured again
        /// after the stack changes.
        /// </summary>
        protected int   m_nLastFreezeLevel = -1;

        /// <summary>
        /// Stays null until initEngine or setApplication assigns it. update, render, resumeEngine,
        /// suspendEngine and shutdownEngine call into it directly, so one of those two must run
        /// first.
        /// </summary>
        FCApplication m_pApplication = null;

        public Engine ()
        {
            m_nBusy = 0;
            m_pVersion = null;

            setOrientation(ScreenOrientation.ORIENT_NORMAL);

            m_bResetTime = false;

            m_pApplication = null;
        }

        /// <summary>
        /// Same as shutdownEngine: it tears down scenes, the application and the global managers.
        /// </summary>
        public void delete()
        { 
            shutdownEngine(); 
        }

        /// <summary>
        /// The scene is only registered here; it is not shown until it is pushed.
        /// </summary>
        public void addScene(Scene scene)
        {
            m_Scenes[scene.m_sName] = scene;
        }

        /// <summary>
        /// Returns false when the name is unknown. By default the scene is passed to SAFE_DELETE
        /// before it leaves the registry. It is not taken off the stack here.
        /// </summary>
        public bool remScene(string  sceneName, bool bDeleteScene = true)
        {
            if (m_Scenes.ContainsKey(sceneName))
            {
                if (bDeleteScene)
                    GlobalMembers.SAFE_DELETE(m_Scenes[sceneName]);
                m_Scenes.Remove(sceneName);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the name is unknown, and shows an error unless bHideErrors is set.
        /// </summary>
        public Scene getScene(string sceneName, bool bHideErrors = false)
        {
            if (m_Scenes.ContainsKey(sceneName)) 
                return m_Scenes[sceneName];

            if (!bHideErrors) 
                helper.showError(new string[] { String.Format("No scene named {0} found.", sceneName) });
            return null;
        }

        /// <summary>
        /// Returns null when the stack is empty.
        /// </summary>
        public Scene getTopScene()
        {
            if (m_vSceneStack.Count < 1) 
                return null;
            return m_vSceneStack[m_vSceneStack.Count - 1];
        }

        /// <summary>
        /// Moves a scene that is already on the stack to the top and keeps the others in order. It
        /// then calls loseFocus on the old top and regainFocus on the moved scene. With fewer than
        /// two scenes, or a scene not on the stack, nothing changes. A scene already on top is
        /// removed and re-added, and gets both calls on itself.
        /// </summary>
        public void bringToTop(Scene scene)
        {
            // Cleared first because any reorder changes what lies beneath a freeze-background
            // scene.
            m_nLastFreezeLevel = -1;
            if (m_vSceneStack.Count < 2) 
                return;

            int pos = m_vSceneStack.IndexOf(scene);
            if (pos != -1)
            {
                Scene oldy = m_vSceneStack[pos];
                Scene oldt = m_vSceneStack[m_vSceneStack.Count - 1];

                m_vSceneStack.RemoveAt(pos);
                m_vSceneStack.Add(oldy);

                oldt.loseFocus(oldy);
                oldy.regainFocus(oldt);
            }
        }

        /// <summary>
        /// Replaces the top scene. The pop runs first and is a no-op on an empty stack, so the
        /// scene below briefly regains focus and then loses it to the new one.
        /// </summary>
        public Scene setScene(string  sceneName, byte[] userData = null, bool bForceLoad = false)
        {
            popScene();
            return pushScene(sceneName, userData, bForceLoad);
        }

        public Scene setScene(Scene newScene, byte[] userData = null, bool bForceLoad = false)
        {
            popScene();	
            return pushScene(newScene, userData, bForceLoad);
        }

        /// <summary>
        /// Pops until popScene returns null. Every stacked scene is hidden and, if flagged, queued
        /// for deletion before the new root is pushed.
        /// </summary>
        public Scene setRootScene(string  sceneName, byte[] userData = null, bool bForceLoad = false)
        {
            while (popScene() != null) ;
            return pushScene(sceneName, userData, bForceLoad);
        }

        public Scene setRootScene(Scene newScene, byte[] userData = null, bool bForceLoad = false)
        {
            while (popScene() != null) ;
            return pushScene(newScene, userData, bForceLoad);
        }

        /// <summary>
        /// Looks the scene up with errors shown and returns null for an unknown name. A found name
        /// also resets the busy counter, which pushing a Scene object directly does not do.
        /// </summary>
        public Scene pushScene(string  sceneName, byte[] userData = null, bool bForceLoad = false)
        {
            Scene scene = getScene(sceneName);
            if (scene != null)
            {
                m_nBusy = 0;
				return pushScene(scene, userData, bForceLoad);
            }

            return null;
        }

        /// <summary>
        /// There are four outcomes. A null scene returns null, and a scene already on top is
        /// returned with nothing called. A scene that is active lower down is moved up by
        /// bringToTop. Otherwise the old top loses focus and the scene is appended. With
        /// m_bShowLoading set and no bForceLoad, it is left WAITING for render and update to bring
        /// it up over the next frames. Any other scene is activated, marked COMPLETE and shown at
        /// once.
        /// </summary>
        public Scene pushScene(Scene newScene, byte[] userData = null, bool bForceLoad = false)
        {
            m_nLastFreezeLevel = -1;

            if (newScene == null)
                return null;

            if (m_vSceneStack.Count < 1 || m_vSceneStack[m_vSceneStack.Count-1] != newScene)
            {
                if (newScene.m_bActive)
                {
                    helper.dlog(new string[] { "Trying to push scene which is already on stack! Bringing to top instead." });
                    bringToTop(newScene);
                    return newScene;
                }
			
                if (m_vSceneStack.Count > 0)
                    m_vSceneStack[m_vSceneStack.Count - 1].loseFocus(newScene);

                m_vSceneStack.Add(newScene);

                // User data is handed over before showScene, so a scene shown immediately already
                // has it when its layout loads.
                if (userData != null)
                    newScene.setUserData(userData);

                if (newScene.m_bShowLoading && !bForceLoad)
                {
                    m_bNewScenes = true;
                    newScene.m_nLoadState = SceneLoadState.SCENE_LOAD_WAITING;
                }
                else
                {
                    newScene.m_bActive = true;
                    newScene.m_nLoadState = SceneLoadState.SCENE_LOAD_COMPLETE;
                    newScene.showScene();
                }
            }

            return newScene;
        }

        /// <summary>
        /// Removes the top scene, hides it and clears m_bActive before the new top's regainFocus is
        /// called with it. Returns the popped scene, or null once the stack is empty, which lets
        /// callers clear the stack with while (popScene() != null).
        /// </summary>
        public Scene popScene()
        {
            m_nLastFreezeLevel = -1;
            if (m_vSceneStack.Count == 0)
            {
                return null;
            }

            m_nBusy = 0;
            Scene scene = m_vSceneStack[m_vSceneStack.Count - 1];
            m_vSceneStack.Remove(scene);

            scene.hideScene();
            scene.m_bActive = false;

            if (m_vSceneStack.Count > 0)
                m_vSceneStack[m_vSceneStack.Count - 1].regainFocus(scene);

            // Deletion is deferred to update, so the popped object is still valid when returned to
            // the caller.
            if (scene.m_bDeleteMe)
                m_vDeleteStack.Add(scene);

            return scene;
        }

        /// <summary>
        /// Draws a frame and copies it only when no scene is waiting to load and a load buffer id
        /// has been assigned (s_nLoadBuffer other than -1).
        /// </summary>
        public void saveLoadingImg()
        {
            if (!m_bNewScenes && Scene.s_nLoadBuffer != -1)
            {
                render();
                copyScreenBuffer();
            }
        }

        public void copyScreenBuffer()
        {
            if (Scene.s_nLoadBuffer == -1) return;
        }

        /// <summary>
        /// Redirects drawing into a new RenderTarget2D the size of the logical screen. The target
        /// is registered with the texture manager under the current s_nLoadBuffer id, and the
        /// returned id is stored back so that renderScreenBuffer and Scene.renderLoading can draw
        /// it later. Each call creates a new target, and endScreenBuffer must follow to send
        /// drawing back to the screen.
        /// </summary>
        public void beginScreenBuffer()
        {
            if (GlobalMembers.g_bHaveFramebuffers == false)
            {
                helper.showError(new string[] { "ERROR: Framebuffer objects not supported!" });
                return;
            }

            m_bScreenBufferInit = true;
            RenderTarget2D renderTarget = new RenderTarget2D(GlobalMembers.g_GraphicsDevice, getScreenWidth(), getScreenHeight());
            Scene.s_nLoadBuffer = GlobalMembers.mgrTexture.create((Texture2D)renderTarget, Scene.s_nLoadBuffer);

            GlobalMembers.g_GraphicsDevice.SetRenderTarget(renderTarget);
        }

        public void endScreenBuffer()
        {
            if (GlobalMembers.g_bHaveFramebuffers == false)
            {
                helper.showError(new string[] { "ERROR: Framebuffer objects not supported!" });
                return;
            }

            // Passing null restores the back buffer as the render target.
            GlobalMembers.g_GraphicsDevice.SetRenderTarget(null);
            if (Scene.s_nLoadBuffer == -1) return;
        }

        /// <summary>
        /// Draws the captured texture over the whole logical screen, and does nothing if no buffer
        /// id exists yet.
        /// </summary>
        public void renderScreenBuffer()
        {
            if (Scene.s_nLoadBuffer != -1)
            {
                GlobalMembers.mgrTexture.apply(Scene.s_nLoadBuffer);
                helper.fillRect(0, 0, getScreenWidth(), getScreenHeight(), 0x0);
            }
        }

        /// <summary>
        /// Input goes only to the top scene and is dropped while that scene is still loading. The
        /// stack must hold at least one scene when an event arrives.
        /// </summary>
        public void keyEvent(PtEvent e)
        {
            Scene scene = m_vSceneStack[m_vSceneStack.Count - 1];
            if (scene.m_nLoadState == SceneLoadState.SCENE_LOAD_COMPLETE)
                scene.keyEvent(e);
        }

        /// <summary>
        /// Copies the event's nx and ny into trueX and trueY before the top scene sees it.
        /// </summary>
        public void mouseEvent(PtEvent e)
        {
            Scene scene = m_vSceneStack[m_vSceneStack.Count - 1];
            if (scene.m_nLoadState == SceneLoadState.SCENE_LOAD_COMPLETE)
            {
                e.trueX = e.nx;
                e.trueY = e.ny;

                scene.mouseEvent(e);
            }
        }

        /// <summary>
        /// Uses the same gating as keyEvent: top scene only, and only once its load is complete.
        /// </summary>
        public void motionEvent(PtEvent e)
        {
            Scene scene = m_vSceneStack[m_vSceneStack.Count - 1];
            if (scene.m_nLoadState == SceneLoadState.SCENE_LOAD_COMPLETE)
                scene.motionEvent(e);
        }

        /// <summary>
        /// Advances one frame. With an empty stack it only sets m_bDone and returns. Otherwise it
        /// first finishes pending loads, then updates the top scene m_nSpeedMult times. After that
        /// come the font, sound and achievement managers, deferred scene deletions, GUI removals,
        /// the busy counter and finally the application.
        /// </summary>
        public void update(int nDT)
        {
            if (m_vSceneStack.Count == 0)
            {
                m_bDone = true;
                helper.sysLog(new string[] { "All scenes popped - shutting engine down..." });
                return;
            }

            m_nTotalTime += nDT;

            // Walks pending loads from bottom to top. A WAITING scene has not had its loading
            // screen drawn yet, so the whole update stops for this frame. A RENDERED scene is
            // activated and shown; if showScene leaves it inactive, the update also stops and
            // m_bNewScenes stays set. The flag is cleared only when every scene passes.
            if (m_bNewScenes)
            {
                foreach (Scene scene in m_vSceneStack)
                {
                    if (scene.m_nLoadState == SceneLoadState.SCENE_LOAD_WAITING)
                        return;

                    if (scene.m_nLoadState == SceneLoadState.SCENE_LOAD_RENDERED)
                    {
                        scene.m_bActive = true;
                        scene.showScene();

                        if (scene.m_bActive)
                        {
                            scene.m_nLoadState = SceneLoadState.SCENE_LOAD_COMPLETE;
                        }
                        else
                            return;
                    }
                }

                m_bNewScenes = false;
            }

            // If a pass changes the top scene, i restarts at -1 so the new top gets its own full
            // set of passes. For example, with m_nSpeedMult 3, a push during the second pass gives
            // the pushed scene three passes, five updates in all. The loop stops early if the
            // stack empties or a new scene starts loading.
            for (int i = 0; i < m_nSpeedMult; i++)
            {
                Scene scene = m_vSceneStack[m_vSceneStack.Count - 1];
                scene.update(nDT);

                if (m_vSceneStack.Count == 0)
                    break;

                if (m_vSceneStack[m_vSceneStack.Count - 1] != scene)
                    i = -1;

                if (m_bNewScenes)
                    break;
            }

            GlobalMembers.mgrFont.update();
            GlobalMembers.mgrSound.update(nDT);
            GlobalMembers.mgrAchievements.update(nDT);

            // Each queued scene is removed from the registry and deleted through remScene's
            // default. The queue is then emptied so no scene is handled twice.
            if (m_vDeleteStack.Count > 0)
            {
                foreach (Scene scene in m_vDeleteStack)
                    remScene(scene.m_sName);
                m_vDeleteStack.Clear();
            }
            GuiItem.finaliseRemove();


            // Capped at 10 so the counter stays small; isBusy only compares it with 5.
            if (m_nBusy < 10)
                m_nBusy++;

            m_pApplication.update(nDT);
        }

        /// <summary>
        /// Draws one frame. While scenes are loading, only their loading screens are drawn.
        /// Otherwise drawing starts at the highest full-screen scene, and everything below a
        /// freeze-background scene above it can be replaced by a cached image. The application is
        /// drawn last, followed by the achievements overlay unless either flag excludes it.
        /// </summary>
        public void render()
        {
            int i;
            int size = m_vSceneStack.Count;

            if (m_bNewScenes)
            {
                // Each WAITING or RENDERED scene draws its loading screen and becomes RENDERED,
                // which tells the next update it may show the scene.
                foreach (Scene scene in m_vSceneStack)
                {
                    if (scene.m_nLoadState == SceneLoadState.SCENE_LOAD_WAITING || scene.m_nLoadState == SceneLoadState.SCENE_LOAD_RENDERED)
                    {
                        scene.renderLoading();
                        scene.m_nLoadState = SceneLoadState.SCENE_LOAD_RENDERED;
                    }
                }

                m_nLastFreezeLevel = -1;
            }
            else
            {
                // Searches down from the top for the highest full-screen scene, and scenes below
                // it are never drawn. If no scene is full-screen, the search ends at 0. For
                // example, stack [A, B(full), C, D] gives 1, so A is skipped.
                int nLowestFs = Math.Max(0, size - 1);
                for (; nLowestFs > 0; nLowestFs--)
                {
                    if (m_vSceneStack[nLowestFs].m_bFullScreen)
                        break;
                }

                // Finds the highest freeze-background scene strictly above that full-screen scene.
                // For [A(full), B, C(freeze), D] this gives 2.
                int nHighestFreeze = -1;
                for (i = size - 1; i > nLowestFs; i--)
                {
                    if (m_vSceneStack[i].m_bFreezeBackground)
                    {
                        nHighestFreeze = i;
                        break;
                    }
                }

                // When the freeze level differs from last frame, the scenes below it are drawn
                // into the off-screen buffer with bTop false, and the loop below then draws the
                // whole range onto the screen. When the level matches, the cached buffer is drawn
                // instead and drawing resumes at the freeze scene. In the example, the first frame
                // draws A and B twice plus C and D, and later frames draw the buffer, C and D.
                if (nHighestFreeze > 0)
                {
                    if (nHighestFreeze != m_nLastFreezeLevel)
                    {
                        if (GlobalMembers.g_bHaveFramebuffers)
                        {
                            beginScreenBuffer();

                            for (i = nLowestFs; i < nHighestFreeze; i++)
                                m_vSceneStack[i].render(false);

                            endScreenBuffer();
                        }
                        else
                        {
                            // Without framebuffers, the lower scenes are drawn straight to the
                            // screen and nLowestFs moves past them, so the loop below does not
                            // draw them again.
                            for (; nLowestFs < nHighestFreeze; nLowestFs++)
                                m_vSceneStack[nLowestFs].render(false);

                            copyScreenBuffer();
                        }
                    }
                    else
                    {
                        renderScreenBuffer();
                        nLowestFs = nHighestFreeze;
                    }
                }

                // Stored so the next frame can reuse the buffer; it is -1 when no freeze scene
                // applies. Only the last scene is drawn with bTop true.
                m_nLastFreezeLevel = nHighestFreeze;
                for (; nLowestFs < size; nLowestFs++)
                    m_vSceneStack[nLowestFs].render(nLowestFs == size - 1);
            }

            m_pApplication.render();
            if (!GlobalMembers.USE_XBOX_SERVICE && !GlobalMembers.UN_UPDATE_VERSION)
                GlobalMembers.mgrAchievements.renderOverlay();
        }

        public ScreenOrientation getOrientation()
        {
            return m_nOrientation;
        }

        /// <summary>
        /// Keeps one orientation from the flags, checking NORMAL, LEFT, RIGHT and UPSIDEDOWN in
        /// that order. So LEFT | RIGHT becomes LEFT, and no known flag becomes NORMAL. Every
        /// stacked scene then repositions its GUI through rotateScene.
        /// </summary>
        public void setOrientation(ScreenOrientation nOrientation)
        {
            if ((nOrientation & ScreenOrientation.ORIENT_NORMAL) != 0)
                m_nOrientation = ScreenOrientation.ORIENT_NORMAL;
            else if ((nOrientation & ScreenOrientation.ORIENT_LEFT) != 0)
                m_nOrientation = ScreenOrientation.ORIENT_LEFT;
            else if ((nOrientation & ScreenOrientation.ORIENT_RIGHT) != 0)
                m_nOrientation = ScreenOrientation.ORIENT_RIGHT;
            else if ((nOrientation & ScreenOrientation.ORIENT_UPSIDEDOWN) != 0)
                m_nOrientation = ScreenOrientation.ORIENT_UPSIDEDOWN;
            else
                m_nOrientation = ScreenOrientation.ORIENT_NORMAL;

            foreach (Scene scene in m_vSceneStack)
                scene.rotateScene();
        }

        public int getScreenWidth(bool bNonRotated = false)
        {
            return (int)(m_nScreenWidth * (1.0f/m_nScreenScale));
        }
        public int getScreenHeight(bool bNonRotated = false)
        {
            return (int)(m_nScreenHeight * (1.0f/m_nScreenScale));
        }
        public Vec2D getScreenSize(bool bNonRotated = false) 
        {
            return new Vec2D(getScreenWidth(bNonRotated), getScreenHeight(bNonRotated));
        }

        public float getScreenScale()
        { return m_nScreenScale; }

        /// <summary>
        /// Returns the raw size stored by forceScreenSize, without the scale division.
        /// </summary>
        public int getScreenWidthUnscaled(bool bNonRotated = false)
        {
            return m_nScreenWidth; 
        }

        public int getScreenHeightUnscaled(bool bNonRotated = false)
        {
            return m_nScreenHeight; 
        }

        /// <summary>
        /// Called for "speed_multiply" changes. Zero or negative values are ignored, and the
        /// previous multiplier stays.
        /// </summary>
        public void settingChanged(ValInfo updatedVersion)
        {
            if (updatedVersion.value.i > 0)
            {
                m_nSpeedMult = updatedVersion.value.i;
            }
        }

        /// <summary>
        /// A null application is refused with an error, and the current one is kept.
        /// </summary>
        public void setApplication(FCApplication pApp)
        {
            if (pApp != null)
                m_pApplication = pApp;
            else
                helper.showError(new string[] { "You cannot set a null application. It must be valid at all times!" });
        }
        public FCApplication getApplication() { return m_pApplication; }


        /// <summary>
        /// Runs startup in order and returns false at the first step that fails, leaving whatever
        /// was created before it in place. The scale is stored before forceScreenSize, then InitSys
        /// and SetupGL run. The managers are then created and initialised in a fixed order, so the
        /// settings manager is ready before speed_multiply is read. The application is created
        /// last; it registers its scenes and then initialises.
        /// </summary>
        public bool initEngine (int nWidth, int nHeight, float nScale)
        {
            GlobalMembers.g_pPlatform = new PlatformWP7();

            m_nScreenScale = nScale;
            forceScreenSize (nWidth, nHeight);

            if (!InitSys())
                return (false);

            if (!SetupGL())
                return (false);

            helper.sysLog(new string[] { "--> Starting Managers!" });
            GlobalMembers.mgrFiles = new ManagerFiles();
            if (!GlobalMembers.mgrFiles.init())
                return (false);

            GlobalMembers.mgrSettings = new ManagerSettings();
			if (!GlobalMembers.mgrSettings.init())
                return (false);

            GlobalMembers.mgrTexture = new ManagerTexture();
            if (!GlobalMembers.mgrTexture.init())
                return (false);

            GlobalMembers.mgrFont = new ManagerFont();
            if (!GlobalMembers.mgrFont.init())
                return (false);

            GlobalMembers.mgrSound = new ManagerSound();
            if (!GlobalMembers.mgrSound.init())
                return (false);

            GlobalMembers.mgrAchievements = new ManagerAchievements();
            if (!GlobalMembers.mgrAchievements.init())
                return (false);

            GlobalMembers.mgrStrings = new ManagerStrings();
            if (!GlobalMembers.mgrStrings.init())
                return (false);

            helper.sysLog(new string[] { "InitSys():  System online!" });

            m_pVersion = new FMBuildInfo();

            m_nSpeedMult = 1;

            // Reads the stored multiplier, then registers this engine so later changes reach
            // settingChanged.
            m_nSpeedMult = GlobalMembers.mgrSettings.getVarI("speed_multiply", 1);
            GlobalMembers.mgrSettings.setHandler("speed_multiply", this);

            // A null result aborts startup. registerScenes runs before init.
            m_pApplication = FCApplication.createApplication();
            if (m_pApplication == null)
                return false;

            m_pApplication.registerScenes();
            m_pApplication.init();
            return true;
        }

        /// <summary>
        /// The application resumes first, then each stacked scene from bottom to top. In the base
        /// Scene, resuming cancels any mouse interaction held by its GUI.
        /// </summary>
        public void resumeEngine()
        {
            m_pApplication.resume();

            foreach (Scene scene in m_vSceneStack)
                scene.resumeScene();
		}

        /// <summary>
        /// Only the application is told; stacked scenes get no suspend call.
        /// </summary>
        public void suspendEngine()
        {
            m_pApplication.suspend();
		}

        /// <summary>
        /// Saves application state while the scenes are still stacked, then pops every scene and
        /// deletes the registered scenes. It then stops all sounds and shuts down and deletes the
        /// application. Last come the strings, achievements, sound, font, texture and files
        /// managers in that order, and finally the platform.
        /// </summary>
        public void shutdownEngine ()
        {
            helper.sysLog(new string [] { "shutdownEngine()" });

            m_nBusy = 0;

            m_pApplication.save();

            while (popScene() != null);

            if (m_vSceneStack.Count > 0)
            {
                foreach (Scene scene in m_vDeleteStack)
                {
                    if (!remScene(scene.m_sName))
                        GlobalMembers.SAFE_DELETE(scene);
                }
                m_vDeleteStack.Clear();
            }

            // Scenes still in the registry are passed to SAFE_DELETE here, and the registry is
            // then emptied.
            foreach (var entry in m_Scenes) 
            {
	            if (entry.Value != GlobalMembers.mgrSettings)
		            GlobalMembers.SAFE_DELETE(entry.Value);
            }

            m_Scenes.Clear();
            GuiItem.finaliseRemove();

            GlobalMembers.mgrSound.stopAll();
            m_pApplication.shutdown();

            GlobalMembers.SAFE_DELETE(m_pApplication);

            helper.sysLog(new string[] { "Shutting down system - Goodbye!" });
            
            GlobalMembers.SAFE_DELETE(m_pVersion);

            GlobalMembers.mgrStrings.shutdown();
            GlobalMembers.SAFE_DELETE(GlobalMembers.mgrStrings);
            GlobalMembers.mgrAchievements.shutdown();
            GlobalMembers.SAFE_DELETE(GlobalMembers.mgrAchievements);
            GlobalMembers.mgrSound.shutdown();
            GlobalMembers.SAFE_DELETE(GlobalMembers.mgrSound);
            GlobalMembers.mgrFont.shutdown();
            GlobalMembers.SAFE_DELETE(GlobalMembers.mgrFont);
            GlobalMembers.mgrTexture.shutdown();
            GlobalMembers.SAFE_DELETE(GlobalMembers.mgrTexture);
            GlobalMembers.mgrFiles.shutdown();
            GlobalMembers.SAFE_DELETE(GlobalMembers.mgrFiles);
            GlobalMembers.SAFE_DELETE(GlobalMembers.g_pPlatform);
        }

        /// <summary>
        /// Re-applying the current orientation makes each stacked scene reposition its GUI for the
        /// new size.
        /// </summary>
        public void forceScreenSize(int nWidth, int nHeight)
        {
            m_nScreenWidth = nWidth;
            m_nScreenHeight = nHeight;
            setOrientation(m_nOrientation);
        }

        /// <summary>
        /// With the flag set, render captures freeze backdrops through beginScreenBuffer and
        /// endScreenBuffer.
        /// </summary>
        public bool SetupGL()
        {
            helper.sysLog(new string [] { "SetupGL():  Initialising OpenGL!" });

            GlobalMembers.g_bHaveFramebuffers = true; // FBOs now always available

            return true;
        }

        /// <summary>
        /// Creates the shared random generator and returns engine flags and timers to their start
        /// values, with no pending loads and no captured freeze level. It always succeeds.
        /// </summary>
        public bool InitSys()
        {
            GlobalMembers.g_Random = new Random();

            helper.sysLog(new string [] { "InitSys: Starting system!" });

            m_bDone = false;
            m_bNewScenes = false;
            m_bScreenBufferInit = false;
            m_nLastFreezeLevel = -1;

            m_bScreenScalingEnabled = false;
            m_nInverseScreenScaleX = 1.0f;
            m_nInverseScreenScaleY = 1.0f;

            m_nTotalTime = 0;

            helper.sysLog(new string [] { "Window setup complete!" });
            return true;
        }
    
        public void ShutdownSys() 
        {

        }

        /// <summary>
        /// True for the first five updates after the counter is reset; see m_nBusy.
        /// </summary>
        public bool isBusy()
        {
            return m_nBusy < 5;
        }

        public int getTotalTime()
        {
        return m_nTotalTime;
        }

        /// <summary>
        /// m_pVersion is assigned in initEngine and released in shutdownEngine, so this is only
        /// usable between the two.
        /// </summary>
        public string getBuildString()
        {
            return String.Format("{0}", this.m_pVersion.getBuildNumberString());
        }

        /// <summary>
        /// Writes one "index - name" line per stacked scene, bottom first. The writer is flushed
        /// but not disposed, so the caller's stream stays open and remains the caller's to close.
        /// </summary>
        public void printStack(FileStream fs)
        {
            StreamWriter output = new StreamWriter(fs);
            
            for (int i = 0; i < m_vSceneStack.Count; i++)
                output.WriteLine("{0} - {1}", i, m_vSceneStack[i].m_sName);

            output.Flush();
        }

        public void resetTime()
        {
            m_bResetTime = true;
        }
    }
}
