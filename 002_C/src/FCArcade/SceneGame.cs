/*
 * Sets up and tears down the gameplay scene and turns raw touch events into per-finger touch
 * state. When the scene is shown, it resets the per-game state, loads the level layout and a plane
 * config chosen by game mode, and loads the theme and base textures. It then seeds the scrolling
 * background layers and binds the HUD items, and finally restores a saved game's mothership, loads
 * the default one for school mode, or pushes the ship menu. hideScene releases the textures that
 * showScene and the plane types loaded. The constructor points static members of Plane, PlaneRef
 * and Bot at this instance, so those classes share its particles, planes and game state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input.Touch;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;

namespace FCArcade
{
	public partial class SceneGame : Scene
	{
		#region UI Variables
		/// <summary>
		/// IDs passed to m_Gui.getItem in showScene to fetch the score and cash number-roll labels
		/// and the pause button.
		/// </summary>
		public const int GUI_LBL_CASH = 252469923;
		public const int GUI_LBL_SCORE = 219436960;
		public const int GUI_BTN_PAUSE = 3;

		/// <summary>
		/// IDs of the phase HUD items; showScene casts the frame, bar pieces and label to
		/// GuiSlideFrame, GuiRect and GuiLabel, so an item of another type under one of these IDs
		/// throws InvalidCastException there.
		/// </summary>
		public const int GUI_FRAME_HUD = 146991121;
		public const int GUI_PHASE_TIMER = 134654030;
		public const int GUI_PHASE_BAR_BG = 167766390;
		public const int GUI_PHASE_BAR_FILL = 156096691;
		public const int GUI_PHASE_LABEL = 124867181;
		public const int GUI_PHASE_STOPWATCH = 169954762;
		public const int GUI_PHASE_BAR_SPARK = 274477430;
		#endregion

		#region Game State
		/// <summary>
		/// Most of these fields are reset in showScene rather than the constructor, so every game
		/// shown in this scene starts from the values set there.
		/// </summary>
		public bool m_bContinueToNextStage;
		public float m_fStageOverBarY;
		public bool m_bBarsShown;
		public float m_fBarsOffset;
		public float m_fRaysAlpha;
		public float m_fRaysOffset;
		public bool m_bAutoLand;
		public int m_nClearTimer;
		public int m_nDeathTimer;
		public int m_nLifeTimer;
		public ClearScreenReason m_nClearTimerReason;
		public float m_nCoinsScale;
		public float m_nScrollX;
		public float m_nScrollSpeed;
		public float m_nScrollRainbow;
		public int m_nImgBackground;
		public int m_nImgRainbowBackground;
		public int m_nHue;
		public int m_nHueTime;
		public int m_nHueVariantPrev;
		public int m_nHueVariantNext;
		public float m_fHueVariantTime;
		public int m_nTheme;
		public float m_fThemeAlpha;
		public int m_nTransitionTime;
		public int m_nActivePlanes;
		public int m_nPauseTime;
		/// <summary>
		/// -1 means no phase; m_nForcedPhase holds a phase uid after loading and showScene turns it
		/// into an index into m_vPhases.
		/// </summary>
		public int m_nPhase;
		public int m_nForcedPhase;
		public int m_nPrevPhase;
		public int m_nPhaseSpawns;
		public int m_nPhaseWait;
		public int m_nSpawnTime;
		public SpawnInfo[] m_pNextSpawn;
		public int m_pNextSpawnIdx;
		public bool m_bInitSpawn;
		public bool m_bNewSpawnType;
		public float m_fTargetDifficulty;
		public float m_fScreenDifficulty;
		public float m_fSpawnDifficulty;
		public int m_nDeathEaseInTime;
		public bool m_bRampUp;
		public int m_nStages;
		public int m_nLastPlaneUID;
		public int m_nSpawnPoints;
		public int m_nTurretPoints;
		public int m_nPlaneTypes;
		public int m_nOglePupils;
		public int m_nImgTipGlow;
		public int m_nBasePulseTime;
		public int m_nImgBeam;
		public int m_nImgLaser;
		public GuiItem m_pMothership;
		public GuiMothershipPart m_pMainPart;
		public GuiMothershipPart m_pBonusPart;
		public float m_nScoreScale;
		public int m_nRunways;
		public GuiItem m_pBtnPause;
		public int m_nImgVignette;
		public GuiSlideFrame m_pPhaseFrame;
		public GuiRect m_pPhaseBarBg;
		public GuiRect m_pPhaseBarFill;
		public GuiItem m_pPhaseBarSpark;
		public GuiLabel m_pPhaseLabel;
		public int m_nLastStage;
		public bool m_bTimerIn;
		public GuiNumberRoll m_pLblScore;
		public GuiNumberRoll m_pLblCash;
		public int m_nImgHand;
		public int m_nHandWait;
		public int m_nHandTime;
		public int m_nSchoolStep;
		public int m_nCargoLifetime;
		/// <summary>
		/// showScene resets m_nTipCast and m_nTipTime to -1 and clears m_rTipPlane at the start of
		/// each game.
		/// </summary>
		protected int m_nTipCast;
		protected int m_nTipTime;
		protected float m_fTipOffset;
		protected Scene m_pSceneShip;
		protected Scene m_pBuffs;
		protected Scene m_pAchi;
		protected Scene m_pStageOver;
		protected Scene m_pContinue;

		/// <summary>
		/// Fixed-size pools: only the first m_nSpawnPoints, m_nTurretPoints, m_nPlaneTypes,
		/// m_nRunways and m_nOglePupils entries of the matching arrays are in use.
		/// </summary>
		public Particles m_Particles = new Particles();
		public PColour[] m_Colours = new PColour[3];
		public List<Phase> m_vPhases = new List<Phase>();
		public Stage[] m_pStages = helper.generateArray<Stage>(9);
		public List<MapVert> m_vVerts = new List<MapVert>();
		public SpawnPoint[] m_pSpawnPoints = helper.generateArray<SpawnPoint>(20);
		public TurretPoint[] m_pTurretPoints = helper.generateArray<TurretPoint>(12);
		public PlaneType[] m_pPlaneTypes = helper.generateArray<PlaneType>(32);
		public Plane[] m_Planes = helper.generateArray<Plane>(32);
		/// <summary>
		/// Holds plane slot indices 0 to 31, set to identity order by the constructor.
		/// </summary>
		public int[] m_nSortedPlanes = new int[32];
		public TouchPoint[] touchPoints = helper.generateArray<TouchPoint>(3);
		public MrOglePupil[] m_pOglePupils = new MrOglePupil[5];
		public SceneGame.Warning[] m_pWarnings = helper.generateArray<SceneGame.Warning>(10);
		public string m_pMessage = new string(new char[256]);
		public Vec2D m_vMessagePos = new Vec2D(0f);
		public int[] m_pBaseImages = new int[5];
		public Runway[] m_pRunways = new Runway[8];
		/// <summary>
		/// One row of 28 counters for each of the 8 runway slots, zeroed by the constructor.
		/// </summary>
		public short[,] runwayArrowCount = new short[8, 28];
		public int[] m_nImgLife = new int[2];
		public Sprite m_phaseCountdown = new Sprite();
		public int[] m_nBotActive = new int[3];
		public int[] m_nBotTime = new int[3];
		public Sprite[] m_pBotSprite = helper.generateArray<Sprite>(3);
		protected Theme[] m_Themes = helper.generateArray<Theme>(7);
		protected SceneGame.ScrollImg[] m_ScrollImgs = helper.generateArray<SceneGame.ScrollImg>(25);
		protected PlaneRef m_rTipPlane = new PlaneRef();
		#endregion

		/// <summary>
		/// Each construction overwrites the static back-pointers below, so Plane, PlaneRef and Bot
		/// see the most recently constructed SceneGame.
		/// </summary>
		public SceneGame(string sName)
			: base(sName)
		{
			int a;
			// -1 marks a texture handle as not loaded; hideScene passes these handles by ref to
			// unload.
			m_nImgRainbowBackground = m_nImgBackground = -1;

			Plane.s_pParticles = m_Particles;
			Plane.s_pGame = this;
			PlaneRef.s_pPlanes = m_Planes;
			Bot.s_pGame = this;

			for (a = 0; a < 32; a++)
			{
				m_nSortedPlanes[a] = a;
			}

			for (var i = 0; i < 8; i++)
			{
				for (var j = 0; j < 28; j++)
				{
					runwayArrowCount[i, j] = 0;
				}
			}

			m_nScrollX = 0;
	
			m_nHue = 0;
			m_nHueTime = 0;
			m_nHueVariantPrev = 0;
			m_nHueVariantNext = 0;
			m_fHueVariantTime = 0;

			m_pMothership = null;
			m_pMainPart = null;
			m_pBonusPart = null;

			for (var i = 0; i < 8; i++)
				m_pRunways[i] = null;
			m_nRunways = 0;

			for (var i = 0; i < 5; i++)
				m_pOglePupils[i] = null;
			m_nOglePupils = 0;
		}

		/// <summary>
		/// Nothing is released here; the textures are released in hideScene.
		/// </summary>
		public virtual void Dispose()
		{
		}

		private int renderScrolling_lastPauseSecTime = 0;
		
		public override void showScene()
		{
			base.showScene();

			// Stops all sounds before the new game's resources load.
			GlobalMembers.mgrSound.stopAll();

			m_pSceneShip = GlobalMembers.g_pEng.getScene("menuShip", false);
			m_pBuffs = GlobalMembers.g_pEng.getScene("buffs", false);
			m_pAchi = GlobalMembers.g_pEng.getScene("achievements", false);
			m_pStageOver = GlobalMembers.g_pEng.getScene("stageOver", false);
			m_pContinue = GlobalMembers.g_pEng.getScene("continue", false);

			m_Particles.load();
			m_Particles.clear();

			m_pLblScore = (GuiNumberRoll)(m_Gui.getItem(SceneGame.GUI_LBL_SCORE, 0));
			m_pLblCash = (GuiNumberRoll)(m_Gui.getItem(SceneGame.GUI_LBL_CASH, 0));
			// The cash label starts at the profile's current coin count.
			m_pLblCash.snapValue(GlobalMembers.g_pProfile.getCoins());

			// School mode shows neither score nor cash.
			if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SCHOOL)
			{
				m_pLblCash.setHidden(true);
				m_pLblScore.setHidden(true);
			}

			m_nHueTime = 0;
			m_nHueVariantPrev = 0;
			m_nHueVariantNext = 0;
			m_fHueVariantTime = 0;

			// Slot 0 is the background colour, 1 the edge colour and 2 the theme colour, each
			// picked by mode and current stage; getTheme later chooses which m_Themes entry the
			// scroll layers use.
			m_Colours[0] = getStageBgColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage);
			m_Colours[1] = getStageEdgeColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage);
			m_Colours[2] = getStageThemeColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage);

			m_nTheme = getStageTheme((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage);

			m_nTransitionTime = 0;

			m_bAutoLand = false;

			m_nClearTimer = 0;
			m_nDeathTimer = m_nLifeTimer = 0;
			m_nScoreScale = m_nScoreBits = 0;
			m_nCoinsScale = 0.0f;

			m_nActivePlanes = 0;
			m_nDeathEaseInTime = 0;
			m_nClearTimerReason = ClearScreenReason.CLEARSCREEN_NONE;

			m_bRampUp = false;
			m_pNextSpawn = null;
			m_pNextSpawnIdx = 0;
			m_bNewSpawnType = false;

			m_nScrollX = m_nScrollSpeed = m_nTargetScrollSpeed = 0;
			m_nScrollRainbow = 0;

			// -1 in both coordinates serves as the position when no message is placed.
			m_vMessagePos = (Vec2D)(-1f);
			m_pMessage = "";


			m_bBarsShown = true;
			m_fBarsOffset = 1;

			m_nRainbowBgAlpha = 0;
			m_fRaysAlpha = m_fRaysOffset = 0;

			m_rTipPlane.reset();
			m_nTipCast = -1;
			m_nTipTime = -1;
			m_fTipOffset = 0;

			m_bTimerIn = false;

			m_nLastPlaneUID = -1;

			// Resets the three touch slots and drops any global touch paths left over from an
			// earlier game.
			int f;
			for (f = 0; f < 3; f++)
			{
				touchPoints[f].bValid = false;
				touchPoints[f].bTouching = false;

				GlobalMembers.pTouchPaths[f] = null;
			}
			for (f = 0; f < 32; f++)
			{
				// Every plane slot is initialised with its own index and -1.
				m_Planes[f].init(f, -1);
			}
			for (f = 0; f < 10; f++)
			{
				// A time of -10000 puts every warning far in the past and gives it no planes.
				m_pWarnings[f].nTime = -10000;
				m_pWarnings[f].pPlane1 = null;
				m_pWarnings[f].pPlane2 = null;
				m_pWarnings[f].fSize = 0;
			}

			m_nCargoLifetime = 25000;

			m_nBasePulseTime = m_nPauseTime = 0;

			m_nPhase = m_nForcedPhase = m_nPrevPhase = -1;
			m_nPhaseSpawns = m_nPhaseWait = m_nSpawnTime = 0;

			Plane.setupSprites();

			m_nImgRainbowBackground = GlobalMembers.mgrTexture.load("level/bonus_bg.png", PtoImgFormat.IMG_FORMAT_RGB);

			// The lists are cleared before Capacity is set; setting Capacity below Count throws,
			// and Count is 0 after Clear.
			m_vVerts.Clear();
			m_vPhases.Clear();

			m_vVerts.Capacity = 16;
			m_vPhases.Capacity = 16;

			// Counts go to zero and tags to -1 so the loaders start from empty pools; plane types
			// get uid -1 and no runway.
			m_nSpawnPoints = m_nTurretPoints = m_nRunways = m_nPlaneTypes = 0;
			for (f = 0; f < 20; f++)
				m_pSpawnPoints[f].nTag = -1;
			for (f = 0; f < 12; f++)
				m_pTurretPoints[f].nTag = -1;

			for (f = 0; f < 32; f++)
			{
				m_pPlaneTypes[f].uid = -1;
				m_pPlaneTypes[f].pRunway = null;
			}

			m_pMothership = null;
			m_pMainPart = null;
			m_pBonusPart = null;

			for (f = 0; f < 8; f++)
				m_pRunways[f] = null;
			m_nRunways = 0;

			// load level data
			var sLevelPath = "level/";

			GlobalMembers.g_tmpStr = String.Format("{0}layout.xml.brd", sLevelPath);
			// A failed load marks the game over but setup still continues, so the later steps run
			// on whatever data was loaded.
			if (!loadLevelData(GlobalMembers.g_tmpStr, sLevelPath))
			{
				GlobalMembers.g_GameState.bOver = true;
			}

			// load plane data
			switch (GlobalMembers.g_GameState.nMode)
			{
				case GameMode.GAME_MODE_SCHOOL:
					GlobalMembers.g_tmpStr = String.Format("{0}config_school.cfg.brd", sLevelPath);
					break;
				case GameMode.GAME_MODE_INFINITE:
				case GameMode.GAME_MODE_ONETOUCH:
					GlobalMembers.g_tmpStr = String.Format("{0}config_infinite.cfg.brd", sLevelPath);
					break;
				case GameMode.GAME_MODE_ODYSSEY:
					GlobalMembers.g_tmpStr = String.Format("{0}config_odyssey.cfg.brd", sLevelPath);
					break;
				case GameMode.GAME_MODE_RESCUE:
					GlobalMembers.g_tmpStr = String.Format("{0}config_rescue.cfg.brd", sLevelPath);
					break;
				case GameMode.GAME_MODE_WAR:
					GlobalMembers.g_tmpStr = String.Format("{0}config_war.cfg.brd", sLevelPath);
					break;
				case GameMode.GAME_MODE_BLITZ:
					GlobalMembers.g_tmpStr = String.Format("{0}config_blitz.cfg.brd", sLevelPath);
					break;
				case GameMode.GAME_MODE_SNAKES:
					GlobalMembers.g_tmpStr = String.Format("{0}config_snakes.cfg.brd", sLevelPath);
					break;
				case GameMode.GAME_MODE_ASTEROIDS:
					GlobalMembers.g_tmpStr = String.Format("{0}config_asteroids.cfg.brd", sLevelPath);
					break;
				case GameMode.GAME_MODE_STARDUST:
					GlobalMembers.g_tmpStr = String.Format("{0}config_stardust.cfg.brd", sLevelPath);
					break;
			}

			if (!loadPlaneData(GlobalMembers.g_tmpStr, sLevelPath))
			{
				GlobalMembers.g_GameState.bOver = true;
			}

			// loadPlaneData may set a forced phase by uid; it is replaced by that phase's index in
			// m_vPhases, or by -1 when no phase has that uid.
			if (m_nForcedPhase != -1)
			{
				var bGood = false;
				for (var i = 0; i < m_vPhases.Count; i++)
				{
					if (m_vPhases[i].uid == m_nForcedPhase)
					{
						bGood = true;
						m_nForcedPhase = i;
						break;
					}
				}
				if (!bGood)
					m_nForcedPhase = -1;
			}

			// load texture
			m_nImgTipGlow = GlobalMembers.mgrTexture.load("buffs/bots_more_glow.png", PtoImgFormat.IMG_FORMAT_RGBA);

			// Each theme fills six image slots in order: edge a, edge b, planet a, planet b,
			// clouds, stars. Themes 0 to 5 use two-digit numbered files, so i = 3 loads
			// "edge_a_03.png", and theme 6 uses the "_inf" set.
			for (var i = 0; i < 7; i++)
			{
				if (i < 6)
				{
					GlobalMembers.g_tmpStr = String.Format("level/theme/edge_a_{0:D2}.png", i);
					m_Themes[i].nImgs[0] = GlobalMembers.mgrTexture.load(GlobalMembers.g_tmpStr, PtoImgFormat.IMG_FORMAT_RGBA);
					GlobalMembers.g_tmpStr = String.Format("level/theme/edge_b_{0:D2}.png", i);
					m_Themes[i].nImgs[1] = GlobalMembers.mgrTexture.load(GlobalMembers.g_tmpStr, PtoImgFormat.IMG_FORMAT_RGBA);
					GlobalMembers.g_tmpStr = String.Format("level/theme/planet_a_{0:D2}.png", i);
					m_Themes[i].nImgs[2] = GlobalMembers.mgrTexture.load(GlobalMembers.g_tmpStr, PtoImgFormat.IMG_FORMAT_RGBA);
					GlobalMembers.g_tmpStr = String.Format("level/theme/planet_b_{0:D2}.png", i);
					m_Themes[i].nImgs[3] = GlobalMembers.mgrTexture.load(GlobalMembers.g_tmpStr, PtoImgFormat.IMG_FORMAT_RGBA);
					GlobalMembers.g_tmpStr = "level/theme/clouds.png";
					m_Themes[i].nImgs[4] = GlobalMembers.mgrTexture.load(GlobalMembers.g_tmpStr, PtoImgFormat.IMG_FORMAT_RGBA);
					GlobalMembers.g_tmpStr = "level/theme/stars.png";
					m_Themes[i].nImgs[5] = GlobalMembers.mgrTexture.load(GlobalMembers.g_tmpStr, PtoImgFormat.IMG_FORMAT_RGBA);
				}
				else
				{
					m_Themes[i].nImgs[0] = GlobalMembers.mgrTexture.load("level/theme/edge_a_inf.png", PtoImgFormat.IMG_FORMAT_RGBA);
					m_Themes[i].nImgs[1] = GlobalMembers.mgrTexture.load("level/theme/edge_b_inf.png", PtoImgFormat.IMG_FORMAT_RGBA);
					m_Themes[i].nImgs[2] = GlobalMembers.mgrTexture.load("level/theme/planet_a_inf.png", PtoImgFormat.IMG_FORMAT_RGBA);
					m_Themes[i].nImgs[3] = GlobalMembers.mgrTexture.load("level/theme/planet_b_inf.png", PtoImgFormat.IMG_FORMAT_RGBA);
					m_Themes[i].nImgs[4] = GlobalMembers.mgrTexture.load("level/theme/clouds.png", PtoImgFormat.IMG_FORMAT_RGBA);
					m_Themes[i].nImgs[5] = GlobalMembers.mgrTexture.load("level/theme/star_inf.png", PtoImgFormat.IMG_FORMAT_RGBA);
				}
			}

			int n;
			// Layers 0 to 3 show the edge and planet images, layer 4 the clouds and layers 5 to 14
			// the stars. Each size is the current theme's texture size times nGameScaleInv, and
			// each Y is random below 320 minus the height, so the image fits in the 320-high
			// field.
			for (n = 0; n < 15; n++)
			{
				if (n < 4) m_ScrollImgs[n].nThemeImg = n;
				else if (n < 5) m_ScrollImgs[n].nThemeImg = 4; // clouds
				else if (n < 15) m_ScrollImgs[n].nThemeImg = 5; // stars

				Vec2D v = GlobalMembers.mgrTexture.getImgSize(m_Themes[getTheme()].nImgs[m_ScrollImgs[n].nThemeImg]) * GlobalMembers.g_GameState.nGameScaleInv;
				m_ScrollImgs[n].m_vSize = new Vec2D(v);
				m_ScrollImgs[n].fAlpha = (float)GlobalMembers.g_Random.NextDouble();
				m_ScrollImgs[n].m_vPos[1] = RandomNumbers.NextNumber() % (320 - (int)v[1]);
				m_ScrollImgs[n].bFlip[0] = !((RandomNumbers.NextNumber() & 1) == 0);
				m_ScrollImgs[n].bFlip[1] = !((RandomNumbers.NextNumber() & 1) == 0);

				// Layer 0 starts at x 240, layers 1 and 3 at -479 and layer 2 at a random x below
				// 480. The others start at 480 - width - (random % 960); for example, width 100
				// and a random value of 300 give x = 80.
				if (n == 0) m_ScrollImgs[n].m_vPos[0] = 240;
				else if (n < 2) m_ScrollImgs[n].m_vPos[0] = -480 + 1;
				else if (n == 2) m_ScrollImgs[n].m_vPos[0] = RandomNumbers.NextNumber() % 480;
				else if (n < 4) m_ScrollImgs[n].m_vPos[0] = -480 + 1;
				else
					m_ScrollImgs[n].m_vPos[0] = 480 - v[0] - (RandomNumbers.NextNumber() % (480 + 480));
			}

			// Layers 15 to 24 are 100 by 1 strips with nThemeImg -1, so they use no theme image.
			for (; n < 25; n++)
			{
				var v = new Vec2D(100, 1);
				m_ScrollImgs[n].m_vPos[0] = 480 - v[0] - (RandomNumbers.NextNumber() % (480 + 480));
				m_ScrollImgs[n].m_vPos[1] = RandomNumbers.NextNumber() % (320 - (int)v[1]);
				m_ScrollImgs[n].m_vSize = new Vec2D(v);
				m_ScrollImgs[n].nThemeImg = -1;
			}


			// Base image slots: 0 mothership, 1 bonus attachment, 2 turret, 3 flame, 4 multiplier
			// HUD; hideScene unloads all five.
			m_pBaseImages[0] = GlobalMembers.mgrTexture.load("level/mothership.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_pBaseImages[1] = GlobalMembers.mgrTexture.load("level/bonus_attachment.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_pBaseImages[2] = GlobalMembers.mgrTexture.load("level/turret_16.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_pBaseImages[3] = GlobalMembers.mgrTexture.load("level/mothership_flame_lrg.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_pBaseImages[4] = GlobalMembers.mgrTexture.load("level/multiplier_hud.png", PtoImgFormat.IMG_FORMAT_RGBA);
			
			for (var i = 0; i < 12; i++)
			{
				// Each of the 12 turret sprites uses the turret image at 16 units scaled by
				// nSpriteScale.
				m_pTurretPoints[i].sprite.setImage(m_pBaseImages[2], 16.0f * GlobalMembers.g_GameState.nSpriteScale);
			}

			m_nImgBeam = GlobalMembers.mgrTexture.load("level/beam.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_nImgLaser = -1;

			m_pBtnPause = m_Gui.getItem(GUI_BTN_PAUSE);

			m_nImgLife[0] = GlobalMembers.mgrTexture.load("ui/HUD/life_heart.png", PtoImgFormat.IMG_FORMAT_RGBA_4444);
			m_nImgLife[1] = GlobalMembers.mgrTexture.load("ui/HUD/life_heart.png", PtoImgFormat.IMG_FORMAT_RGBA_4444);
			m_nImgVignette = GlobalMembers.mgrTexture.load("vignette.png", PtoImgFormat.IMG_FORMAT_RGBA);

			m_phaseCountdown.setImage("ui/HUD/countdown_44.png", 44.0f * GlobalMembers.g_GameState.nSpriteScale);

			m_pPhaseFrame = (GuiSlideFrame)(m_Gui.getItem(SceneGame.GUI_FRAME_HUD));

			m_pPhaseBarBg = (GuiRect)(m_Gui.getItem(SceneGame.GUI_PHASE_BAR_BG));
			m_pPhaseBarFill = (GuiRect)(m_Gui.getItem(SceneGame.GUI_PHASE_BAR_FILL));
			m_pPhaseBarSpark = m_Gui.getItem(SceneGame.GUI_PHASE_BAR_SPARK);

			m_pPhaseLabel = (GuiLabel)(m_Gui.getItem(SceneGame.GUI_PHASE_LABEL));

			m_pPhaseFrame.setOut();

			m_nLastStage = -1;
			// School mode hides the phase timer, one-stage modes hide the timer and its label, and
			// all other modes show the label but hide the stopwatch. The timer is then updated
			// once after these visibility changes.
			if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SCHOOL)
			{
				m_Gui.getItem(SceneGame.GUI_PHASE_TIMER, 0).setHidden(true);
			}
			else if (GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].bOneStage)
			{
				m_Gui.getItem(SceneGame.GUI_PHASE_TIMER, 0).setHidden(true);
				m_Gui.getItem(SceneGame.GUI_PHASE_LABEL, 0).setHidden(true);
			}
			else
			{
				m_Gui.getItem(SceneGame.GUI_PHASE_LABEL, 0).setHidden(false);
				m_Gui.getItem(SceneGame.GUI_PHASE_STOPWATCH, 0).setHidden(true);
			}
			updateTimer(0, true);

			m_nImgHand = -1;
			// The hand image and its timers are only used by school mode, which is the only mode
			// that loads the image.
			m_nHandWait = 2000;
			m_nHandTime = 0;
			m_nSchoolStep = 0;
			if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SCHOOL)
			{
				m_nImgHand = GlobalMembers.mgrTexture.load("buffs/tute_hand.png", PtoImgFormat.IMG_FORMAT_RGBA);
			}


			for (var i = 0; i < 3; i++)
			{
				// -1 marks each bot slot as not active.
				m_nBotActive[i] = -1;
				m_nBotTime[i] = 0;
			}

			setRunways(false);

			loadSplines();

			// Only a new game (not a restored one) raises the games-played counter, both in total
			// and for the current mode.
			if (!GlobalMembers.g_GameState.bLoading)
			{
				string[] volatile_vars = GlobalMembers.VAR(SaveVars.SV_GAMES_PLAYED);
				GlobalMembers.g_pProfile.incVarI(volatile_vars[0], volatile_vars[1], 0, 1);
				string[] volatile_vars2 = GlobalMembers.VAR_INDEX(SaveVars.SV_GAMES_PLAYED, (int)GlobalMembers.g_GameState.nMode);
				GlobalMembers.g_pProfile.incVarI(volatile_vars2[0], volatile_vars2[1], 0, 1);

				GlobalMembers.g_tmpStr = string.Format("{0}|played", GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName);
			}

			rotateScene();
			GlobalMembers.mgrSound.stopMp3(false);

			// A restored game reloads the ship list and rebuilds the saved ship's layout if its
			// index is in range, then returns. School mode builds the default mothership, and
			// every other mode pushes the ship menu instead of building one here.
			if (GlobalMembers.g_GameState.bLoading)
			{
				var menu = (SceneMenuShip)(GlobalMembers.g_pEng.getScene("menuShip", false));
				menu.loadShipInfo("level/motherships.cfg.brd");

				if (GlobalMembers.g_GameState.nShip < menu.m_nNumShips)
				{
					loadMothership(menu.m_pShips[GlobalMembers.g_GameState.nShip].sLayout);
				}
				return;
			}

			if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SCHOOL)
			{
				loadMothership("mothership_default");
				return;
			}

			GlobalMembers.g_pEng.pushScene("menuShip", null, false);
			return;
		}



		/// <summary>
		/// Releases what showScene loaded, plus the textures of the first m_nPlaneTypes plane
		/// types. Clearing bLoading makes the next showScene treat the game as new unless a load
		/// sets it again.
		/// </summary>
		public override void hideScene()
		{
			base.hideScene();
			m_Particles.free();
			Plane.clearSprites();

			unloadMothership();
			for (var i = 0; i < m_nPlaneTypes; i++)
			{
				GlobalMembers.mgrTexture.unload(ref m_pPlaneTypes[i].m_nTexture);
				GlobalMembers.mgrTexture.unload(ref m_pPlaneTypes[i].m_nTextureGlow);
			}

			GlobalMembers.mgrTexture.unload(ref m_nImgBackground);
			GlobalMembers.mgrTexture.unload(ref m_nImgRainbowBackground);

			for (var i = 0; i < 5; i++)
			{
				GlobalMembers.mgrTexture.unload(ref m_pBaseImages[i]);
			}

			GlobalMembers.mgrTexture.unload(ref m_nImgBeam);
			GlobalMembers.mgrTexture.unload(ref m_nImgLaser);

			GlobalMembers.mgrTexture.unload(ref m_nImgLife[0]);
			GlobalMembers.mgrTexture.unload(ref m_nImgLife[1]);
			GlobalMembers.mgrTexture.unload(ref m_nImgTipGlow);

			for (var i = 0; i < 7; i++)
			{
				for (var j = 0; j < 6; j++)
				{
					GlobalMembers.mgrTexture.unload(ref m_Themes[i].nImgs[j]);
				}
			}
			
			GlobalMembers.mgrTexture.unload(ref m_nImgVignette);
			GlobalMembers.mgrTexture.unload(ref m_nImgHand);

			for (var i = 0; i < 3; i++)
			{
				m_pBotSprite[i].clear();
			}

			GlobalMembers.g_GameState.bLoading = false;
		}

		/// <summary>
		/// The bars are shown for every sub-state except 0 and 11.
		/// </summary>
		public override void regainFocus(Scene pOldTop)
		{
			var bShow = GlobalMembers.g_GameState.nSubState != 0 && GlobalMembers.g_GameState.nSubState != 11;
			showBars(bShow, false);
		}

		public override void rotateScene()
		{
			base.rotateScene();
		}

		private int renderGame_lastTimeFrame = -1;

		/// <summary>
		/// Sets the icon sprite for each equipped bot slot (nBotEquip -1 means empty). For a new
		/// game, bot 7, when in use, adjusts nLives through applyValueI by ref, and the
		/// resurrection and insurance flags are cleared; a restored game keeps the saved values.
		/// </summary>
		public void updateBuffs(bool bLoadingGame)
		{
			for (var i = 0; i < 3; i++)
			{
				if (GlobalMembers.g_GameState.nBotEquip[i] != -1)
					m_pBotSprite[i].setImage(GlobalMembers.g_pBotInfo[GlobalMembers.g_GameState.nBotEquip[i]].sIcon);
			}

			if (!bLoadingGame)
			{
				for (var i = 0; i < 3; i++)
				{
					if (GlobalMembers.g_GameState.nBotEquip[i] != -1)
					{
						GlobalMembers.g_tmpStr = string.Format("{0}|bot_used", GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName);
					}
				}

				// apply additive and multiplicative effects
				if (GlobalMembers.g_GameState.usingBot(7))
				{
					GlobalMembers.g_pBots[7].applyValueI(ref GlobalMembers.g_GameState.nLives);
				}
			}

			if (!bLoadingGame)
			{
				GlobalMembers.g_GameState.m_bResurrectionUsed = false;
				GlobalMembers.g_GameState.m_bInsuranceUsed = false;
			}
		}

		#region Data Accessors
		/// <summary>
		/// Linear scan over the used plane types; returns null when no uid matches.
		/// </summary>
		public PlaneType getPlaneType(int nUID)
		{
			for (var i = 0; i < m_nPlaneTypes; i++)
			{
				if (m_pPlaneTypes[i].uid == nUID)
					return m_pPlaneTypes[i];
			}
			return null;
		}

		/// <summary>
		/// Returns the (nSkip + 1)th used runway with the tag. With tags [A, B, A] and nSkip 1, A
		/// skips index 0 and returns index 2; null if there are too few matches.
		/// </summary>
		public Runway getRunway(RunwayTag nTag, int nSkip = 0)
		{
			for (var i = 0; i < m_nRunways; i++)
			{
				if (m_pRunways[i].nTag == nTag)
				{
					if (nSkip > 0)
						nSkip--;
					else return m_pRunways[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Linear search by uid over the loaded phases; returns null when none matches, including
		/// for -1.
		/// </summary>
		public Phase getPhase(int nUID, bool bShowError = true)
		{
			for (var i = 0; i < m_vPhases.Count; i++)
			{
				if (m_vPhases[i].uid == nUID)
					return m_vPhases[i];
			}

			if (nUID == -1)
				return null;

			return null;
		}
		#endregion

		#region Events
		protected bool m_bShouldShowBuyPopup = false;

		/// <summary>
		/// In one-touch mode, a finger that is still down has its path emptied; in every mode, all
		/// three slots stop counting as touching.
		/// </summary>
		public void cancelTouches()
		{
			for (var i = 0; i < 3; i++)
			{
				if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ONETOUCH && touchPoints[i].bTouching && GlobalMembers.pTouchPaths[i] != null)
				{
					GlobalMembers.pTouchPaths[i].nPathPoints = 0;
				}
				touchPoints[i].bTouching = false;
			}
		}

		/// <summary>
		/// Touches stay live when the "stage" scene goes on top; any other scene cancels them, and
		/// the "buffs" scene also clears the message.
		/// </summary>
		public override void loseFocus(Scene pNewTop)
		{
			base.loseFocus(pNewTop);
			if (pNewTop == GlobalMembers.g_pEng.getScene("stage", false))
				return;


			cancelTouches();

			if (string.Compare(pNewTop.m_sName, "buffs") == 0)
			{
				m_pMessage = "";
			}
		}

		/// <summary>
		/// Other key events fall through to the base class first; key code 285 opens the "plane"
		/// scene.
		/// </summary>
		public override bool keyEvent(PtEvent e)
		{
			if (base.keyEvent(e))
				return true;

			if (e.type == PTEventType.PTE_KEYDOWN)
			{
				if (e.val == 285)
				{
					// debug stats
					GlobalMembers.g_pEng.pushScene("plane", null, false);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Both are reset to 0 in showScene.
		/// </summary>
		protected float m_nRainbowBgAlpha;
		protected float m_nScoreBits;


		/// <summary>
		/// Every ogle pupil sees the event before the base class does. Only touch indices 1 and 2
		/// are tracked here; any other index returns false.
		/// </summary>
		public override bool mouseEvent(PtEvent e)
		{
			for (var pitm = 0; pitm < m_nOglePupils; pitm++)
			{
				m_pOglePupils[pitm].globalMouseEvent(ref e);
			}

			base.mouseEvent(e);

			var nTouchIdx = e.val;
			if (nTouchIdx >= 1 && nTouchIdx < 3)
			{
				var tmp = e;
				// Screen to game coordinates: subtract the game offset, scale by nGameScaleInv,
				// then clamp to 0..479 and 0..319. For example, nx 500 with offset 20 and
				// nGameScaleInv 0.5 gives 240.
				tmp.trueX = (int)((tmp.nx - GlobalMembers.g_GameState.vGameOffset[0]) * GlobalMembers.g_GameState.nGameScaleInv);
				tmp.trueY = (int)((tmp.ny - GlobalMembers.g_GameState.vGameOffset[1]) * GlobalMembers.g_GameState.nGameScaleInv);
				if (tmp.trueX < 0)
					tmp.trueX = 0;
				else if (tmp.trueX >= 480)
					tmp.trueX = 480 - 1;
				if (tmp.trueY < 0)
					tmp.trueY = 0;
				else if (tmp.trueY >= 320)
					tmp.trueY = 320 - 1;

				var nTouch = tmp.val;

				// Down records the start time and position and sets bDown, move only updates the
				// position, and up sets bUp and clears bTouching; each of them stamps nTime and
				// bValid.
				if (tmp.type == PTEventType.PTE_MOUSE_DOWN)
				{
					touchPoints[nTouch].bValid = true;
					touchPoints[nTouch].nTime = m_nSceneTime;

					touchPoints[nTouch].bTouching = true;
					touchPoints[nTouch].bDown = true;
					touchPoints[nTouch].nDownTime = m_nSceneTime;

					touchPoints[nTouch].vPos = new Vec2D(tmp.trueX, tmp.trueY);
					touchPoints[nTouch].vDown = new Vec2D(tmp.trueX, tmp.trueY);
				}
				else if (tmp.type == PTEventType.PTE_MOUSE_MOVE)
				{
					touchPoints[nTouch].bValid = true;
					touchPoints[nTouch].nTime = m_nSceneTime;

					touchPoints[nTouch].bTouching = true;
					touchPoints[nTouch].vPos = new Vec2D(tmp.trueX, tmp.trueY);
				}
				else if (tmp.type == PTEventType.PTE_MOUSE_UP)
				{
					touchPoints[nTouch].bValid = true;
					touchPoints[nTouch].nTime = m_nSceneTime;

					touchPoints[nTouch].bTouching = false;
					touchPoints[nTouch].bUp = true;
					touchPoints[nTouch].vPos = new Vec2D(tmp.trueX, tmp.trueY);
				}
				// A touch index of 1 or 2 returns true even for event types other than down, move
				// or up.
				return true;
			}
			return false;
		}
		#endregion
	}
}
