/*
 * Runs the startup splash, advancing two independent sequences on each update. The connection
 * sequence signs in, fetches achievements and loads the profile, then syncs achievements. The
 * image sequence shows splash images and fades, then pushes the menu scenes and pops the splash.
 * The connection step moves only while m_bConWait is false, and the sign-in event and the
 * achievement callback clear that flag, sharing m_bAchievementsDone under m_ConLock. nextState
 * advances the image sequence and swaps textures, while render draws the current image at
 * m_fAlpha.
 */
namespace FCArcade
{
	using Microsoft.Xna.Framework.GamerServices;
	using Microsoft.Xna.Framework.Media;
	using System;
	
	internal class SceneSplash : Scene
	{
		/// <summary>
		/// Current SplashState value; nextState increases it by one.
		/// </summary>
		protected int m_nImgState;

		protected int m_nImg;

		protected int m_nTimer;

		protected bool m_bSkip;

		protected bool m_bLoadComplete;

		protected float m_fAlpha;

		protected GuiLoadingWheel m_pLoading;

		private static int nCurStage;
		
		/// <summary>
		/// Connection step, counted up from 0 by update; the callbacks test for 1 and 2, the first
		/// two steps it reaches.
		/// </summary>
		public int m_nConState;

		/// <summary>
		/// While true, the connection step is held until a callback clears it.
		/// </summary>
		public bool m_bConWait;

		private readonly object m_ConLock = new object();

		/// <summary>
		/// Set from the async achievement callback and read under m_ConLock.
		/// </summary>
		private bool m_bAchievementsDone;
		
		public SceneSplash(string sceneName) : base(sceneName)
		{
			this.m_nImg = -1;
		}
		
		/// <summary>
		/// Resets both sequences; m_nImgState starts at 1, so nextState brings it to 2. When user
		/// music is playing, a yes/no message box showing string 677 is pushed and the sound
		/// manager is marked as paused in the splash.
		/// </summary>
		public override void showScene()
		{
	        base.showScene();
            this.m_pLoading = (GuiLoadingWheel)this.m_Gui.getItem(160441615, 0);
			this.m_bLoadComplete = false;
			this.m_bSkip = false;
			this.m_nImg = -1;
			this.m_nImgState = 1;
			this.nextState();
			this.m_fAlpha = (float)1;
			this.m_bConWait = false;
			this.m_nConState = 0;
			GlobalMembers.mgrSound.m_bPausedInSplashScene = false;
			if (GlobalMembers.mgrSound.isPlayingUserMusic())
			{
				string msgText = GlobalMembers.mgrStrings.getString(677);
				GlobalMembers.mgrSound.m_bPausedInSplashScene = true;
				SceneMsgBox pMsgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
				pMsgBox.init(this, MsgType.MSGBOX_YESNO, -1, msgText);	
			}
		}
		
		public override void hideScene()
		{
	        base.hideScene();
			GlobalMembers.mgrTexture.unload(ref this.m_nImg);
		}
		
		/// <summary>
		/// A mouse-down that the base scene does not handle sets m_bSkip, which ends the current
		/// image state on the next update; every mouse event is consumed.
		/// </summary>
		public override bool mouseEvent(PtEvent e)
		{
			if (base.mouseEvent(e))
			{
				return true;
			}
			if (e.type == PTEventType.PTE_MOUSE_DOWN)
			{
				this.m_bSkip = true;
			}
			return true;
		}
		
		/// <summary>
		/// Answer to the music box: Yes stops MediaPlayer, and either answer clears the paused
		/// flag.
		/// </summary>
		public override void guiEvent(GuiEventType type, GuiItem pItem = null)
		{
			if (type == GuiEventType.GUI_MESSAGEBOX_YES)
			{
				MediaPlayer.Stop();
				GlobalMembers.mgrSound.m_bPausedInSplashScene = false;
			}
			else
			{
				GlobalMembers.mgrSound.m_bPausedInSplashScene = false;
			}
		}
		
		/// <summary>
		/// Handles the connection step first, then the image timer. nTime defaults to 4000 and some
		/// states override it; the image state advances once the timer reaches nTime or m_bSkip is
		/// set.
		/// </summary>
		public override void update(int nDT)
		{
			base.update(nDT);
			if (!this.m_bConWait)
			{
				this.m_nConState++;
				switch (this.m_nConState)
				{
	                // Sign in
	                case (int)(SplashConnection.SPLASH_CONNECTION_SIGNIN):
					{
						helper.dlog("SPLASH_CON_SIGNIN");
						this.m_bConWait = true;

                        // The wait stays set until GamerSignedInCallback clears it at step 1.
                        SignedInGamer.SignedIn += GamerSignedInCallback;

						break;
					}
                    
	                // Sync online profile
	                case (int)(SplashConnection.SPLASH_CONNECTION_SYNC):
					{
						helper.dlog("SPLASH_CON_SYNC");
						// Checked under the lock, so whether the callback finishes before or after
						// this point, either this step passes at once or the callback clears the
						// wait later.
						lock (this.m_ConLock)
						{
							this.m_bConWait = !this.m_bAchievementsDone;
						}
						GlobalMembers.g_pProfile.loadProfile(false);
						break;
					}
                    
	                // Complete
	                case (int)(SplashConnection.SPLASH_CONNECTION_DONE):
	                {
	            		helper.dlog("SPLASH_CON_DONE");
	            		// Holds the counter here permanently, ending the connection sequence.
	            		this.m_bConWait = true;
	                    if(GlobalMembers.USE_TRIAL_VERSION == false)
                        {
                            GlobalMembers.g_pProfile.syncAchievements();
                        }
                        
	                    break;
	                }
				}
			}
			this.m_nTimer += nDT;
			int nTime = 4000;
			switch (this.m_nImgState)
			{
				case (int)SplashState.SPLASH_DEFAULT:
				{
					nTime = 800;
					// Alpha runs from 1 to 0 as the timer goes from 0 to 800.
					this.m_fAlpha = MathHelpers.lerp(1f, 0f, 0f, (float)nTime, (float)this.m_nTimer, true);
					break;
				}
				case (int)SplashState.SPLASH_EA:
				{
					// Stays at 1 until 3200, then falls to 0 by 4000.
					this.m_fAlpha = MathHelpers.lerp(1f, 0f, (float)(nTime - 800), (float)nTime, (float)this.m_nTimer, true);
					break;
				}
				case (int)SplashState.SPLASH_GAME:
				{
					this.m_fAlpha = MathHelpers.lerp(0f, 1f, 0f, 800, (float)this.m_nTimer, true);
					break;
				}
				case (int)SplashState.SPLASH_WAIT:
				{
					this.m_fAlpha = 1f;
					this.m_nTimer = 0;
					// Advances to the next state on this frame's check.
					this.m_bSkip = true;
					break;
				}
				case (int)SplashState.SPLASH_LOADING:
				{
					// The menu scenes are pushed beneath the splash so that it can fade out over
					// them.
					GlobalMembers.g_pEng.pushScene("background", null, true);
					GlobalMembers.g_pEng.pushScene("menu", null, true);
					GlobalMembers.g_pEng.bringToTop(this);
					GlobalMembers.isInitialized = true;
					this.m_bSkip = true;
					nTime = (int)(0);
					break;
				}
				case (int)SplashState.SPLASH_FADE_OUT:
				{
					nTime = 800;
					// Starting at 1.1 keeps the image fully opaque for the early part of the fade,
					// since render clamps values above 1. Once alpha drops below 1, the menu
					// underneath is updated as well.
					this.m_fAlpha = MathHelpers.lerp(1.1f, 0f, 0f, (float)nTime, (float)this.m_nTimer, true);
					if (this.m_fAlpha < 1f)
					{
						Scene pMenu = GlobalMembers.g_pEng.getScene("menu", false);
						pMenu.update(nDT);
					}
					break;
				}
				default:
				{
					break;
				}
			}
			if (this.m_nTimer >= nTime || this.m_bSkip)
			{
				this.nextState();
			}
		}
		
		public override void render(bool bTop)
		{
			if (this.m_fAlpha > 1f)
			{
				WPGL.glColor4f(1, 1, 1, 1);
			}
			else
			{
				WPGL.glColor4f(1, 1, 1, this.m_fAlpha);
			}
			GlobalMembers.mgrTexture.apply(this.m_nImg, false);
			helper.setBlend(helper.BlendMode.BLEND_NORMAL);
			helper.fillRect(0, 0, (float)GlobalMembers.g_pEng.getScreenWidth(false), (float)GlobalMembers.g_pEng.getScreenHeight(false));
			base.render(bTop);
		}
		
		/// <summary>
		/// Advances the image state, resets the timer and skip flag, and loads the new image before
		/// unloading the old one. The loading wheel is shown only in state 4.
		/// </summary>
		protected void nextState()
		{
			this.m_nImgState++;
			this.m_nTimer = 0;
			this.m_bSkip = false;
			int nImgOld = this.m_nImg;
			switch (this.m_nImgState)
			{
				case (int)SplashState.SPLASH_DEFAULT:
				{
					this.m_nImg = GlobalMembers.LoadDefaultPng();
					GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
					this.m_fAlpha = 0f;
					break;
				}
				case (int)SplashState.SPLASH_EA:
				{
					this.m_nImg = GlobalMembers.mgrTexture.load("splash_ea.png", PtoImgFormat.IMG_FORMAT_RGB, false, false, -1);
					GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
					this.m_fAlpha = 1f;
					break;
				}
				case (int)SplashState.SPLASH_GAME:
				{
					this.m_fAlpha = 0f;
					// SPLASH_GAME shares the splash_game.png load with the states below.
					goto case (int)SplashState.SPLASH_LOADING;
				}
				case (int)SplashState.SPLASH_WAIT:
				case (int)SplashState.SPLASH_LOADING:
				case (int)SplashState.SPLASH_FADE_OUT:
				{
					this.m_nImg = GlobalMembers.mgrTexture.load("splash_game.png", PtoImgFormat.IMG_FORMAT_RGB, false, false, -1);
					break;
				}
				case (int)SplashState.SPLASH_POP:
				{
					GlobalMembers.g_pEng.popScene();
					break;
				}
				default:
				{
					break;
				}
			}
			GlobalMembers.mgrTexture.unload(ref nImgOld);
            
            this.m_pLoading.setHidden(this.m_nImgState != 4);
		}

	    /// <summary>
	    /// Runs the trial check on every sign-in event. Only while step 1 is waiting does it
	    /// release the wait and start fetching achievements for that gamer.
	    /// </summary>
	    protected void GamerSignedInCallback(object sender, SignedInEventArgs args)
	    {
            SignedInGamer signedInGamer = args.Gamer;
            if (signedInGamer != null)
            {
                bool isSignedInToLive = signedInGamer.IsSignedInToLive;
            }

	        if(this.m_nConState == 1 && this.m_bConWait == true)
	        {
				helper.dlog("SPLASH_SIGNIN_DONE");

				this.m_bConWait = false;

                signedInGamer.BeginGetAchievements(GetAchievementsCallback, signedInGamer);
            }

            FCHelpers.CheckIsTrialVersion();
	    }

	    /// <summary>
	    /// Stores the fetched achievements in GlobalMembers.g_AchievementsXLive and ignores any
	    /// failure, then marks the fetch done and releases step 2 if it is waiting. Done is set
	    /// either way, so the sync step still passes when the fetch fails.
	    /// </summary>
	    protected void GetAchievementsCallback(IAsyncResult result)
	    {
	        SignedInGamer signedInGamer = result.AsyncState as SignedInGamer;
            if (signedInGamer == null) return;

	        try
	        {
                GlobalMembers.g_AchievementsXLive = signedInGamer.EndGetAchievements(result);
	        }
	        catch (Exception)
            {
                
            }

	        lock (this.m_ConLock)
	        {
	            this.m_bAchievementsDone = true;
	            if (this.m_nConState == 2 && this.m_bConWait == true)
	            {
					helper.dlog("SPLASH_SYNC_DONE");

					this.m_bConWait = false;				
	            }
	        }
	    }

	    private void onAuthentication(bool bAuthenticated, Scene pPointer)
		{
			SceneSplash pScene = pPointer as SceneSplash;
			if (pScene.m_nConState == 1 && pScene.m_bConWait == true)
			{
				helper.dlog("SPLASH_SIGNIN_DONE");
				pScene.m_bConWait = false;
			}
		}
		
		private void onSyncComplete(object b, Scene pPointer)
		{
			SceneSplash pScene = (SceneSplash)pPointer;
			if (pScene.m_nConState == 2 && pScene.m_bConWait == true)
			{
				helper.dlog("SPLASH_SYNC_DONE");
				pScene.m_bConWait = false;
			}
		}
		
		private void chechCheatsCallback(object pBlob, Scene pPointer)
		{
		}
	}
}
