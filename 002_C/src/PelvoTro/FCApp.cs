/*
 * Sets up the game: screen scale, asset folders, scene list, sounds, textures, fonts and the UI
 * language. It then handles pausing, resuming and saving, draws a corner image over each frame,
 * and builds custom GUI items from a type code. registerScenes picks a resolution tier and writes
 * the scale values into the shared GlobalMembers.g_GameState. loadFonts later reads nSpriteScale
 * to size its fonts, so font sizes depend on registerScenes having set it first. init pushes the
 * "dsc" scene, and save, pause and resume look up scenes by name, so all of these rely on the
 * names registered in registerScenes.
 */
using System;

namespace PelvoTro
{
    public class FCApp : FCApplication
    {
		/// <summary>
		/// Starts at -1. promptNewLanguage, changeLanguage and cancelLanguageChange set it to the
		/// language index they last chose or restored.
		/// </summary>
		public int m_nNewLanguageCached;

		/// <summary>
		/// Texture handle for the corner overlay. It is -1 until init loads it; render draws it
		/// four times and shutdown unloads it.
		/// </summary>
		public int m_nCornerImg;
		/// <summary>
		/// Starts true, so the first resume call gets past its early-return guard and does its
		/// work, including counting a launch.
		/// </summary>
		public bool m_bPaused;

		/// <summary>
		/// Value that setPauseOnResume copies into m_nPauseOnResumeTimer.
		/// </summary>
		private const int PAUSE_ON_RESUME_TIME = 500;

		/// <summary>
		/// Cleared to zero in the constructor and in init, and set to PAUSE_ON_RESUME_TIME by
		/// setPauseOnResume.
		/// </summary>
		private int m_nPauseOnResumeTimer;
		private string m_lastLaunchUrlString;
		/// <summary>
		/// Starts false; checkOriginUpdateStatus reads it and returns early when it is true.
		/// </summary>
		private bool m_bUpdatePromptShown;

		public FCApp()
		{
			m_bPaused = true;
			m_nNewLanguageCached = -1;
			m_nCornerImg = -1;
			m_nPauseOnResumeTimer = 0;

			m_bUpdatePromptShown = false;
		}

		#region api
		public override string getAppName()
		{
			return "FCRocket";
		}

		public override bool isPaused()
		{
			return m_bPaused;
		}

		/// <summary>
		/// Fits a 480x320 design area into the platform's landscape size with one uniform scale,
		/// using the smaller of the two ratios so the whole area stays visible. For a 1024x768
		/// landscape, x = 1024/480 ≈ 2.133 and y = 768/320 = 2.4, so nGameScale is 2.133. It then
		/// stores both inverse scales and a centring offset.
		/// </summary>
		public static void calcScreenScale()
		{
			Vec2D vScale = GlobalMembers.g_pPlatform.getLandscapeSize();
			float x = vScale[0] / 480.0f;
			float y = GlobalMembers.g_pPlatform.getLandscapeSize()[1] / 320.0f;

			if (x < y)
			{
				GlobalMembers.g_GameState.nGameScale = x;
			}
			else
			{
				GlobalMembers.g_GameState.nGameScale = y;
			}
			GlobalMembers.g_GameState.nGameScaleInv = 1.0f / GlobalMembers.g_GameState.nGameScale;
			// Uses whatever nSpriteScale already holds, so callers must set the sprite scale
			// before this runs, as registerScenes does.
			GlobalMembers.g_GameState.nSpriteScaleInv = 1.0f / GlobalMembers.g_GameState.nSpriteScale;

			Vec2D vDst = new Vec2D(480.0f * GlobalMembers.g_GameState.nGameScale, 320.0f * GlobalMembers.g_GameState.nGameScale);
			// What is left over is the engine's screen size minus the scaled design size. For a
			// 1024x768 screen at scale 2.133, that is 0 horizontally and 768 - 682.67 = 85.33
			// vertically.
			vDst[0] = GlobalMembers.g_pEng.getScreenWidth(false) - vDst[0];
			vDst[1] = GlobalMembers.g_pEng.getScreenHeight(false) - vDst[1];
			// Halving splits the leftover space evenly on both sides, so 85.33 becomes 42.67.
			vDst *= 0.5f;
			// The int cast truncates, so 42.67 is stored as 42 pixels.
			GlobalMembers.g_GameState.vGameOffset[0] = (int)vDst[0];
			GlobalMembers.g_GameState.vGameOffset[1] = (int)vDst[1];
		}

		/// <summary>
		/// Resets every scale to 1 and the offset to zero. It then chooses a resolution tier,
		/// registers alternate asset folders and a base scene size, and applies the file scale and
		/// screen scale. Finally it registers every scene by name; other code finds scenes through
		/// these names.
		/// </summary>
		public override void registerScenes()
		{
			GlobalMembers.g_GameState.nGameScale = 1.0f;
			GlobalMembers.g_GameState.nGameScaleInv = 1.0f;
			GlobalMembers.g_GameState.vGameOffset = (Vec2D)0.0f;

			GlobalMembers.g_GameState.nSpriteScale = 1.0f;
			GlobalMembers.g_GameState.nSpriteScaleInv = 1.0f;

			{ //Add scope for variables

				// The landscape width is multiplied by the engine screen scale rounded to the
				// nearest whole number. For example, width 1024 at screen scale 2 gives 2048 and
				// picks this top tier, while scale 1.4 rounds to 1 and gives 1024. The tiers are
				// tried from largest to smallest, so the first threshold reached wins. Below 800,
				// sprite scale stays 1, no alternate folder is added and the base size is not set
				// here.
				if ((GlobalMembers.g_pPlatform.getLandscapeSize()[0] * (int)(GlobalMembers.g_pEng.getScreenScale() + 0.5f)) >= 2048)
				{
					// Dividing by the screen scale keeps the product constant. At screen scale 2,
					// sprite scale becomes 2 and the base size becomes 2048/2 by 1536/2, which is
					// 1024x768.
					GlobalMembers.g_GameState.nSpriteScale = 4.0f / GlobalMembers.g_pEng.getScreenScale(); //this is a good value for the following code in order to fill the platform's screen well
					// Each alternate folder gets its own factor relative to the screen scale. Here
					// the 2048 folder gets 1/scale, and the two smaller folders get 2/scale.
					GlobalMembers.mgrFiles.addAltDir("res2048x1536", 1.0f / GlobalMembers.g_pEng.getScreenScale());
					GlobalMembers.mgrFiles.addAltDir("res1024x768", 2.0f / GlobalMembers.g_pEng.getScreenScale());
					GlobalMembers.mgrFiles.addAltDir("res960x640", 2.0f / GlobalMembers.g_pEng.getScreenScale());
					Scene.s_nBaseSizeX = (int)(2048 / GlobalMembers.g_pEng.getScreenScale());
					Scene.s_nBaseSizeY = (int)(1536 / GlobalMembers.g_pEng.getScreenScale());
				}
				else if ((GlobalMembers.g_pPlatform.getLandscapeSize()[0] * (int)(GlobalMembers.g_pEng.getScreenScale() + 0.5f)) >= 1024)
				{
					// The 1024 and 960 tiers share sprite scale 2/screenScale. They differ in
					// which folders are added and in their base size.
					GlobalMembers.g_GameState.nSpriteScale = 2.0f / GlobalMembers.g_pEng.getScreenScale(); //this is a good value for the following code in order to fill the platform's screen well
					GlobalMembers.mgrFiles.addAltDir("res1024x768/", 1.0f / GlobalMembers.g_pEng.getScreenScale());
					GlobalMembers.mgrFiles.addAltDir("res960x640/", 1.0f / GlobalMembers.g_pEng.getScreenScale());
					Scene.s_nBaseSizeX = (int)(1024 / GlobalMembers.g_pEng.getScreenScale());
					Scene.s_nBaseSizeY = (int)(768 / GlobalMembers.g_pEng.getScreenScale());
				}
				else if ((GlobalMembers.g_pPlatform.getLandscapeSize()[0] * (int)(GlobalMembers.g_pEng.getScreenScale() + 0.5f)) >= 960)
				{
					GlobalMembers.g_GameState.nSpriteScale = 2.0f / GlobalMembers.g_pEng.getScreenScale(); //this is a good value for the following code in order to fill the platform's screen well
					GlobalMembers.mgrFiles.addAltDir("res960x640/", 1.0f / GlobalMembers.g_pEng.getScreenScale());
					Scene.s_nBaseSizeX = (int)(960 / GlobalMembers.g_pEng.getScreenScale());
					Scene.s_nBaseSizeY = (int)(640 / GlobalMembers.g_pEng.getScreenScale());
				}
				else if ((GlobalMembers.g_pPlatform.getLandscapeSize()[0] * (int)(GlobalMembers.g_pEng.getScreenScale() + 0.5f)) >= 800)
				{
					// This tier adds no alternate folder, so assets come from the default location
					// at sprite scale 1.5/screenScale.
					GlobalMembers.g_GameState.nSpriteScale = 1.5f / GlobalMembers.g_pEng.getScreenScale(); //this is a good value for the following code in order to fill the platform's screen well
					Scene.s_nBaseSizeX = (int)(800 / GlobalMembers.g_pEng.getScreenScale());
					Scene.s_nBaseSizeY = (int)(480 / GlobalMembers.g_pEng.getScreenScale());
				}
				// Receives the sprite scale chosen above, or 1 if no tier matched.
				GlobalMembers.mgrFiles.setBaseScale(GlobalMembers.g_GameState.nSpriteScale);

				// Must follow the tier choice, because calcScreenScale computes nSpriteScaleInv
				// from nSpriteScale.
				calcScreenScale();

				//Start game at the first scene (SPLASH)

				GlobalMembers.g_pEng.addScene(new SceneSplash("splash"));
				GlobalMembers.g_pEng.addScene(new SceneBackground("background"));
				
				GlobalMembers.g_pEng.addScene(new SceneMenuMain("menu"));
				GlobalMembers.g_pEng.addScene(new SceneGame("game"));
				GlobalMembers.g_pEng.addScene(new SceneMsgBox("msgbox"));
				GlobalMembers.g_pEng.addScene(new SceneStageOver("stageOver"));
				GlobalMembers.g_pEng.addScene(new SceneMenuHelp("menuHelp"));
				GlobalMembers.g_pEng.addScene(new SceneMenuMode("menuMode"));
				GlobalMembers.g_pEng.addScene(new SceneMenuShip("menuShip"));
				GlobalMembers.g_pEng.addScene(new SceneCredits("credits"));
				GlobalMembers.g_pEng.addScene(new SceneHowToPlay("howtoplay"));
				GlobalMembers.g_pEng.addScene(new SceneSupport("support"));
				GlobalMembers.g_pEng.addScene(new ScenePause("pause"));
				GlobalMembers.g_pEng.addScene(new SceneContinue("continue"));
				GlobalMembers.g_pEng.addScene(new SceneStageOver("stageOver"));
				GlobalMembers.g_pEng.addScene(new SceneBuffs("buffs"));
				GlobalMembers.g_pEng.addScene(new SceneBuffShop("buffshop"));
				GlobalMembers.g_pEng.addScene(new SceneBotSelect("botSelect"));
				GlobalMembers.g_pEng.addScene(new SceneBotLevel("botLevel"));
				GlobalMembers.g_pEng.addScene(new SceneUnlock("unlock"));
				GlobalMembers.g_pEng.addScene(new SceneStage("stage"));

				GlobalMembers.g_pEng.addScene(new SceneOptions("options"));
				GlobalMembers.g_pEng.addScene(new SceneWait("wait"));
				GlobalMembers.g_pEng.addScene(new SceneStats("stats"));
				GlobalMembers.g_pEng.addScene(new SceneAchievements("achievements"));
				GlobalMembers.g_pEng.addScene(new SceneRestoreSave("restoreSave"));
				// "dsc" is the name init pushes as the first scene.
				GlobalMembers.g_pEng.addScene(new SceneDiskSpaceCheck("dsc"));
				GlobalMembers.g_pEng.addScene(new SceneMenuHelp1("menuHelp1"));

				GlobalMembers.g_pEng.addScene(new SceneLeaderboard("leaderboard"));
			}
		}
		#endregion

		/// <summary>
		/// Loads shared resources and the language, then starts the scene stack. The Profile is
		/// created before loadSys and changeLanguage, because saveLanguage writes into it. Fonts
		/// are built inside changeLanguage, after the strings for the chosen language are loaded.
		/// </summary>
		public override void init()
		{
			GlobalMembers.mgrSound.loadBackgound();

			m_nPauseOnResumeTimer = 0;

			Bot.createBots();
			GlobalMembers.g_pProfile = new Profile();

			GlobalMembers.g_pVal = new Values();
			GlobalMembers.g_pVal.init();

			GlobalMembers.mgrAchievements.load("achievements");

			GlobalMembers.mgrSound.load("sound/achievement.wav");
			GlobalMembers.mgrSound.load("sound/button.wav");
			GlobalMembers.mgrSound.load("sound/button2.wav");
			GlobalMembers.mgrSound.load("sound/buy.wav");
			GlobalMembers.mgrSound.load("sound/banner.wav");
			GlobalMembers.mgrSound.load("sound/grab1.wav");
			GlobalMembers.mgrSound.load("sound/grab2.wav");
			GlobalMembers.mgrSound.load("sound/plane.wav");
			GlobalMembers.mgrSound.load("sound/runway.wav");
			GlobalMembers.mgrSound.load("sound/spawn.wav");
			GlobalMembers.mgrSound.load("sound/land.wav");
			GlobalMembers.mgrSound.load("sound/crit.wav");
			GlobalMembers.mgrSound.load("sound/bonus.wav");
			GlobalMembers.mgrSound.load("sound/crash.wav");
			GlobalMembers.mgrSound.load("sound/bomb.wav");
			GlobalMembers.mgrSound.load("sound/rescue_mouse.wav");
			GlobalMembers.mgrSound.load("sound/proximity.wav");
			GlobalMembers.mgrSound.load("sound/stage.wav");
			GlobalMembers.mgrSound.load("sound/coins.wav");
			GlobalMembers.mgrSound.load("sound/shoot_boss.wav");
			GlobalMembers.mgrSound.load("sound/shoot_player.wav");
			GlobalMembers.mgrSound.load("sound/lasers.wav");
			GlobalMembers.mgrSound.load("sound/ship_kill.wav");
			GlobalMembers.mgrSound.load("sound/activate.wav");
			GlobalMembers.mgrSound.load("sound/crate.wav");
			GlobalMembers.mgrSound.load("sound/timer.wav");
			GlobalMembers.mgrSound.load("sound/timer_lite.wav");
			GlobalMembers.mgrSound.load("sound/score_loop.wav");
			GlobalMembers.mgrSound.load("sound/score_stretch.wav");
			GlobalMembers.mgrSound.load("sound/score_pop.wav");
			GlobalMembers.mgrSound.load("sound/bot_xp_loop.wav");
			GlobalMembers.mgrSound.load("sound/bot_level.wav");

			GuiButton.s_nSnd = 1;
			GuiCheckbox.s_nSnd = 1;

			// The profile is loaded before the language change, so the SV_LAST_SAVED_LANGUAGE
			// value that changeLanguage writes lands in the loaded profile.
			GlobalMembers.g_pProfile.loadSys(false);

			// The starting language comes from the current culture through getSettingsLanguage,
			// not from the profile.
			changeLanguage(getSettingsLanguage());

			GuiBounceFrame.setDefaultBounce(1, false);

			// The loading overlay image and buffer live in static Scene fields and are released in
			// shutdown.
			Scene.s_nLoadImg = GlobalMembers.mgrTexture.load("load_overlay.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
			Scene.s_nLoadBuffer = GlobalMembers.mgrTexture.create(new Vec2D(-1), null, -1, false);

			// g_pGlobalImgs is filled index by index to match g_pGlobalImgNames, so it must be at
			// least as long as the names array.
			for (int i = 0; i < GlobalMembers.g_pGlobalImgNames.Length; i++)
			{
				GlobalMembers.g_pGlobalImgs[i] = GlobalMembers.mgrTexture.load(GlobalMembers.g_pGlobalImgNames[i], PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
			}

			m_nCornerImg = GlobalMembers.mgrTexture.load("corner.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);

			// The first scene shown is the one registered as "dsc", so registerScenes must have
			// run before init.
			GlobalMembers.g_pEng.pushScene("dsc", null, false);
		}

		/// <summary>
		/// Releases what init loaded: the corner image, the loading image and buffer, and every
		/// global image. It then deletes the profile and values objects and frees the bots. Handles
		/// are passed by ref to the texture manager.
		/// </summary>
		public override void shutdown()
		{
			GlobalMembers.mgrTexture.unload(ref m_nCornerImg);

			GlobalMembers.mgrTexture.unload(ref Scene.s_nLoadImg);
			GlobalMembers.mgrTexture.unload(ref Scene.s_nLoadBuffer);
			
			for (int i = 0; i < GlobalMembers.g_pGlobalImgNames.Length; i++)
			{
				GlobalMembers.mgrTexture.unload(ref GlobalMembers.g_pGlobalImgs[i]);
			}
			
			GlobalMembers.SAFE_DELETE(GlobalMembers.g_pProfile);

			GlobalMembers.SAFE_DELETE(GlobalMembers.g_pVal);

			Bot.freeBots();
		}
		/// <summary>
		/// Does nothing while the splash scene is active. Otherwise it saves the game scene's state
		/// and then the whole profile. The "game" scene is cast to SceneGame, so it must be
		/// registered under that name.
		/// </summary>
		public override void save()
		{
			if (GlobalMembers.g_pEng.getScene("splash", false).m_bActive == false)
			{
				SceneGame pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game", false);
				pGame.saveGame();
				
				GlobalMembers.g_pProfile.saveAll();
			}
		}
		/// <summary>
		/// If gameplay ("game" or "stage") is on top, it pushes the pause scene and forces it in.
		/// If the pause scene is already on top, it is only forced in again, so no second copy is
		/// pushed. Any other top scene gets no overlay, but the paused flag is still set and MP3
		/// playback is stopped.
		/// </summary>
		public override void pause()
		{
			Scene pTopScene = GlobalMembers.g_pEng.getTopScene();
			if (pTopScene == GlobalMembers.g_pEng.getScene("game", false) || pTopScene == GlobalMembers.g_pEng.getScene("stage", false))
			{
				ScenePause pPause = (ScenePause)GlobalMembers.g_pEng.pushScene("pause", null, false);
				pPause.forceIn();
			}
			else if (pTopScene == GlobalMembers.g_pEng.getScene("pause", false))
			{
				ScenePause pPause = (ScenePause)pTopScene;
				pPause.forceIn();
			}
			m_bPaused = true;

			GlobalMembers.mgrSound.stopMp3(true);
		}
		/// <summary>
		/// The guard makes resume run at most once per pause, because m_bPaused is cleared straight
		/// after it.
		/// </summary>
		public override void resume()
		{
			if (m_bPaused == false)
			{
				return;
			}

			m_bPaused = false;

			GlobalMembers.mgrSound.refreshIsPlayingUserMusic();

			Scene pTopScene = GlobalMembers.g_pEng.getTopScene();
			// Arms the pause-on-resume timer unless the pause scene is already on top. A null top
			// scene also skips it.
			if (pTopScene != null && pTopScene.m_sName != "pause")
			{
				setPauseOnResume();
			}

			// getScene("game") is dereferenced without a null check, so the game scene must exist.
			if (GlobalMembers.g_pEng.getScene("game", false).m_bActive == true)
			{
				GlobalMembers.mgrSound.stopMp3(false);
			}

			// Every resume that gets past the guard counts as a launch, including the first after
			// startup. A missing value reads as 0, so the first count stored is 1.
			string[] var = GlobalMembers.VAR(SaveVars.SV_LAUNCH_COUNT);

			int nCount = GlobalMembers.g_pProfile.getVarI(var[0], var[1], 0);

			GlobalMembers.g_pProfile.setVarI(var[0], var[1], nCount + 1);
		}

		/// <summary>
		/// Applies a language change requested through the static mForceTargetlanguage, then resets
		/// it to -1, so each request is applied once on the next update.
		/// </summary>
		public override void update(int nDT)
		{
			if (mForceTargetlanguage != -1)
			{
				changeLanguage(mForceTargetlanguage);
				mForceTargetlanguage = -1;
			}
		}

		/// <summary>
		/// Draws the corner texture at 75% of its size at the four screen corners. Each copy is the
		/// same quad, translated and rotated by 90, 0, 180 and -90 degrees. A 40x40 image, for
		/// example, is drawn as 30x30. The white, opaque colour leaves the texture untinted. Each
		/// push/pop pair keeps one corner's transform from carrying into the next corner or later
		/// drawing.
		/// </summary>
		public override void render()
		{
			Vec2D s = GlobalMembers.mgrTexture.getImgSize(m_nCornerImg, true);
			s *= 0.75f;
			WPGL.glColor4f(1, 1, 1, 1);
			GlobalMembers.mgrTexture.apply(m_nCornerImg, false);
			helper.setBlend(helper.BlendMode.BLEND_NORMAL);
			WPGL.glPushMatrix();
			WPGL.glTranslatef(s[0], 0, 0);
			WPGL.glRotatef(90, 0, 0, 1);
			helper.fillRect(0, 0, s[0], s[1]);
			WPGL.glPopMatrix();

			WPGL.glPushMatrix();
			WPGL.glTranslatef(0, GlobalMembers.g_pEng.getScreenHeight(false) - s[1], 0);
			helper.fillRect(0, 0, s[0], s[1]);
			WPGL.glPopMatrix();

			WPGL.glPushMatrix();
			// The third corner's origin is the screen width and s[1]. The 180-degree rotation then
			// spans the quad back over s[0] by s[1] into that corner.
			WPGL.glTranslatef(GlobalMembers.g_pEng.getScreenWidth(false), s[1], 0);
			WPGL.glRotatef(180, 0, 0, 1);
			helper.fillRect(0, 0, s[0], s[1]);
			WPGL.glPopMatrix();

			WPGL.glPushMatrix();
			WPGL.glTranslatef(GlobalMembers.g_pEng.getScreenWidth(false) - s[0], GlobalMembers.g_pEng.getScreenHeight(false), 0);
			WPGL.glRotatef(-90, 0, 0, 1);
			helper.fillRect(0, 0, s[0], s[1]);
			WPGL.glPopMatrix();
		}
		public override int getGuiVersion()
		{
			return 25;
		}
		/// <summary>
		/// Builds a fresh custom item for a type code, with a 50x50 default size and, for most
		/// types, bottom-left alignment. An unknown code returns null. So do the types that only
		/// loadUserItem handles: achievement icon, fit image, render, and the three bot items.
		/// </summary>
		public override GuiItem createUserItem(int nType, Scene pOwner, Vec2D vPos)
		{
			GuiItem pItem = null;

			switch ((CustomGuis)nType)
			{
				case CustomGuis.GUI_ITEM_FMWIDGET:
				{
					pItem = new GuiFMWidget(pOwner, -1, null, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_GRAPH:
				{
					pItem = new GuiGraph(pOwner, -1, null, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				// The loading wheel is built without an alignment argument, unlike its neighbours.
				case CustomGuis.GUI_ITEM_LOADING_WHEEL:
				{
					pItem = new GuiLoadingWheel(pOwner, -1, null, vPos, new Vec2D(50.0f));
				}
				break;

				case CustomGuis.GUI_ITEM_NUMBERROLL:
				{
					pItem = new GuiNumberRoll(pOwner, -1, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_SPARKLE:
				{
					pItem = new GuiSparkle(pOwner, -1, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_SHADOW_LABEL:
				{
					pItem = new GuiShadowLabel(pOwner, -1, -1, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_SNAP_SCROLL:
				{
					pItem = new GuiSnapScroll(pOwner, -1, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_MR_OGLE:
				{
					pItem = new MrOgle(pOwner, -1, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_MR_OGLE_PUPIL:
				{
					pItem = new MrOglePupil(pOwner, -1, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_UBER_IMAGE:
				{
					pItem = new GuiUberImage(pOwner, -1, null, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_ANIM_FRAME:
				{
					pItem = new GuiAnimFrame(pOwner, -1, null, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_DOTS:
				{
					pItem = new GuiDots(pOwner, -1, null, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_CURRENCY:
				{
					pItem = new GuiCurrency(pOwner, -1, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_MIRROR_FRAME:
				{
					pItem = new GuiMirrorFrame(pOwner, -1, null, vPos, new Vec2D(50.0f, 50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_MOTHERSHIP_RUNWAY:
				{
					// Runway takes no id argument, unlike the other constructors here.
					pItem = new Runway(pOwner, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_MOTHERSHIP_FLAME:
				{
					pItem = new GuiFlame(pOwner, -1, null, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_MOTHERSHIP_PART:
				{
					pItem = new GuiMothershipPart(pOwner, -1, null, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_MOTHERSHIP_MULT:
				{
					pItem = new GuiMultiplier(pOwner, -1, null, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_CHAT_BUBBLE:
				{
					pItem = new GuiChatBubble(pOwner, -1, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;

				case CustomGuis.GUI_ITEM_PLANE_LOCK:
				{
					pItem = new GuiPlaneLock(pOwner, -1, vPos, new Vec2D(50.0f), GuiItemAlign.GUI_ALIGN_BL);
				}
				break;
			}

			return pItem;
		}

		/// <summary>
		/// Rebuilds a saved custom item from the file using the same type codes. Some types go
		/// through a static createItem factory and others through a file-reading constructor.
		/// UberImage, AnimFrame, Runway and MothershipPart also get the game save version. An
		/// unmatched code returns null.
		/// </summary>
		public override GuiItem loadUserItem(int nType, Scene pOwner, PFile fp, int nSaveVersion, int nGameSaveVersion)
		{
			GuiItem pItem = null;

			switch ((CustomGuis)nType)
			{
				case CustomGuis.GUI_ITEM_FMWIDGET:
				{
					pItem = GuiFMWidget.createItem(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_GRAPH:
				{
					pItem = GuiGraph.createItem(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_LOADING_WHEEL:
				{
					pItem = GuiLoadingWheel.createItem(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_NUMBERROLL:
				{
					pItem = GuiNumberRoll.createItem(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_SPARKLE:
				{
					pItem = GuiSparkle.createItem(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_SHADOW_LABEL:
				{
					pItem = new GuiShadowLabel(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_SNAP_SCROLL:
				{
					pItem = GuiSnapScroll.createItem(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_ACHI_ICON:
				{
					pItem = new GuiAchiIcon(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_MR_OGLE:
				{
					pItem = new MrOgle(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_MR_OGLE_PUPIL:
				{
					pItem = new MrOglePupil(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_UBER_IMAGE:
				{
					pItem = new GuiUberImage(pOwner, fp, nSaveVersion, nGameSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_ANIM_FRAME:
				{
					pItem = new GuiAnimFrame(pOwner, fp, nSaveVersion, nGameSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_DOTS:
				{
					pItem = new GuiDots(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_CURRENCY:
				{
					pItem = new GuiCurrency(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_FIT_IMAGE:
				{
					pItem = new GuiFitImage(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_MIRROR_FRAME:
				{
					pItem = new GuiMirrorFrame(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_RENDER:
				{
					pItem = new GuiRender(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_MOTHERSHIP_RUNWAY:
				{
					pItem = new Runway(pOwner, fp, nSaveVersion, nGameSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_MOTHERSHIP_FLAME:
				{
					pItem = new GuiFlame(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_MOTHERSHIP_PART:
				{
					pItem = new GuiMothershipPart(pOwner, fp, nSaveVersion, nGameSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_MOTHERSHIP_MULT:
				{
					pItem = new GuiMultiplier(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_BOT_LABEL:
				{
					pItem = new GuiBotLabel(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_BOT_SLOT:
				{
					pItem = new GuiBotSlot(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_BOT_CLOUD:
				{
					pItem = new GuiBotCloud(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_CHAT_BUBBLE:
				{
					pItem = new GuiChatBubble(pOwner, fp, nSaveVersion);
				}
				break;

				case CustomGuis.GUI_ITEM_PLANE_LOCK:
				{
					pItem = new GuiPlaneLock(pOwner, fp, nSaveVersion);
				}
				break;
			}

			return pItem;
		}

		/// <summary>
		/// Only records the choice; nothing is loaded or saved until changeLanguage runs.
		/// </summary>
		public void promptNewLanguage(int nNewLanguage)
		{
            m_nNewLanguageCached = nNewLanguage;
        }
        public void changeLanguage(int nNewLanguage)
        {
            // Strings must load before loadFonts, because loadFonts picks its font folder from
            // getStringsLang.
            GlobalMembers.mgrStrings.loadLang(nNewLanguage);

            saveLanguage(nNewLanguage);

            m_nNewLanguageCached = nNewLanguage;

            loadFonts();
        }
        /// <summary>
        /// Restores the cached choice to the profile's last saved language and writes it back,
        /// without reloading strings or fonts. If nothing was saved, -1 is cached and stored.
        /// </summary>
        public void cancelLanguageChange()
        {
            string[] var = GlobalMembers.VAR(SaveVars.SV_LAST_SAVED_LANGUAGE);

            int nLastSavedLanguage = GlobalMembers.g_pProfile.getVarI(var[0], var[1], -1);

            saveLanguage(nLastSavedLanguage);

            m_nNewLanguageCached = nLastSavedLanguage;
        }
        /// <summary>
        /// Rebuilds the font set for the current strings language at the current sprite scale. It
        /// frees the eight font slots and clears registered classes first, so each call starts from
        /// an empty set.
        /// </summary>
        public void loadFonts()
        {
            int nFont;
            for (nFont = 0; nFont < 8; nFont++)
            {
                GlobalMembers.mgrFont.freeFont(ref nFont);
            }

            GlobalMembers.mgrFont.clearClasses();

            // Indices 0-8 match the two-letter codes in getSettingsLanguage, and 9, 10 and 11
            // match its regional codes for es-CO, zh-TW and pt-BR. For example, pt-BR gives 11,
            // the tag "ptb" and the folder "fonts/ptb/". A language index outside 0-11 throws
            // IndexOutOfRangeException.
            string[] psProjectLanguageTags = { "en", "fr", "it", "de", "es", "zh", "ru", "pl", "pt", "esc", "zhtw", "ptb" };
            string psLanguageTag = psProjectLanguageTags[GlobalMembers.mgrStrings.getStringsLang()];

            string psFontPath = "fonts/" + psLanguageTag + "/";

            // Both axes use the sprite scale, so at nSpriteScale 2, FONT_TEXT is loaded at 28 and
            // FONT_TITLE at 60.
            float x = GlobalMembers.g_GameState.nSpriteScale;
            float y = GlobalMembers.g_GameState.nSpriteScale;

            GlobalMembers.mgrFont.loadFontTTF(psFontPath + "FONT_TEXT", 14.0f * y, "FONT_TEXT");
            GlobalMembers.mgrFont.loadFontTTF(psFontPath + "FONT_TEXT_LARGE", 19.0f * y, "FONT_TEXT_LARGE");
            GlobalMembers.mgrFont.loadFontTTF(psFontPath + "FONT_BOLD", 15.0f * y, "FONT_BOLD");
            GlobalMembers.mgrFont.loadFontTTF(psFontPath + "FONT_BUTTON", 16.0f * y, "FONT_BUTTON");
            GlobalMembers.mgrFont.loadFontTTF(psFontPath + "FONT_TITLE", 30.0f * y, "FONT_TITLE");
            GlobalMembers.mgrFont.loadFontTTF(psFontPath + "FONT_SCORE_BIG", 30.0f * y, "FONT_SCORE_BIG");
            // FONT_SCORE comes from one shared path through loadFontCnc, so it is the same for
            // every language and is not scaled here.
            GlobalMembers.mgrFont.loadFontCnc("fonts/FONT_SCORE", true, "FONT_SCORE");
            GlobalMembers.mgrFont.loadFontTTF(psFontPath + "FONT_USER", 15.0f * y, "FONT_USER");

            int i;
            for (i = 0; i < 8; i++)
            {
                GlobalMembers.mgrFont.setFontAscenderChar(i, -1); //chinese
                GlobalMembers.mgrFont.setFontDescenderChar(i, -1); //chinese
            }

            {//Add scope for variables
                // Each block registers one named style on top of a loaded font. Outline widths and
                // shadow offsets are multiplied by the sprite scale, so they keep their proportion
                // to the scaled font size.
                FontClass pFC = new FontClass();
                pFC.sName = "TITLE_OUTER";
                pFC.nFont = FontTypeEnum.FONT_TITLE;
                pFC.cOutline = GlobalMembers.g_cTitleOuter;
                pFC.fOutline = 0.5f * y;
                pFC.eOutline = FontOutline.OUTLINE_STROKE;
                pFC.bShadow = true;
                pFC.cShadow = GlobalMembers.g_cTitleOuter;
                pFC.vShadowOffset.set(1.0f * x, -2.0f * y);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "TITLE_INNER";
                pFC.nFont = FontTypeEnum.FONT_TITLE;
                pFC.cOutline = GlobalMembers.g_cTitleInner;
                pFC.fOutline = 1.0f * y;
                pFC.eOutline = FontOutline.OUTLINE_STROKE;
                pFC.bShadow = true;
                pFC.cShadow = GlobalMembers.g_cTitleInner;
                pFC.vShadowOffset.set(1.0f * x, -2.0f * y);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "ACCOLADE_TITLE";
                pFC.nFont = FontTypeEnum.FONT_BOLD;
                pFC.cOutline.set(121, 49, 193, 255);
                pFC.fOutline = 1.0f * y;
                pFC.eOutline = FontOutline.OUTLINE_STROKE;
                pFC.bShadow = false;
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "ACCOLADE_DESC";
                pFC.nFont = FontTypeEnum.FONT_SCORE_BIG;
                pFC.cOutline.set(0, 148, 251, 255);
                pFC.fOutline = 1.0f * y;
                pFC.eOutline = FontOutline.OUTLINE_STROKE;
                pFC.bShadow = true;
                pFC.cShadow.set(0, 148, 251, 255);
                pFC.vShadowOffset.set(2.0f * x, -2.0f * y);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "GAME_MESSAGE";
                pFC.nFont = FontTypeEnum.FONT_BOLD;
                pFC.eOutline = FontOutline.OUTLINE_STROKE;
                pFC.cOutline = GlobalMembers.g_cLightBlue;
                pFC.fOutline = 1.0f * y;
                pFC.bShadow = true;
                pFC.cShadow = GlobalMembers.g_cLightBlue;
                pFC.vShadowOffset.set(1.0f * x, -1.0f * y);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "RUNWAY_MULT";
                pFC.nFont = FontTypeEnum.FONT_BOLD;
                pFC.eOutline = FontOutline.OUTLINE_STROKE;
                pFC.fOutline = 0.5f * y;
                pFC.bShadow = true;
                // This shadow offset is not multiplied by the sprite scale, unlike the other
                // classes.
                pFC.vShadowOffset.set(0.0f, -1.0f);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "COINS_BOLD";
                pFC.nFont = FontTypeEnum.FONT_BOLD;
                pFC.cFill = GlobalMembers.g_cCoins;
                pFC.eOutline = FontOutline.OUTLINE_NONE;
                pFC.bShadow = true;
                pFC.vShadowOffset.set(0.0f, -1.0f * y);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "COINS_BUTTON";
                pFC.nFont = FontTypeEnum.FONT_BUTTON;
                pFC.cFill = GlobalMembers.g_cCoins;
                pFC.eOutline = FontOutline.OUTLINE_NONE;
                pFC.bShadow = true;
                pFC.vShadowOffset.set(0.0f, -1.0f * y);
                pFC.cShadow.set(0, 0, 0, 128);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "BLUE_TITLE";
                pFC.nFont = FontTypeEnum.FONT_BOLD;
                pFC.cFill = GlobalMembers.g_cDarkBlue;
                pFC.eOutline = FontOutline.OUTLINE_NONE;
                pFC.bShadow = false;
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "BLUE_DESC";
                pFC.nFont = FontTypeEnum.FONT_TEXT;
                pFC.cFill = GlobalMembers.g_cLightBlue;
                pFC.eOutline = FontOutline.OUTLINE_NONE;
                pFC.bShadow = false;
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "BUTTON";
                pFC.nFont = FontTypeEnum.FONT_BUTTON;
                pFC.cFill.set(255, 255, 255, 255);
                pFC.eOutline = FontOutline.OUTLINE_NONE;
                pFC.bShadow = true;
                pFC.vShadowOffset.set(0.0f, -1.0f * y);
                pFC.cShadow.set(0, 0, 0, 128);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "TITLE_OUTER_SMALL";
                pFC.nFont = FontTypeEnum.FONT_BUTTON;
                pFC.cFill.set(255, 255, 255, 255);
                pFC.eOutline = FontOutline.OUTLINE_STROKE;
                pFC.cOutline = GlobalMembers.g_cTitleOuter;
                pFC.fOutline = 0.5f * y;
                pFC.bShadow = true;
                pFC.cShadow = GlobalMembers.g_cTitleOuter;
                pFC.vShadowOffset.set(0.0f, -1.0f * y);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "BOLD_BUTTON";
                pFC.nFont = FontTypeEnum.FONT_BOLD;
                pFC.cFill.set(255, 255, 255, 255);
                pFC.eOutline = FontOutline.OUTLINE_NONE;
                pFC.bShadow = true;
                pFC.vShadowOffset.set(0.0f, -1.0f * y);
                pFC.cShadow.set(0, 0, 0, 128);
                GlobalMembers.mgrFont.registerClass(pFC);
            }

            {//Add scope for variables
                FontClass pFC = new FontClass();
                pFC.sName = "BUY_BUTTON";
                pFC.nFont = FontTypeEnum.FONT_BOLD;
                pFC.cFill.set(255, 255, 255, 255);
                pFC.eOutline = FontOutline.OUTLINE_STROKE;
                pFC.cOutline.set(16, 151, 255, 255);
                pFC.fOutline = 0.5f * y;
                pFC.bShadow = true;
                pFC.vShadowOffset.set(0.5f * x, -0.5f * y);
                pFC.cShadow.set(11, 66, 161, 255);
                GlobalMembers.mgrFont.registerClass(pFC);
            }
        }
        /// <summary>
        /// Loads the timer with PAUSE_ON_RESUME_TIME. resume calls it whenever the pause scene is
        /// not already on top.
        /// </summary>
        public void setPauseOnResume()
        {
            m_nPauseOnResumeTimer = PAUSE_ON_RESUME_TIME;
        }
        /// <summary>
        /// Marks mode index 1, ship 0 and slot 0 as unlocked or owned in the profile. It needs
        /// g_pProfile to exist.
        /// </summary>
        public static void unlockDefaults()
        {
            string[] var = null;
            var = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, 1);
            GlobalMembers.g_pProfile.setVarB(var[0], var[1], true);

            var = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, 0);
            GlobalMembers.g_pProfile.setVarB(var[0], var[1], true);

            var = GlobalMembers.VAR_INDEX(SaveVars.SV_SLOT_OWNED, 0);
            GlobalMembers.g_pProfile.setVarB(var[0], var[1], true);
        }

        private void saveLanguage(int nNewLanguage)
        {
            string[] var = GlobalMembers.VAR(SaveVars.SV_LAST_SAVED_LANGUAGE);

            GlobalMembers.g_pProfile.setVarI(var[0], var[1], nNewLanguage);
        }
        /// <summary>
        /// Compares the saved language and the saved OS language with the current ones. If no
        /// language was saved, it stores one (settings language if nonzero, otherwise the OS
        /// language) and returns -1. If the saved language differs from the settings language, it
        /// returns the settings language. If the stored OS language differs from the current one,
        /// it returns the OS language. For example, saved 0 with settings 1 returns 1. Every path
        /// stores the current OS language at the end.
        /// </summary>
        private int getNewLanguage()//returns -1 if there is no budging
        {
            int sngs = getSettingsLanguage();
            string[] var = GlobalMembers.VAR(SaveVars.SV_LAST_SAVED_LANGUAGE);
            int l0 = GlobalMembers.g_pProfile.getVarI(var[0], var[1], -1);
            int osl = getOSLanguage();
            var = GlobalMembers.VAR(SaveVars.SV_LAST_OS_LANGUAGE);
            int osl0 = GlobalMembers.g_pProfile.getVarI(var[0], var[1], -1);

            int nNewLanguage = -1; // -1 means unsure.
            if (l0 == -1)
            { // If there is no l0 it's because the profile has not been read in or saved out
                if (sngs != 0)
                {
                    saveLanguage(sngs); //if so, the game language is saved to the oldLanguage variable
                }
                else
                {
                    // getOSLanguage returns -1, so this branch saves -1.
                    saveLanguage(osl); //Otherwise, the OS language is saved in oldLanguage
                }
                nNewLanguage = -1; //calling function will cancel the language change, because it's already been saved
            }
            else if (l0 != sngs)
            {
                nNewLanguage = sngs;
            }
            else if (osl0 != osl)
            {
                nNewLanguage = osl;
            }

            var = GlobalMembers.VAR(SaveVars.SV_LAST_OS_LANGUAGE);
            GlobalMembers.g_pProfile.setVarI(var[0], var[1], osl); //Resave the current OS language 
            return nNewLanguage;
        }

        private void checkOriginUpdateStatus()
        {
            if (m_bUpdatePromptShown)
            {//Don't re-launch the update prompt if it was already shown this session
                return;
            }
        }

        /// <summary>
        /// Maps the current culture to a language index, defaulting to 0. The full culture name is
        /// checked first against three regional names: es-CO gives 9, pt-BR gives 11 and zh-TW
        /// gives 10. Otherwise the two-letter code's position in the list is used, so es-MX gives
        /// "es" and 4. An unlisted culture such as ja-JP gives 0. Both comparisons use
        /// string.Equals and are case-sensitive.
        /// </summary>
        private int getSettingsLanguage()
        {
            int language = 0; //default to English

            string languageChecking = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            string currLanguage = System.Globalization.CultureInfo.CurrentCulture.Name;
            bool foundNonIsoLanguage = false;

            string[] nonIsoLanguages = { "es-CO", "pt-BR", "zh-TW" };
            int[] nonIsoLanguagesLocCodes = { 9, 11, 10 };
            for (int i = 0; i < nonIsoLanguages.Length; i++)
            {
                if (currLanguage.Equals(nonIsoLanguages[i]))
                {
                    language = nonIsoLanguagesLocCodes[i];
                    foundNonIsoLanguage = true;
                    break;
                }
            }

            if (foundNonIsoLanguage == false)
            {
                string[] languages = new string[] { "en", "fr", "it", "de", "es", "zh", "ru", "pl", "pt" };
                for (int i = 0; i < languages.Length; i++)
                {
                    if (languageChecking.Equals(languages[i]))
                    {
                        language = i;
                        break;
                    }
                }
            }

            return language;
        }
        /// <summary>
        /// The constant -1 is stored as the OS language by getNewLanguage, and saved as the
        /// language when the settings language is 0.
        /// </summary>
        private int getOSLanguage()
        {
            return -1;
        }

        /// <summary>
        /// -1 means no pending request. Any code can set an index here, and update applies it
        /// through changeLanguage.
        /// </summary>
        public static int mForceTargetlanguage = -1;
    }
}
