/*
 * Hosts the game inside a Silverlight phone page and drives it from a GameTimer whose Update and
 * Draw handlers call into one GameFCArcade instance and the engine globals. The first navigation
 * into the page creates the game, later ones resume it, and navigation away suspends the engine
 * and stops the timer. Web pages are shown either in the page's embedded WebBrowser control or by
 * launching the phone browser. The graphics device's sharing mode is switched between XNA drawing
 * (true) and Silverlight drawing (false) as the browser opens, loads, fails or closes. The update
 * loop also shuts the app down when the game asks to exit or the device has too little memory.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Resources;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;
using Microsoft.Phone.Tasks;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using System.Windows.Navigation;

using engine;
using FCGameEngine;
using FCArcadeLib;

using SocialNetwork;

namespace FCArcade
{
    /// <summary>
    /// The Silverlight Page that hosts the Game.
    /// </summary>
    public partial class GamePage : PhoneApplicationPage
    {
        private const string ExtendedPermissions = @"user_about_me,read_stream,publish_stream";
        private ContentManager contentManager;
        private GameTimer timer;
        private SpriteBatch spriteBatch;
        private UIElementRenderer elementRenderer;
        private RasterizerState oldRasterizerState;
        private GameFCArcade fcGame;
        /// <summary>
        /// Set once shutdown has begun; OnUpdate uses it to shut down only once and OnNavigatedTo
        /// uses it to skip all setup.
        /// </summary>
        private bool waitingExit;
        /// <summary>
        /// Device memory in whole megabytes, e.g. 536870912 bytes / 1024 / 1024 = 512.
        /// </summary>
        private int totalMem;

        /// <summary>
        /// Constructor for the Page.
        /// </summary>
        public GamePage()
        {
            InitializeComponent();

            // Get the content manager from the application
            contentManager = (Application.Current as App).Content;
            totalMem = (int)(DeviceStatus.DeviceTotalMemory / 1024 / 1024);

            // Create a timer for this page
            timer = new GameTimer();
            // A zero interval makes the timer fire Update as often as it can instead of at a fixed
            // step.
            timer.UpdateInterval = TimeSpan.Zero;
            timer.Update += OnUpdate;
            timer.Draw += OnDraw;

            LayoutUpdated += new EventHandler(GamePage_LayoutUpdated);
            SupportedOrientations = SupportedPageOrientation.Landscape;
            webBrowser.Loaded += new RoutedEventHandler(webBrowserOnLoaded);
            GlobalMembers.gResourceManager = FCArcade.AppResources.ResourceManager;
        }

        /// <summary>
        /// Creates every folder in a slash-separated path, replaces any existing file and writes
        /// the bytes. For "a/b/c.dat" the loop creates "a" and then "a" combined with "b", and the
        /// last piece "c.dat" is taken as the file name.
        /// </summary>
        void SaveToIsoStore(string fileName, byte[] data)
        {
            string sDirectory = string.Empty;
            string delim = @"/";
            char[] charSeparators = delim.ToCharArray();
            string[] folders = fileName.Split(charSeparators);

            IsolatedStorageFile d = IsolatedStorageFile.GetUserStoreForApplication();
            for (int f = 0; f < folders.Length - 1; ++f)
            {
                sDirectory = System.IO.Path.Combine(sDirectory, folders[f]);
                d.CreateDirectory(sDirectory);
            }
            if (d.FileExists(fileName))
            {
                // delete first
                d.DeleteFile(fileName);
            }
            using (BinaryWriter writer = new BinaryWriter(d.CreateFile(fileName)))
            {
                writer.Write(data);
                writer.Close();
            }
        }

        private void webBrowserOnLoaded(object sender, RoutedEventArgs e)
        {
            webBrowser.Navigating += new EventHandler<NavigatingEventArgs>(webBrowser_Navigating);
            webBrowser.NavigationFailed += new System.Windows.Navigation.NavigationFailedEventHandler(webBroswerFailedEvent);
            webBrowser.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(webBroswerLoadComplete);
            webBrowser.Visibility = System.Windows.Visibility.Visible;
        }

        void webBrowser_Navigating(object sender, NavigatingEventArgs e)
        {
            webBrowser.IsEnabled = false;
            // Absolute links are not opened in the embedded control: navigation is cancelled and
            // the URI is stored for the phone browser path, which OnUpdate then launches.
            if (e.Uri.IsAbsoluteUri)
            {
                e.Cancel = true;
                fcGame.openBrowser();
                fcGame.uisingIEBrowser(true);
                GlobalMembers.g_WebBrowserInfo.uri = new Uri(e.Uri.AbsoluteUri, UriKind.Absolute);
                SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
            }
        }

        /// <summary>
        /// Removes the "wait" scene if it is on top, clears the navigating flag and hands drawing
        /// back to XNA so the game shows again.
        /// </summary>
        private void webBroswerFailedEvent(object sender, NavigationFailedEventArgs e)
        {
            Scene curScene = GlobalMembers.g_pEng.getTopScene();
            if (curScene != null && curScene.m_sName == "wait")
            {
                GlobalMembers.g_pEng.popScene();
            }
            GlobalMembers.g_WebBrowserInfo.navigating = false;
            fcGame.closeBrowser();
            fcGame.navigationFailed();
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
        }

        /// <summary>
        /// On a successful load the control is enabled and marked as displayed, and sharing is
        /// turned off so Silverlight draws the page holding the browser.
        /// </summary>
        private void webBroswerLoadComplete(object sender, NavigationEventArgs e)
        {
            Scene curScene = GlobalMembers.g_pEng.getTopScene();
            if (curScene != null && "wait" == curScene.m_sName)
            {
                GlobalMembers.g_pEng.popScene();
            }
            GlobalMembers.g_WebBrowserInfo.navigating = false;
            webBrowser.IsEnabled = true;
            fcGame.DisplayBrowser(true);
            fcGame.ussingWebBrowser(true);
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
        }

        private void webBrowserEvent(object sender, NotifyEventArgs e)
        {
            // A non-empty value is taken as an absolute URL for the phone browser; an empty value
            // closes the browser and returns drawing to the game.
            if(e.Value.Length > 0)
            {
                fcGame.openBrowser();
                fcGame.uisingIEBrowser(true);
                GlobalMembers.g_WebBrowserInfo.uri = new Uri(e.Value, UriKind.Absolute);
            }
            else
            {
                GlobalMembers.mgrSound.play(SoundConstant.SND_MENU_CANCEL, false);
                fcGame.closeBrowser();
                webBrowser.IsEnabled = false;
                SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
                fcGame.resetInput();
            }
        }

        private void GamePage_LayoutUpdated(object sender, EventArgs e)
        {

            // Once the page has been laid out we can determine the correct ActualWidth/ActualHeight for the graphics device. These
            // values are only applicable if we have a girdsplitter - otherwise, they are equal to the overall page width/height.
            if (ActualWidth > 0 && ActualHeight > 0)
            {
                // Runs on every layout pass, so the back buffer follows the page size whenever it
                // is known.
                SharedGraphicsDeviceManager.Current.PreferredBackBufferWidth = (int)ActualWidth;
                SharedGraphicsDeviceManager.Current.PreferredBackBufferHeight = (int)ActualHeight;
            }

            // Once the render element has been laid out we can create a UIElement renderer
            if (elementRenderer == null)
            {
                int nRenderWidth = (int)ActualWidth;
                int nRenderHeight = (int)ActualHeight;

                elementRenderer = new UIElementRenderer(this, nRenderWidth, nRenderHeight);
            }
        }

        // When navigating to the page, reset the graphics device sharing mode and perform other initialization
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Once shutdown has begun, returning to the page must not restart the timer or resume
            // the engine.
            if (waitingExit)
            {
                return;
            }
            bool uiSharedMode = true;
            // Sharing stays off only when the embedded browser is showing. A stale phone-browser
            // flag is cleared in that case, and when coming back from the phone browser it is
            // closed so the game draws again.
            if (fcGame != null && fcGame.isDisplayedBrowser())
            {
                if (fcGame.isUsingWebBrowser())
                {
                    webBrowser.IsEnabled = true;
                    uiSharedMode = false;
                    if (fcGame.isUsingIEBrowser())
                    {
                        fcGame.uisingIEBrowser(false);
                    }
                }
                else if (fcGame.isUsingIEBrowser())
                {
                    fcGame.closeBrowser();
                }
            }
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(uiSharedMode);

            // Restores the rasterizer state saved in OnNavigatedFrom before any drawing resumes.
            if( oldRasterizerState != null )
                SharedGraphicsDeviceManager.Current.GraphicsDevice.RasterizerState = oldRasterizerState;

            // Create a new SpriteBatch, which can be used to draw textures.
            if (spriteBatch == null)
            {
                spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);
            }

            // Initialize FairChild arcade game.
            if (fcGame == null)
            {
                fcGame = new GameFCArcade(contentManager, SharedGraphicsDeviceManager.Current.GraphicsDevice);
                fcGame.Initialize();
            }
            else
            {
                // A returning visit keeps the existing game and resumes the engine, and clearing
                // input drops any touch state left from before.
                GlobalMembers.g_pEng.resumeEngine();
                fcGame.resetInput();
            }
            
            timer.Start();
            base.OnNavigatedTo(e);
        }

        // When navigating away from the page, reset the graphics device to detach it from XNA rendering
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            GlobalMembers.g_pEng.getApplication().suspend();
            timer.Stop();
            // The rasterizer state is saved here because it is reapplied on the next
            // OnNavigatedTo.
            oldRasterizerState = SharedGraphicsDeviceManager.Current.GraphicsDevice.RasterizerState;
            // Turning sharing off lets Silverlight draw whatever page comes next.
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
            
            base.OnNavigatedFrom(e);
        }
        /// <summary>
        /// Allows the page to run logic such as updating the game.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event data for the event.</param>
        private void OnUpdate(object sender, GameTimerEventArgs e)
        {
            // On the first tick that meets either condition, a low-memory message is shown if
            // memory was the cause, the engine is shut down and the app exits.
            if (GlobalMembers.ExitGame || totalMem <= 256) // Devices with 256MB memory do not have enough memory space to play games
            {
                if (!waitingExit)
                {
                    if (totalMem <= 256)
                    {
                        string deviceErrorMessage = GlobalMembers.mgrStrings.getString(0);
                        MessageBox.Show(deviceErrorMessage);
                    }

                    GlobalMembers.g_pEng.shutdownEngine();
                    waitingExit = true;
                    FCHelpers.exitApp();
                    return;
                }
            }

            // The game is not updated while a browser is displayed or while the Guide is showing,
            // and elapsed time is passed as whole milliseconds.
            if (!fcGame.isDisplayedBrowser())
            {
                try
                {
                    if (!Guide.IsVisible)
                    {
                        fcGame.Update((int)e.ElapsedTime.TotalMilliseconds);
                    }
                }
                catch (GameUpdateRequiredException ex)
                {
                    // Displays a message box that informs the user that there is a mandatory title update that they must download in order to continue.
                    if (GlobalMembers.USE_XBOX_SERVICE)
                    {
                        // When USE_XBOX_SERVICE is off, the exception is dropped and the frame
                        // goes on.
                        FCHelpers.HandleGameUpdateRequired(ex);
                    }
                }
            }

            // Options for showing a web page:
            // 1. Web browser control is shared with XNAGraphicsDevice
            // 2. IE is opened by launcher then go back to game application
            if (fcGame.needOpenBrowser())
            {
                // The phone browser path launches WebBrowserTask. If Show throws, the request is
                // closed and browserOpened is never called.
                if (fcGame.isUsingIEBrowser())
                {
                    try
                    {
                        // Launch IE with external URL
                        WebBrowserTask wbTask = new WebBrowserTask();
                        wbTask.URL = fcGame.getBrowserUri().AbsoluteUri;
                        wbTask.Show();
                    }
                    catch (Exception)
                    {
                        fcGame.closeBrowser();
                        return;
                    }

                    fcGame.DisplayBrowser(true);
                }
                else
                {
                    // For the embedded path the browser is marked not displayed until
                    // webBroswerLoadComplete sets it.
                    webBrowser.Navigate(fcGame.getBrowserUri());
                    SupportedOrientations = SupportedPageOrientation.Landscape;
                    fcGame.DisplayBrowser(false);
                }
                // Marks the open request as handled, since needOpenBrowser is checked on every
                // tick.
                fcGame.browserOpened();
            }
        }

        /// <summary>
        /// Allows the page to draw itself.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event data for the event.</param>
        private void OnDraw(object sender, GameTimerEventArgs e)
        {
            // Draw the render element
            if (elementRenderer.Texture == null)
                elementRenderer.Render();
            // draw fairchild arcade
            if (!fcGame.isDisplayedBrowser() || fcGame.isUsingIEBrowser())
            {
                // The game draws only when no browser is waiting to open and the embedded browser
                // is not in use, so it never draws over a web page.
                if (!fcGame.needOpenBrowser() && !fcGame.isUsingWebBrowser())
                {
                    fcGame.Draw();
                    if (FCHelpers.displayTitleUpdateMessage)
                    {
                        FCHelpers.DisplayTitleUpdateMessage();
                    }
                }
            }
        }

        private void OnBackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the back key from leaving the page; the game decides through
            // confirmExitGame, and the cancel sound plays when that returns false.
            e.Cancel = true;
            GlobalMembers.g_bHandleBackButton = true;
            if (!fcGame.confirmExitGame())
            {
                GlobalMembers.mgrSound.play(SoundConstant.SND_MENU_CANCEL, false);
            }

            // When the embedded browser is showing, back closes it, returns drawing to XNA and
            // clears the back-button flag.
            if (fcGame.isDisplayedBrowser() && !fcGame.isUsingIEBrowser())
            {
                webBrowser.IsEnabled = false;
                fcGame.closeBrowser();
                SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
                GlobalMembers.g_bHandleBackButton = false;
            }
        }
    }
}
