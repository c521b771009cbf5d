/*
 * Hosts GameFCArcade in a desktop MonoGame window. Each Update runs frame and each Draw runs
 * render, and window activation and deactivation resume and suspend the engine. Escape presses
 * become back-key presses, and left-button presses, moves and releases become engine touch events,
 * flipped to a bottom-left origin and scaled to the engine's screen size. FileContentManager reads
 * textures, sounds and raw byte arrays directly from files under Content, using a service provider
 * that LoadContent fills with the graphics device manager. Once GlobalMembers.ExitGame is set, the
 * engine is shut down once and waitingExit stops all later host work.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Phone.Tasks;

namespace FCArcade
{
    /// <summary>
    /// Reads the game's content as plain files under Content/: PNG textures, WAV sounds and raw data files.
    /// Anything else (the fonts) comes from the content pipeline's .xnb files.
    /// </summary>
    public class FileContentManager : ContentManager
    {
        /// <summary>
        /// Asset names passed to Load are combined with this "Content" root to form the file path.
        /// </summary>
        public FileContentManager(IServiceProvider serviceProvider) : base(serviceProvider, "Content")
        {
        }

        /// <summary>
        /// Each call for these three types opens the file and builds a new object, because this
        /// path never reaches the base loader's cache; every other type goes to the base loader.
        /// </summary>
        public override T Load<T>(string assetName)
        {
            if (typeof(T) != typeof(Texture2D) && typeof(T) != typeof(SoundEffect) && typeof(T) != typeof(byte[]))
                return base.Load<T>(assetName);

            // The stream is disposed when the block ends, after the texture, sound or array has
            // been built from it.
            using (Stream stream = TitleContainer.OpenStream(System.IO.Path.Combine(RootDirectory, assetName)))
            {
                if (typeof(T) == typeof(Texture2D))
                {
                    // The provider must hold an IGraphicsDeviceService, which LoadContent
                    // registers before this manager is used.
                    IGraphicsDeviceService graphics = (IGraphicsDeviceService)ServiceProvider.GetService(typeof(IGraphicsDeviceService));
                    return (T)(object)Texture2D.FromStream(graphics.GraphicsDevice, stream);
                }
                if (typeof(T) == typeof(SoundEffect))
                    return (T)(object)SoundEffect.FromStream(stream);
                // Any other type reaching here is byte[], so the whole file is copied into memory
                // and returned as one array.
                MemoryStream data = new MemoryStream();
                stream.CopyTo(data);
                return (T)(object)data.ToArray();
            }
        }
    }

    /// <summary>
    /// The desktop host of the game: does what GamePage does on the phone.
    /// The mouse is the finger, Escape is the Back key.
    /// </summary>
    public class FCArcadeHost : Game
    {
        private GraphicsDeviceManager graphics;
        private GameFCArcade fcGame;
        /// <summary>
        /// Set once exit begins; after that, activation, deactivation and render do nothing and
        /// frame returns at its first check.
        /// </summary>
        private bool waitingExit;
        /// <summary>
        /// Last frame's button, key and pointer state, kept so that only changes produce events.
        /// </summary>
        private bool mouseDown;
        private int mouseX, mouseY;
        private bool backDown;

        public FCArcadeHost()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 480;
            IsMouseVisible = true;
            Window.Title = "FC Arcade";
        }

        public GameFCArcade FCGame { get { return fcGame; } }

        protected override void LoadContent()
        {
            AppServiceProvider services = new AppServiceProvider();
            // The GraphicsDeviceManager is registered as the graphics service so that
            // FileContentManager can find the device when it creates textures.
            services.AddService(typeof(IGraphicsDeviceService), graphics);
            GlobalMembers.gResourceManager = AppResources.ResourceManager;
            fcGame = new GameFCArcade(new FileContentManager(services), GraphicsDevice);
            fcGame.Initialize();
        }

        protected override void OnActivated(object sender, EventArgs args)
        {
            base.OnActivated(sender, args);
            // Activation can arrive before LoadContent has built the game, or during exit; both
            // cases are ignored.
            if (fcGame == null || waitingExit)
                return;
            // as GamePage.OnNavigatedTo when the page comes back
            if (fcGame.isDisplayedBrowser() && fcGame.isUsingIEBrowser())
                fcGame.closeBrowser();
            GlobalMembers.g_pEng.resumeEngine();
            fcGame.resetInput();
        }

        protected override void OnDeactivated(object sender, EventArgs args)
        {
            base.OnDeactivated(sender, args);
            // as GamePage.OnNavigatedFrom
            if (fcGame != null && !waitingExit)
                GlobalMembers.g_pEng.getApplication().suspend();
        }

        protected override void Update(GameTime gameTime)
        {
            // Elapsed time is truncated to whole milliseconds, so a 16.67 ms frame is passed as
            // 16.
            frame((int)gameTime.ElapsedGameTime.TotalMilliseconds);
            base.Update(gameTime);
        }

        // one frame of GamePage.OnUpdate
        public void frame(int elapsedMs)
        {
            // Exit is checked before anything else, and shutdownEngine and Exit run only on the
            // first frame that sees the flag.
            if (GlobalMembers.ExitGame)
            {
                if (!waitingExit)
                {
                    GlobalMembers.g_pEng.shutdownEngine();
                    waitingExit = true;
                    Exit();
                }
                return;
            }

            // Input is read before the game update, so the events from this frame reach this
            // frame's Update.
            backKey();
            mouseTouch();

            // The game is not updated while its browser is shown or the Guide is visible.
            if (!fcGame.isDisplayedBrowser())
            {
                try
                {
                    if (!Guide.IsVisible)
                        fcGame.Update(elapsedMs);
                }
                catch (GameUpdateRequiredException ex)
                {
                    if (GlobalMembers.USE_XBOX_SERVICE)
                        FCHelpers.HandleGameUpdateRequired(ex);
                }
            }

            // After the task is shown and both browser flags are set, deactivation and then
            // activation run back to back. This suspends the application, then, because both flags
            // are now true, closes the browser, resumes the engine and resets input, all within
            // one frame.
            if (fcGame.needOpenBrowser())
            {
                // the phone's browser: the page is left, then comes back when the browser closes
                WebBrowserTask wbTask = new WebBrowserTask();
                wbTask.URL = fcGame.getBrowserUri().AbsoluteUri;
                wbTask.Show();
                fcGame.uisingIEBrowser(true);
                fcGame.DisplayBrowser(true);
                fcGame.browserOpened();
                OnDeactivated(this, EventArgs.Empty);
                OnActivated(this, EventArgs.Empty);
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            render();
            base.Draw(gameTime);
        }

        // GamePage.OnDraw
        public void render()
        {
            // Nothing is drawn during exit or while a browser other than the IE one is displayed,
            // and also not while a browser is pending or the web browser is in use.
            if (fcGame != null && !waitingExit && (!fcGame.isDisplayedBrowser() || fcGame.isUsingIEBrowser()))
            {
                if (!fcGame.needOpenBrowser() && !fcGame.isUsingWebBrowser())
                {
                    fcGame.Draw();
                    if (FCHelpers.displayTitleUpdateMessage)
                        FCHelpers.DisplayTitleUpdateMessage();
                }
            }
        }

        // Escape is the phone's Back key (GamePage.OnBackKeyPress)
        private void backKey()
        {
            // IsActive keeps key presses made while the window lacks focus from counting.
            bool down = IsActive && Keyboard.GetState().IsKeyDown(Keys.Escape);
            // Only the change from up to down fires, so holding Escape gives one press.
            if (down && !backDown)
                backKeyPress();
            backDown = down;
        }

        public void backKeyPress()
        {
            GlobalMembers.g_bHandleBackButton = true;
            // The cancel sound plays only when confirmExitGame returns false.
            if (!fcGame.confirmExitGame())
                GlobalMembers.mgrSound.play(SoundConstant.SND_CANCEL, false);
        }

        // DesktopGL's TouchPanel never reports the mouse: send the engine the events InputTouch makes from a touch
        private void mouseTouch()
        {
            Microsoft.Xna.Framework.Input.MouseState state = Mouse.GetState();
            bool down = IsActive && state.LeftButton == ButtonState.Pressed;
            // With no top scene the stored state is left unchanged, so a press already recorded
            // produces no up event until a scene exists.
            if (GlobalMembers.g_pEng.getTopScene() == null)
                return;
            // At most one event is sent per frame: down on a new press, move while held and the
            // pointer has changed, and up on release. Losing focus counts as a release.
            if (down && !mouseDown)
                touchEvent(PTEventType.PTE_MOUSE_DOWN, state.X, state.Y);
            else if (down && (state.X != mouseX || state.Y != mouseY))
                touchEvent(PTEventType.PTE_MOUSE_MOVE, state.X, state.Y);
            else if (!down && mouseDown)
                touchEvent(PTEventType.PTE_MOUSE_UP, state.X, state.Y);
            mouseDown = down;
            mouseX = state.X;
            mouseY = state.Y;
        }

        public static void touchEvent(PTEventType type, int x, int y)
        {
            int px = x;
            // Example: in an 800x480 viewport with an engine screen of 1600x960, a click at
            // (400,120) gives py = 480-120 = 360, then px = 400*2 = 800 and py = 360*2 = 720.
            int py = (int)(GlobalMembers.g_GraphicsDevice.Viewport.Height - y);
            px = (int)(px * ((float)GlobalMembers.g_pEng.getScreenWidth(false) / (float)GlobalMembers.g_GraphicsDevice.Viewport.Width));
            py = (int)(py * ((float)GlobalMembers.g_pEng.getScreenHeight(false) / (float)GlobalMembers.g_GraphicsDevice.Viewport.Height));
            PtEvent e = new PtEvent();
            e.type = type;
            // The deltas are measured from the position stored in InputTouch for touch 0, and that
            // stored position is then overwritten, so this shares touch-0 state with InputTouch.
            e.dx = type == PTEventType.PTE_MOUSE_MOVE ? px - InputTouch.mLx[0] : 0;
            e.dy = type == PTEventType.PTE_MOUSE_MOVE ? py - InputTouch.mLy[0] : 0;
            e.nx = InputTouch.mLx[0] = px;
            e.ny = InputTouch.mLy[0] = py;
            // val 1 is the value that GuiCheckbox and GuiCurrency require before they act on a
            // pointer event.
            e.val = 1;
            GlobalMembers.g_pEng.mouseEvent(e);
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The host is disposed when Run returns.
            using (FCArcadeHost game = new FCArcadeHost())
                game.Run();
        }
    }
}
