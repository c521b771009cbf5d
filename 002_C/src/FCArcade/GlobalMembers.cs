/*
 * Holds the program's shared state as static members of one partial class: engine, platform and
 * manager references that start null and are assigned elsewhere, fixed lookup tables (game modes,
 * save-key names, bot data, colour palettes, credits, index buffers), and a set of free functions.
 * The geometry helpers convert points between world space and a plane's local spline space, and
 * both collision tests are built on that pair of conversions. Save-variable helpers index
 * g_pSaveNames by the numeric value of a SaveVars member, so that table's row order must follow
 * the enum. getStrHash feeds getStrID, which turns a string identifier into a TextIDs constant,
 * while getStrName maps a TextIDs value back to a symbolic name. Several methods dereference
 * g_pProfile, g_pPlatform, g_pEng, mgrTexture or mgrStrings without checks, so those must be
 * assigned before the methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
namespace FCArcade
{
	public static partial class GlobalMembers
	{
		/// <summary>
		/// Spline data format markers: a 32-bit magic value plus a minimum and a current version
		/// number, both 1 here. Because all three are const, the compiler copies their values into
		/// every place that reads them, so a change takes effect only in code rebuilt against the
		/// new values.
		/// </summary>
		public const int SPLINE_MAGIC=0x4A3B2C1D;
		public const int SPLINE_MIN_VER=1;
		public const int SPLINE_VER=1;

		/// <summary>
		/// Engine instance shared by the whole program. It starts null, and LoadDefaultPng calls
		/// getScreenScale on it without a check, so that method must not run before this field is
		/// assigned.
		/// </summary>
		public static Engine g_pEng;
		/// <summary>
		/// Starts false. Like every static field here it is process-wide, so each scene that reads
		/// it sees the value most recently written by any other.
		/// </summary>
		public static bool g_bHaveFramebuffers = false;
		/// <summary>
		/// Shared random generator that starts null and must be assigned before use; fillLineRand
		/// does not use it and draws from RandomNumbers.NextNumber instead.
		/// </summary>
		public static Random g_Random = null;
		/// <summary>
		/// Starts false; a single flag shared by all screens rather than one per screen.
		/// </summary>
		public static bool g_bHandleBackButton = false;

		/// <summary>
		/// Resource manager reference, null until assigned.
		/// </summary>
		public static System.Resources.ResourceManager gResourceManager = null;

		/// <summary>
		/// Declared const, so the literal is compiled into every use site; code that reads it keeps
		/// the old value until it is rebuilt.
		/// </summary>
		public const string g_sFacebookAppId = "YOUR_FACEBOOK_APP_ID";
		/// <summary>
		/// Sentinel meaning no id. Being negative, it cannot be mistaken for a zero-based index.
		/// </summary>
		public const int NO_ID = -1;

		// Save encryption key
		public static byte[] pSaveKey = new byte[64];

		/// <summary>
		/// Encoding.UTF8.GetBytes keeps the embedded \0 as an ordinary character, so the array ends
		/// with a zero byte and is one byte longer than the visible text.
		/// </summary>
		public static byte[] g_pSplineKey = System.Text.Encoding.UTF8.GetBytes(  "SPLINE_KEY_PLACEHOLDER\0" );  // The loader needs the trailing \0.

		/// <summary>
		/// Game mode table. Each entry pairs a GameMode value with a word id (named in the inline
		/// comments), a flag, a number and a lowercase key string. readonly fixes only the array
		/// reference; elements can still be replaced. The rows are sorted neither by word id nor by
		/// the number, so code that walks the table meets them in exactly this listed order.
		/// </summary>
		public static readonly GameModeInfo[] g_pGameModes = {
			new GameModeInfo(GameMode.GAME_MODE_SCHOOL,     311/*WORD_MODE_SCHOOL*/,      true, 0, "school"),
			new GameModeInfo(GameMode.GAME_MODE_INFINITE,   307/*WORD_MODE_INFINITE*/,    true, 0, "infinite"),
			new GameModeInfo(GameMode.GAME_MODE_ODYSSEY,    308/*WORD_MODE_ODYSSEY*/,    false, 500, "odyssey"),
			new GameModeInfo(GameMode.GAME_MODE_RESCUE,     310/*WORD_MODE_RESCUE*/,     true, 1000, "rescue"),
			new GameModeInfo(GameMode.GAME_MODE_WAR,        314/*WORD_MODE_WAR*/,       false, 1500, "war"),
			new GameModeInfo(GameMode.GAME_MODE_BLITZ,      306/*WORD_MODE_BLITZ*/,      true, 1500, "blitz"),
			new GameModeInfo(GameMode.GAME_MODE_SNAKES,     312/*WORD_MODE_SNAKES*/,    false, 1500, "snakes"),
			new GameModeInfo(GameMode.GAME_MODE_ONETOUCH,   309/*WORD_MODE_ONETOUCH*/,   true, 1500, "onetouch"),
			new GameModeInfo(GameMode.GAME_MODE_ASTEROIDS,  305/*WORD_MODE_ASTEROIDS*/,  true, 1500, "asteroids"),
			new GameModeInfo(GameMode.GAME_MODE_STARDUST,   313/*WORD_MODE_STARDUST*/,   true, 1500, "stardust")
		};

		/// <summary>
		/// Three slots, each null until filled; the array length caps how many paths can be held at
		/// once.
		/// </summary>
		public static Path[] pTouchPaths = new Path[3];

		/// <summary>
		/// Starts true; one shared switch rather than a per-run setting.
		/// </summary>
		public static bool g_bBenchmarkHasParticles = true;

		/// <summary>
		/// Plane array, null until created. The collision and spawn helpers below take Plane
		/// objects as arguments and never read this array.
		/// </summary>
		public static Plane[] g_Planes = null;

		/// <summary>
		/// Created during static initialisation, so it exists before any manager field is assigned.
		/// </summary>
		public static FCSpriteBatch g_planeSpriteBatcher = new FCSpriteBatch();

		// Fonts
		public static ManagerFont mgrFont = null;
		/// <summary>
		/// Scale factor for fonts; 1.0 leaves text at its natural size until changed.
		/// </summary>
		public static float FontScale = 1.0f;

		// Files
		public static ManagerFiles mgrFiles = null;

		/// <summary>
		/// One mutable list shared program-wide: every caller holds the same instance, so adding or
		/// removing an item is seen by all readers at once.
		/// </summary>
		public static List<GuiItem> s_pStack = new List<GuiItem>();

		/// <summary>
		/// Active member id, 0 by default; this is a valid-looking value, distinct from the NO_ID
		/// sentinel of -1.
		/// </summary>
		public static int g_nActiveMemberId = 0;
		/// <summary>
		/// Current profile. VAR_INDEX and saveToken call methods on it without a null check, so it
		/// must be assigned before either runs.
		/// </summary>
		public static Profile g_pProfile = null;

		public static byte[] pProfileKey = new byte[64];

		/// <summary>
		/// Save-variable name table in which each row is {group, key}, the group being "sy" or
		/// "pf". VAR, VAR_INDEX and saveToken index it with the integer value of a SaveVars member,
		/// so row n must describe the member whose value is n, and inserting or removing a row
		/// shifts every later mapping. The group is stored per row rather than implied by position,
		/// which is why the "sy" row with key "hbk" can sit among "pf" rows near the end.
		/// </summary>
		public static string[][] g_pSaveNames = new[]{
			new[]{"sy","lang"},
			new[]{"sy","oslang"},

			new[]{"sy","volm"},
			new[]{"sy","vols"},
			new[]{"sy","rsa"},
			new[]{"sy","rsad"},
			new[]{"sy","rsd"},
			new[]{"sy","rso"},
			new[]{"sy","rscd"},
			new[]{"sy","sct"},
			new[]{"sy","vers"},

			new[]{"pf","mods"},
			new[]{"pf","tip"},
			new[]{"pf","lcnt"},
			new[]{"pf","lmsg1"},
			new[]{"pf","lmsg2"},
			new[]{"pf","lmsg3"},
			new[]{"pf","lmsg4"},
			new[]{"pf","lmsg5"},
			new[]{"pf","oricb"},
			new[]{"pf","orili"},
			new[]{"pf","cs"},
			new[]{"pf","sba"},
			new[]{"pf","spc"},
			new[]{"pf","blv"},
			new[]{"pf","bxp"},
			new[]{"pf","beg"},
			new[]{"pf","bed"},
			new[]{"pf","bso"},
			new[]{"pf","product"},
			new[]{"pf","shpo"},
			new[]{"pf","biga"},
			new[]{"pf","bis"},
			new[]{"pf","big"},
			new[]{"pf","bir"},
			new[]{"pf","beq1"},
			new[]{"pf","beq2"},
			new[]{"pf","beq3"},
			new[]{"pf","bsc"},
			new[]{"pf","fbl"},
			new[]{"pf","fbt"},
			new[]{"pf","fbd"},
			new[]{"pf","twn"},
			new[]{"pf","rki"},
			new[]{"pf","rkt"},
			new[]{"pf","rkp"},
			new[]{"pf","lok"},
			new[]{"pf","stgm"},
			new[]{"pf","stgs"},
			new[]{"pf","shps"},
			new[]{"pf","gp"},
			new[]{"pf","pl"},
			new[]{"pf","bs"},
			new[]{"pf","bd"},
			new[]{"pf","ls"},
			new[]{"pf","ld"},
			new[]{"pf","lgt"},
			new[]{"pf","lgd"},
			new[]{"pf","shpt"},
			new[]{"pf","hrof"},
			new[]{"pf","cbs"},
			new[]{"pf","cis"},
			new[]{"pf","bim"},
			new[]{"sy","hbk"},
			new[]{"pf","twt"},
			new[]{"pf","twte"}
		};

		/// <summary>
		/// Set when the game should exit; starts false.
		/// </summary>
		public static bool ExitGame = false;

		/// <summary>
		/// Eight rank titles in ascending order with the first at index 0, so valid indices run
		/// from 0 to 7. g_sRankCongrats below has the same length, so one index can read both
		/// arrays.
		/// </summary>
		public static readonly string[] g_sRankName = new string[] {
			"Private",  // 1
			"Lieutenant",
			"Sergeant",
			"Captain",
			"Major",
			"Colonel",
			"Commander",
			"Admiral",
		};

		/// <summary>
		/// Eight lines, parallel to g_sRankName: the line at index i sits at the same position as
		/// the rank title at index i.
		/// </summary>
		public static readonly string[] g_sRankCongrats = new string[] {
			"Not bad",  // 1
			"Good work",
			"Well done",
			"Top gun",
			"Excellent",
			"Honorable",
			"Stellar flight",
			"Pure ownage"
		};

		/// <summary>
		/// Platform layer, null until assigned; LoadDefaultPng calls getLandscapeSize on it twice
		/// without a check.
		/// </summary>
		public static Platform g_pPlatform = null;

		/// <summary>
		/// A dark and a light shade for score text, each built from four components with 255 as the
		/// last.
		/// </summary>
		public static PColour g_cScoreTextDark = new PColour(84, 43, 137, 255);
		public static PColour g_cScoreTextLight = new PColour(163, 83, 231, 255);

		//===== Coin animation
		public static Vec2D[] g_pDigitSparklePos = {
			new Vec2D(9, 49),
			new Vec2D(5, 52),
			new Vec2D(6, 42),
			new Vec2D(6, 48),
			new Vec2D(9, 51),
			new Vec2D(33, 51),
			new Vec2D(7, 28),
			new Vec2D(4, 53),
			new Vec2D(7, 50),
			new Vec2D(30, 50)
		};

		/// <summary>
		/// GUI data format markers: a magic value, a minimum version of 4 and a current version of
		/// 0x1E, which is 30 in decimal.
		/// </summary>
		public const int GUI_MAGIC = 0x00101C0F;
		public const int GUI_MIN_VER = 0x00000004;
		public const int GUI_VERS = 0x0000001E;

		/// <summary>
		/// Declared static rather than const, unlike the format constants above, so this value can
		/// be reassigned at run time.
		/// </summary>
		public static int SAFE_CRYPT_FILE = -23767;
		/// <summary>
		/// Stretch factor of 0.75 for the rainbow background; const, so it is inlined where it is
		/// used.
		/// </summary>
		public const float RAINBOW_BG_STRETCH = 0.75f;


		/// <summary>
		/// Sentinel for no bot. At -1 it lies outside every index of g_pBotInfo and g_pBots, which
		/// start at 0.
		/// </summary>
		public const int NO_BOT = -1;


		/// <summary>
		/// These three flags all start false and are plain mutable statics, so any code can switch
		/// them on at run time.
		/// </summary>
		public static bool isInfinityCoin = false;  // cheat to make the items of infinity. 
		public static bool isInfinityLife = false;
		public static bool isUnlockAll = false;

		// Credit
		public static int[] g_pCreditTitles = {
			TextIDs.TEXT_CREDITS_PROGRAMMERS,
			TextIDs.TEXT_CREDITS_ARTISTS,
			TextIDs.TEXT_CREDITS_SOUND,
			TextIDs.TEXT_CREDITS_LEAD,
			TextIDs.TEXT_CREDITS_TECH_DIR,
			TextIDs.TEXT_CREDITS_ART_DIR,
			TextIDs.TEXT_CREDITS_PRODUCTIO,
			TextIDs.TEXT_CREDITS_MARKETING,
			TextIDs.TEXT_CREDITS_QA,
			TextIDs.TEXT_CREDITS_QA_MANAGER,
			TextIDs.TEXT_CREDITS_QA_LEAD,
			TextIDs.TEXT_CREDITS_QA_TESTERS
		};

		/// <summary>
		/// Credits as one flat list: each "~" opens a section, names follow one per entry, and an
		/// empty string closes the section. The list contains as many "~" markers as
		/// g_pCreditTitles has entries, and one more empty string follows the last section's
		/// closing one.
		/// </summary>
		public static string[] g_pCredits =
		{
			"~",
			"Avery Stone",
			"Blake Harper",
			"Casey Lowell",
			"Dana Fielding",
			"Emery Quinn",
			"",
			"~",
			"Finley Marsh",
			"Gray Holloway",
			"Harley Vance",
			"",
			"~",
			"Indigo Price",
			"",
			"~",
			"Jordan Ashby",
			"",
			"~",
			"Kendall Crane",
			"",
			"~",
			"Logan Pierce",
			"",
			"~",
			"Morgan Hale",
			"Noel Brandt",
			"Oakley Reed",
			"Parker Sloane",
			"",
			"~",
			"Quincy Rowe",
			"Reese Calder",
			"Sawyer Blythe",
			"Taylor Wren",
			"Umber Knox",
			"",
			"~",
			"Val Dorsey",
			"Wynn Abbott",
			"",
			"~",
			"Xen Morrow",
			"Yale Fenwick",
			"",
			"~",
			"Zane Colby",
			"Arden Frost",
			"Bellamy Shaw",
			"Corin Vale",
			"",
			"~",
			"Drew Pemberton",
			"Ellis Thorne",
			"Frankie Lark",
			"Glen Whitaker",
			"Hollis Grant",
			"Ira Keats",
			"Jules Winter",
			"",
			""
		};

		/// <summary>
		/// Created during static initialisation, so it is never null.
		/// </summary>
		public static Leaderboard g_pLeaderboard = new Leaderboard();

		/// <summary>
		/// Starts at 0.
		/// </summary>
		public static int g_nWideIndex = 0;

		/// <summary>
		/// Number of gradient stops in use. g_pGradStops below has room for
		/// DefineConstants.MAX_GRADIENT_STOPS entries, so this count must stay at or below that
		/// value.
		/// </summary>
		public static int g_nGradStops = 0;
		public static GradientStop[] g_pGradStops = new GradientStop[DefineConstants.MAX_GRADIENT_STOPS];
		/// <summary>
		/// Scratch arrays sized from MAX_GRADIENT_STOPS with room for two vertices per stop: two
		/// floats per vertex in gradPos and gradTex, four in gradCol. With a maximum of N stops,
		/// gradPos and gradTex each hold 4N floats and gradCol holds 8N.
		/// </summary>
		public static float[] gradPos = new float[DefineConstants.MAX_GRADIENT_STOPS * 2 * 2]; // Duplicate
		public static float[] gradTex = new float[DefineConstants.MAX_GRADIENT_STOPS * 2 * 2]; // Duplicate
		public static float[] gradCol = new float[DefineConstants.MAX_GRADIENT_STOPS * 4 * 2]; // And once AGAIN!

		/// <summary>
		/// Texture manager, null until assigned; LoadDefaultPng calls load on it without a check.
		/// </summary>
		public static ManagerTexture mgrTexture = null;
		/// <summary>
		/// String manager. formatNumberRec reads its m_cThousands separator, so it must be assigned
		/// before any number is formatted with grouping.
		/// </summary>
		public static ManagerStrings mgrStrings = null;
		/// <summary>
		/// Settings manager, null until assigned.
		/// </summary>
		public static ManagerSettings mgrSettings = null;

		/// <summary>
		/// Header text for the settings file. It describes two kinds of item element: headings,
		/// which carry only a name and nest further items, and tweakable values, which carry name,
		/// type (b, i or f), value and inc attributes.
		/// </summary>
		public static string sComment =
			"\n\t" +
			"** Quill's settings file!  Heirachy of tweakable values to make balancing life " +
			"less painful! **\n\t" +
			"\n\t" +
			"To add a new item simply find where in the tree you want it to fit, and add a " +
			"new 'item' element.  There are\ntwo types of items.  Those with sub-items, and " +
			"those without.  Items that have sub items are simply headings.\nThey don't have a " +
			"value and cannot be tweaked.  They only need a name and nothing more. Their format " +
			"is: \n\n" +
			"<item name=\"MyHeadingNameHere\">\n\t" +
			"... sub items here ... \n" +
			"</item>\n\n" +
			"\tItems that don't have sub-items are real values that can be tweaked.  They " +
			"have a name, type, value and\nincriment.  The name is the text description, the " +
			"type specifies the value is either (b)oolean (true/false),\n(i)nt (whole number), or " +
			"(f)loat (decimal number).  The value is what the setting currently is, and the\n" +
			"incriment is how much it changes when you scroll it in-game.  The format is:\n\n" +
			"\t<item name\"My Bool\" type=\"b\" value=\"true\" inc=\"1\" />\n" +
			"\t<item name\"My Int\" type=\"i\" value=\"3\" inc=\"1\" />\n" +
			"\t<item name\"My Float\" type=\"f\" value=\"3.4786\" inc=\"0.5\" />\n\n";

		public static byte[] g_pDataKey = new byte[64];

		/// <summary>
		/// Build switches stored as mutable statics rather than constants, so they can be changed
		/// at run time; the trial switch starts true and the cheat switch starts false.
		/// </summary>
		public static bool USE_TRIAL_VERSION = true;
		public static bool NONE_XBOX_LIVE = false;
		public static bool UN_UPDATE_VERSION = false;
		public static bool USE_XBOX_SERVICE = true;
		public static bool SIM_UPDATE_VER = false;
		public static bool ENABLE_CHEAT = false;

		/// <summary>
		/// Path renderer created during static initialisation.
		/// </summary>
		public static PathRenderer g_PathRenderer = new PathRenderer();

		/// <summary>
		/// Sound manager, null until assigned.
		/// </summary>
		public static ManagerSound mgrSound = null;

		/// <summary>
		/// Records whether game music was playing before a pause; starts true.
		/// </summary>
		public static bool isPlayingGameMusicBeforePause = true;
		/// <summary>
		/// Resume time value of 1500; its unit is fixed by the code that reads it.
		/// </summary>
		public static int gameMusicResumtTime = 1500;

		/// <summary>
		/// Current setup, null until assigned.
		/// </summary>
		public static Setup g_CurSetup = null;

		/// <summary>
		/// Game state created during static initialisation, so it exists before any scene runs.
		/// </summary>
		public static GameState g_GameState = new GameState();

		/// <summary>
		/// XNA graphics device, sprite batch and content manager, all null until assigned; drawing
		/// or loading content through them earlier throws NullReferenceException.
		/// </summary>
		public static Microsoft.Xna.Framework.Graphics.GraphicsDevice g_GraphicsDevice = null;
		public static Microsoft.Xna.Framework.Graphics.SpriteBatch g_SpriteBatch = null;
		public static Microsoft.Xna.Framework.Content.ContentManager g_ContentManager = null;

		public static WebBrowserInfo g_WebBrowserInfo = null;
		/// <summary>
		/// Login URL string, null until assigned.
		/// </summary>
		public static String gFacebookLoginURL = null;

		public static Values g_pVal = null;

		/// <summary>
		/// Scratch string shared by every caller, so its contents are only valid until the next
		/// write by anyone.
		/// </summary>
		public static string g_tmpStr;
		public static string g_tmpStrSys; // Only used for system stuff like save....not shared with normal string manipulation.
		/// <summary>
		/// Two wide-string scratch buffers each constructed with 256, one for general use and one
		/// for system use, mirroring the pair of plain scratch strings above.
		/// </summary>
		public static WideStr g_tmpWide = new WideStr(256);
		public static WideStr g_tmpWideSys = new WideStr(256);

		/// <summary>
		/// Last blend mode, started by casting -1 to the enum. C# permits enum values outside the
		/// named members, so unless BlendMode names -1 this begins equal to no real mode and the
		/// first comparison with an actual mode finds a difference.
		/// </summary>
		public static helper.BlendMode s_nLastMode = (helper.BlendMode)(-1);

		// Rendering buffers
		public static short[] stretchIndices = {
			0, 6, 1, 7, 2, 8, 3, 9, 4, 10, 5, 11,
			11, 6, 6, 12, 7, 13, 8, 14, 9, 15, 10, 16, 11, 17,
			17, 12, 12, 18, 13, 19, 14, 20, 15, 21, 16, 22, 17, 23,
			23, 18, 18, 24, 19, 25, 20, 26, 21, 27, 22, 28, 23, 29,
			29, 24, 24, 30, 25, 31, 26, 32, 27, 33, 28, 34, 29, 35,
		};

		/// <summary>
		/// Index list for a 4-by-4 vertex grid (indices 0 to 15) drawn as one triangle strip over
		/// three bands of cells. Each band zigzags between two rows, e.g. 0,4,1,5,2,6,3,7, and a
		/// pair such as 7,4 repeats vertices to make zero-area triangles that carry the strip to
		/// the next band. stretchIndices above follows the same pattern on a 6-by-6 grid (indices 0
		/// to 35) with five bands.
		/// </summary>
		public static short[] stretchIndicesAsym = {
			0, 4, 1, 5, 2, 6, 3, 7,
			7, 4, 4, 8, 5, 9, 6, 10, 7, 11,
			11, 8, 8, 12, 9, 13, 10, 14, 11, 15,
		};

		/// <summary>
		/// Twelve floats. fillLineRand overwrites all of them with four x, y, z corners before
		/// drawing, so these starting values matter only to code that reads the array before the
		/// first such call.
		/// </summary>
		public static float[] squareVertices = {
			0f, 0f,
			0f, 1f,
			0f, 0f,
			0f, 1f,
			0f, 1f,
			1f, 0f
		};

		/// <summary>
		/// Four RGBA colours with every component at 255, i.e. opaque white for each of four
		/// vertices.
		/// </summary>
		public static byte[] squareColors = {
			255,255,255,255,
			255,255,255,255,
			255,255,255,255,
			255,255,255,255
		};

		/// <summary>
		/// Four (u, v) pairs covering the whole texture in triangle-strip order: (0,1) and (1,1),
		/// then (0,0) and (1,0).
		/// </summary>
		public static float[] spriteTexcoords = {
			0.0f,  1.0f,
			1.0f,  1.0f,
			0.0f,  0.0f,
			1.0f,  0.0f
		};

		/// <summary>
		/// Fourteen bot slots, each null until filled.
		/// </summary>
		public static Bot[] g_pBots = new Bot[14];
		/// <summary>
		/// Bot catalogue: each entry has a Bots value, a cost, a second number, an icon path and a
		/// text id. BOT_SWARM_BOOST also has a cost of 0. The listed order is not sorted by cost,
		/// so any code walking the table meets the bots in this order.
		/// </summary>
		public static BotInfo[] g_pBotInfo = {  // First must be 0 cost as this is default.
			new BotInfo(Bots.BOT_CRITICAL_SCORE, 0, 1022, "buffs/bot_critical_score.png", TextIDs.TEXT_BOT_CRITICAL_SCORE ),
			new BotInfo(Bots.BOT_HARDCORE, 1000, 1022, "buffs/bot_hardcore.png", TextIDs.TEXT_BOT_HARDCORE),
			new BotInfo(Bots.BOT_COINS, 2500, 1022, "buffs/bot_coins.png", TextIDs.TEXT_BOT_COINS),
			new BotInfo(Bots.BOT_SCORE, 20000, 1022, "buffs/bot_score.png", TextIDs.TEXT_BOT_SCORE),
			new BotInfo(Bots.BOT_SMALL_SNAKES, 5000, 758, "buffs/bot_small_snakes.png", TextIDs.TEXT_BOT_SNAKES),
			new BotInfo(Bots.BOT_FAST_YELLOW, 10000, 1006, "buffs/bot_fast_yellow.png", TextIDs.TEXT_BOT_FAST_YELLOW),
			new BotInfo(Bots.BOT_AUTOLAND, 50000, 1022, "buffs/bot_autoland.png", TextIDs.TEXT_BOT_AUTOLAND),
			new BotInfo(Bots.BOT_LIFE, 100000, 990, "buffs/bot_life.png", TextIDs.TEXT_BOT_LIFE),
			new BotInfo(Bots.BOT_INVINCIBLE, 75000, 1022, "buffs/bot_invincible.png", TextIDs.TEXT_BOT_INVINCIBLE),
			new BotInfo(Bots.BOT_INSURANCE, 35000, 990, "buffs/bot_insurance.png", TextIDs.TEXT_BOT_INSURANCE),
			new BotInfo(Bots.BOT_RESURECTION, 45000, 990, "buffs/bot_resurrection.png", TextIDs.TEXT_BOT_RESURECTION),
			new BotInfo(Bots.BOT_DROPPER, 7500, 1022, "buffs/bot_dropper.png", TextIDs.TEXT_BOT_DROPPER),
			new BotInfo(Bots.BOT_SWARM_BOOST, 0, 1022, "buffs/bot_swarm_boost.png", TextIDs.TEXT_BOT_SWARM_BOOST),
			new BotInfo(Bots.BOT_XP, 17500, 1022, "buffs/bot_xp.png", TextIDs.TEXT_BOT_XP),
			new BotInfo(Bots.BOT_GREEN_AUTO, 2000, 878, "buffs/bot_green_auto.png", TextIDs.TEXT_BOT_GREEN_AUTO),
			new BotInfo(Bots.BOT_SHOOTER, 5000, 1022, "buffs/bot_shooter.png", TextIDs.TEXT_BOT_SHOOTER),
			new BotInfo(Bots.BOT_SPLITTER, 10000, 1022, "buffs/bot_splitter.png", TextIDs.TEXT_BOT_SPLITTER)
		};
		/// <summary>
		/// XP value for each bot level, indexed by level and strictly ascending from 0 to 200000.
		/// For example, 5000 XP is at least the level 3 value (3000) but below the level 4 value
		/// (8000).
		/// </summary>
		public static int[] g_pBotXpPerLevel = {
			0,      //lvl 0
			400,    //lvl 1
			1000,   //lvl 2
			3000,   //lvl 3
			8000,   //lvl 4
			15000,   //lvl 5
			30000,  //lvl 6
			64000,  //lvl 7
			120000,  //lvl 8
			200000   //lvl 9
		};

		/// <summary>
		/// Paths of shared UI button images; g_pGlobalImgs below gets one slot per path.
		/// </summary>
		public static string[] g_pGlobalImgNames = {
			"ui/btn_standard.png",
			"ui/btn_help.png",
			"ui/btn_settings.png",
			"ui/btn_news.png"
		};

		/// <summary>
		/// Sized from g_pGlobalImgNames.Length. Static field initialisers in one source file run in
		/// textual order, so this works only while the names array is declared above it; moved
		/// higher, it would read a null array and fail during type initialisation.
		/// </summary>
		public static int[] g_pGlobalImgs = new int[g_pGlobalImgNames.Length];

		/// <summary>
		/// Starts false.
		/// </summary>
		public static bool isInitialized = false;

		public static byte[] g_XorKey = new byte[29];

		/// <summary>
		/// As with g_pSplineKey, GetBytes keeps the trailing \0 as a real zero byte at the end of
		/// the array.
		/// </summary>
		public static byte[] g_pGuiKey = System.Text.Encoding.UTF8.GetBytes(  "GUI_KEY_PLACEHOLDER\0"  );   // The loader needs the trailing \0.

		/// <summary>
		/// XNA achievement collection, null until assigned.
		/// </summary>
		public static Microsoft.Xna.Framework.GamerServices.AchievementCollection g_AchievementsXLive = null;
		/// <summary>
		/// Achievement manager, null until assigned.
		/// </summary>
		public static ManagerAchievements mgrAchievements = null;

		public static float[] iconVerts = {
			0.0f, 0.0f,
			0.0f, 1.0f,
			0.0f, 0.0f,
			0.0f, 1.0f,
			1.0f, 1.0f,
			1.0f, 1.0f
		};

		/// <summary>
		/// Four (u, v) pairs covering the whole texture: (0,0), (1,0), (0,1), (1,1).
		/// </summary>
		public static float[] iconTexcoords = {
			0.0f, 0.0f,
			1.0f, 0.0f,
			0.0f, 1.0f,
			1.0f, 1.0f
		};

		/// <summary>
		/// Tip table of (title, description) text id pairs. Rows holding TEXT_NONE in both fields
		/// occupy positions that carry no tip text, which keeps every later row at a fixed index.
		/// </summary>
		public static TipInfo[] g_pTipInfo = {
			new TipInfo(TextIDs.TEXT_ACCOLADE_TITLE_AVERAGE, TextIDs.TEXT_ACCOLADE_TITLE_AVERAGE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_TIP_TITLE_SNAKE, TextIDs.TEXT_TIP_DESC_SNAKE),
			new TipInfo(TextIDs.TEXT_TIP_TITLE_SPLITTER, TextIDs.TEXT_TIP_DESC_SPLITTER),
			new TipInfo(TextIDs.TEXT_TIP_TITLE_SHOOTER, TextIDs.TEXT_TIP_DESC_SHOOTER),
			new TipInfo(TextIDs.TEXT_TIP_TITLE_DROPPER, TextIDs.TEXT_TIP_DESC_DROPPER),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_TIP_TITLE_BONUS, TextIDs.TEXT_TIP_DESC_BONUS),
			new TipInfo(TextIDs.TEXT_TIP_TITLE_CARGO_MONEY, TextIDs.TEXT_TIP_DESC_CARGO_MONEY),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_TIP_TITLE_CARRIER, TextIDs.TEXT_TIP_DESC_CARRIER),
			new TipInfo(TextIDs.TEXT_TIP_TITLE_ADRIFT, TextIDs.TEXT_TIP_DESC_ADRIFT),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE),
			new TipInfo(TextIDs.TEXT_NONE, TextIDs.TEXT_NONE)
		};

		//===== Sprite data for initialise and XML
		public static SpriteData[] g_pParticleSprites = new[]{
			new SpriteData( "dots.png", 64.0f, -1 ),
			new SpriteData( "smoke_puff.png", 64.0f, -1 ),
			new SpriteData( "dots.png", 64.0f, -1 ),
			new SpriteData( "dots_coin.png", 64.0f, -1 ),
			new SpriteData( "warp_32.png", 32.0f, -1 ),
			new SpriteData( "crash_effect.png", -1.0f, -1 ),
			new SpriteData( "score_sparks_01.png", -1.0f, -1 ),
			new SpriteData( "score_sparks_01.png", -1.0f, -1 ),
			new SpriteData( "score_sparks_01.png", -1.0f, -1 ),
			new SpriteData( "coin_sparkle.png", -1.0f, -1 )
		};

		/// <summary>
		/// Sky colour, fully opaque.
		/// </summary>
		public static PColour g_skyColour = new PColour(37, 133, 222, 255);

		// Coins
		public static PColour g_cCoins = g_cCoins = new PColour(255, 255, 179, 255);

		// Crystals
		public static PColour g_cCrystals = g_cCrystals = new PColour(253, 203, 253, 255);

		// Batteries
		public static PColour g_cBatteries = g_cBatteries = new PColour(245, 207, 111, 255);

		// UI Colours.
		// LightBlue
		public static PColour g_cLightBlue = new PColour(34, 127, 233, 255);

		// DarkBlue
		public static PColour g_cDarkBlue = new PColour(29, 65, 167, 255);

		// Title
		public static PColour g_cTitleOuter = new PColour(30, 112, 206, 255);
		/// <summary>
		/// Inner and outer title colours form a pair with the outer one darker.
		/// </summary>
		public static PColour g_cTitleInner = new PColour(40, 151, 253, 255);

		// Leaderboard
		public static PColour g_cBronze = new PColour(255, 167, 103, 255);
		/// <summary>
		/// Bronze, silver and gold placing colours, all fully opaque.
		/// </summary>
		public static PColour g_cSilver = new PColour(191, 219, 249, 255);
		public static PColour g_cGold = new PColour(255, 233, 0, 255);

		// XP
		public static PColour g_cXP = new PColour(96, 169, 255, 255);

		// Energy
		public static PColour g_cEnergy = new PColour(73, 255, 99, 255);

		// VARIOUS game colours
		public static PColour[] g_pStageColours = {
			new PColour(141, 225, 232, 255),  // BG Pink
			new PColour(255, 217, 150, 255),  // BG Lightblue
			new PColour(255, 178, 252, 255),  // BG Orangered
			new PColour(189, 237, 243, 255),  // BG Orange
			new PColour(255, 187, 237, 255),  // BG Purple
			new PColour(210, 250, 139, 255),  // BG Yellow
			new PColour(197, 143, 255, 255),  // BG Brown
			new PColour(255, 243, 205, 255),  // BG DarkGreen
			new PColour(249, 209, 175, 255),  // BG Red
			new PColour(225, 249, 147, 255)   // BG Green
		};

		/// <summary>
		/// Ten entries, the same count as g_pStageColours, g_pThemeColours and g_pPlanetColours, so
		/// one index in the range 0 to 9 addresses all four tables.
		/// </summary>
		public static PColour[] g_pVigColours = {
			new PColour(29, 116, 167, 255),  // Vignette Blue
			new PColour(255, 126, 61, 255),  // Vignette Orange
			new PColour(124, 63, 181, 255),  // Vignette Magenta

			new PColour(15, 102, 157, 255),  // Vignette Blue
			new PColour(221, 66, 165, 255),  // Vignette Orange
			new PColour(55, 149, 107, 255),  // Vignette Magenta

			new PColour(71, 30, 118, 255),  // Vignette Violet
			new PColour(247, 171, 38, 255),  // Vignette Brown
			new PColour(127, 64, 59, 255),  // Vignette Pink
			new PColour(6, 169, 148, 255)  // Vignette Teal
		};

		/// <summary>
		/// Ten theme colours, parallel in length to the stage and vignette tables.
		/// </summary>
		public static PColour[] g_pThemeColours = {
			new PColour(143, 247, 255, 255),  // Circle Blue
			new PColour(255, 211, 139, 255),  // Circle Orange
			new PColour(169, 122, 217, 255),  // Circle Magenta
			new PColour(123, 193, 237, 255),  // Circle Lightblue
			new PColour(255, 203, 251, 255),  // Circle Pink
			new PColour(149, 237, 149, 255),  // Circle Green
			new PColour(195, 141, 253, 255),  // Circle Violet
			new PColour(255, 209, 123, 255),  // Circle Lightorange
			new PColour(211, 133, 121, 255),  // Circle Brown
			new PColour(215, 255, 167, 255)   // Circle Lightgreen
		};

		public static PColour[] g_pPlanetColours = {
			new PColour(24, 83, 100, 255),  // Planet Blue
			new PColour(121, 64, 29, 255),  // Planet Orange
			new PColour(66, 27, 108, 255),  // Planet Magenta
			new PColour(8, 61, 85, 255),  // Planet Blue
			new PColour(150, 43, 101, 255),  // Planet Orange
			new PColour(6, 80, 25, 255),  // Planet Magenta
			new PColour(66, 27, 108, 255),  // Planet Magenta
			new PColour(121, 64, 29, 255),  // Planet Violet
			new PColour(121, 64, 29, 255),  // Planet Brown
			new PColour(6, 86, 46, 255)   // Planet Teal
		};

		//=============== INFINITY COLOUR

		public static PColour[] g_pInfThemeColours = {
			new PColour(188, 96, 241, 255),  // Bg
			new PColour(220, 111, 244, 255),
			new PColour(251, 164, 248, 255),
			new PColour(255, 201, 253, 180),
			new PColour(198, 84, 140, 170),
			new PColour(249, 162, 191, 170),
			new PColour(235, 116, 164, 170),
			new PColour(255, 157, 212, 170),  // GREY
			new PColour(243, 207, 152, 180),  // Moon
			new PColour(255, 240, 141, 180),  // Slider
			new PColour(255, 225, 159, 180),
			new PColour(255, 211, 76, 165),  // Planet
			new PColour(80, 208, 235, 160),  // PLANET 2
			new PColour(80, 200, 235, 180),
			new PColour(108, 224, 228, 165),
			new PColour(96, 243, 193, 180),
			new PColour(107, 255, 124, 180),
			new PColour(103, 255, 121, 165),  // xp
			new PColour(49, 225, 131, 190),  // title outline green
			new PColour(103, 225, 121, 145)
		};

		/// <summary>
		/// Twenty colours written in four blocks of five, the same count as g_pInfThemeColours and
		/// g_pInfBgColours, so one index in the range 0 to 19 reads all three.
		/// </summary>
		public static PColour[] g_pInfVigColours = {
			new PColour(56, 5, 140, 255),  // Background
			new PColour(59, 4, 128, 255),  // Other corner background
			new PColour(70, 11, 142, 255),
			new PColour(59, 4, 128, 255),
			new PColour(195, 66, 184, 255),

			new PColour(153, 28, 149, 255),
			new PColour(235, 100, 161, 255),
			new PColour(94, 4, 132, 255),
			new PColour(246, 166, 118, 255),
			new PColour(244, 194, 130, 255),

			new PColour(255, 184, 91, 255),
			new PColour(255, 155, 48, 255),
			new PColour(0, 65, 153, 255),
			new PColour(0, 17, 119, 255),
			new PColour(29, 116, 167, 255), // Background

			new PColour(0, 65, 153, 255),
			new PColour(0, 102, 97, 255),
			new PColour(0, 101, 93, 255),
			new PColour(0, 118, 94, 255),
			new PColour(14, 129, 122, 255),  // Background
		};
		/// <summary>
		/// Twenty background colours, again in blocks of five, matching g_pInfVigColours in length.
		/// </summary>
		public static PColour[] g_pInfBgColours = {
			new PColour(203, 84, 253, 255),  // BG
			new PColour(227, 65, 255, 255),  // BGV
			new PColour(246, 105, 255, 255),  // Tilemap
			new PColour(255, 157, 240, 255),  // Tilemap
			new PColour(255, 180, 226, 255),

			new PColour(254, 197, 223, 255),  //GREY
			new PColour(255, 179, 199, 255),
			new PColour(255, 126, 223, 255),
			new PColour(238, 206, 155, 255),
			new PColour(241, 206, 176, 255),

			new PColour(239, 212, 165, 255),
			new PColour(238, 209, 160, 255),
			new PColour(131, 200, 249, 255),
			new PColour(85, 157, 255, 255),
			new PColour(138, 220, 229, 255), // BG

			new PColour(159, 227, 207, 255),
			new PColour(152, 242, 142, 255),
			new PColour(164, 243, 125, 255),
			new PColour(159, 225, 126, 255),  // TOP
			new PColour(133, 227, 137, 255)
		};

		/// <summary>
		/// Five planet colours, the same count as g_pInfHueProbability. Those weights sum to 100,
		/// so each is a share out of 100: a roll of 30 passes the running totals 16 and 26 and
		/// lands below 53, choosing the third weight.
		/// </summary>
		public static PColour[] g_pInfPlanetColours = {
			new PColour(66, 27, 108, 255),  // Planet Blue
			new PColour(99, 28, 123, 255),  // Planet Orange
			new PColour(121, 64, 29, 255),  // Planet Magenta
			new PColour(28, 75, 111, 255),  // Planet Blue
			new PColour(6, 86, 46, 255)   // Planet Teal
		};

		// The above is the colour table for each hue. This is the probability
		// that they will be used. You add these together and then randomly get a number
		// between 0-TOTAL to see what will be chosen.
		public static int[] g_pInfHueProbability = {
			16, // Blues
			10, // Pinks
			27, // Neon Pink
			27, // Oranges
			20  // Greens
		};

		// MULTIPLIER
		public static int[] g_nMultColourTag = { -1, 1, 2, 3, 4, 5, 0, 0, 0 };

		/// <summary>
		/// Multiplier background colours, nine entries like g_nMultColourTag, g_cMultOutline and
		/// g_cMultShadow, so one index reads all four; the last four rows are one white and three
		/// black.
		/// </summary>
		public static PColour[] g_cMultBg = {
			new PColour(69, 133, 177, 255),
			new PColour(53, 193, 106, 255),
			new PColour(255, 179, 0, 255),
			new PColour(249, 81, 157, 255),
			new PColour(241, 57, 243, 255),

			new PColour(255, 255, 255, 255),
			new PColour(0, 0, 0, 255),
			new PColour(0, 0, 0, 255),
			new PColour(0, 0, 0, 255)
		};

		public static PColour[] g_cMultOutline = {
			new PColour(61, 124, 163, 255),
			new PColour(5, 163, 64, 255),
			new PColour(240, 123, 9, 255),
			new PColour(330, 70, 85, 255),
			new PColour(218, 53, 197, 255),

			new PColour(255, 255, 255, 255),
			new PColour(0, 0, 0, 255),
			new PColour(0, 0, 0, 255),
			new PColour(0, 0, 0, 255)
		};

		/// <summary>
		/// Shadow colours, nine entries in the same positions as the background and outline tables.
		/// </summary>
		public static PColour[] g_cMultShadow = {
			new PColour(28, 61, 94, 255),
			new PColour(4, 133, 68, 255),
			new PColour(200, 99, 0, 255),
			new PColour(160, 3, 99, 255),
			new PColour(140, 2, 169, 255),

			new PColour(255, 255, 255, 255),  // White x3
			new PColour(0, 0, 0, 255),  // Black x3
			new PColour(0, 0, 0, 255),
			new PColour(0, 0, 0, 255)
		};

		/// <summary>
		/// Only two fill colours, unlike the nine-entry multiplier tables above, so an index above
		/// 1 is out of range here.
		/// </summary>
		public static PColour[] g_cMultFill = {
			new PColour(161, 201, 227, 255),
			new PColour(255, 255, 255, 255)
		};

		// Fonts
		public static bool s_bFontsLoaded = false;

		/// <summary>
		/// Moves a plane that lies outside the 480 by 320 area onto the border along its heading,
		/// then backs it off by twice its speed against that heading. Example: position (100, -20),
		/// angle pi/4 (tan 1), speed 5: the top branch gives (120, 0), the reversed unit heading is
		/// about (-0.71, -0.71), times 10 that is about (-7.1, -7.1), and the final position is
		/// about (112.9, -7.1). A plane already inside skips every branch but still receives the
		/// backward offset.
		/// </summary>
		public static void adjustSpawnPoint(ref Plane plane, float speed)
		{
			// Starts at the current position. Each edge branch below replaces it, and because the
			// tests run top, bottom, left, right in sequence, a later match overrides an earlier
			// one: a point beyond both the top and the left edge ends on the left edge.
			Vec2D newSpwnPt = plane.m_vPos;

			// TOP
			float delta;
			float newXcor;
			if (plane.m_vPos[1] < 0.0f)
			{
				delta = -plane.m_vPos[1];
				// Above the top: the heading direction is (cos, sin), so moving delta in y along
				// it changes x by delta * cos / sin, which is delta / tan(angle); the new point
				// lies on the line y = 0.
				newXcor = (float)(plane.m_vPos[0] + delta / Math.Tan(plane.angle));
				newSpwnPt = new Vec2D(newXcor, 0.0f);
			}
			// BOTTOM
			float delta1;
			float newXcor1;
			if ((plane.m_vPos[1]) > 320.0f)
			{
				delta1 = 320.0f - plane.m_vPos[1];
				// Below 320: delta1 is negative here, so the same relation moves the point back
				// along its heading line until y is 320.
				newXcor1 = (float)(plane.m_vPos[0] + delta1 / Math.Tan(plane.angle));
				newSpwnPt = new Vec2D(newXcor1, 320.0f);
			}
			// LEFT
			float delta2;
			float newYcor;
			if (plane.m_vPos[0] < 0.0f)
			{
				delta2 = -plane.m_vPos[0];
				// Left of 0: moving delta2 in x along the heading changes y by delta2 *
				// tan(angle), putting the point on x = 0.
				newYcor = (float)(plane.m_vPos[1] + delta2 * Math.Tan(plane.angle));
				newSpwnPt = new Vec2D(0.0f, newYcor);
			}
			// RIGHT
			float delta3;
			float newYcor1;
			if ((plane.m_vPos[0]) > 480.0f)
			{
				delta3 = 480.0f - plane.m_vPos[0];
				// Right of 480: delta3 is negative, so the point is pulled back along its heading
				// line to x = 480.
				newYcor1 = (float)(plane.m_vPos[1] + delta3 * Math.Tan(plane.angle));
				newSpwnPt = new Vec2D(480.0f, newYcor1);
			}

			// Back-off distance is twice the speed; a speed of 5 gives 10 units.
			float offDist = speed * 2.0f;

			// Unit heading built from the angle in radians. Rotating by 180 degrees reverses it,
			// normalise(1.0f) keeps its length at 1, and the multiply stretches it to the back-off
			// distance.
			Vec2D offDist_Vect = new Vec2D((float)Math.Cos(plane.angle), (float)Math.Sin(plane.angle));
			offDist_Vect.rotate(180.00f);
			offDist_Vect.normalise(1.0f);
			offDist_Vect = offDist_Vect * offDist;

			// The border point plus the backward offset becomes the plane's new position.
			plane.m_vPos = (offDist_Vect + newSpwnPt);
		}

		/// <summary>
		/// Maps a point from a plane's local spline space into world space: scale by fScale, rotate
		/// by 180 degrees plus renderAngle converted to degrees, then translate by m_vPos. Example:
		/// (1, 0) with scale 2, renderAngle 0 and position (10, 10) becomes (2, 0), then (-2, 0),
		/// then (8, 10).
		/// </summary>
		public static void planeToWorld(ref Vec2D p, Plane plane) // Point on spline.
		{
			p = p * plane.fScale;
			p.rotate(180.0f + MathHelpers.degrees(plane.renderAngle));
			p = p + plane.m_vPos;
		}

		/// <summary>
		/// Exact inverse of planeToWorld, undoing its steps in reverse order: subtract m_vPos,
		/// rotate by the negated angle, divide by fScale. Tracing (8, 10) with the plane from the
		/// example above gives (-2, 0), then (2, 0), then (1, 0). fScale must be non-zero for the
		/// division.
		/// </summary>
		public static void worldToPlane(ref Vec2D p, Plane plane)
		{
			p = p - plane.m_vPos;
			p.rotate(-180.0f - MathHelpers.degrees(plane.renderAngle));
			p = p * (1.0f / plane.fScale);
		}

		/// <summary>
		/// Tests a plane's spline outline against another plane treated as a circle. A hit is
		/// reported if any spline vertex lies inside the circle, or if the circle's centre lies
		/// inside the outline; only the vertices and the centre are tested.
		/// </summary>
		public static bool collideSplineCircle(Plane pSpline, Plane pCircle) //Circle will be converted into the coordinates of the spline
		{
			//Get radius of circle
			float fRadius = pCircle.fSize * pCircle.fScale;
			// Squared once so the loop compares squared distances and needs no square roots; e.g.
			// fSize 8 and fScale 0.5 give a radius of 4 and a threshold of 16.
			fRadius *= fRadius;

			//Convert spline points to circle coordinates
			int nLength = pSpline.m_pType.m_vSpline.Count;
			// Each vertex is stored in the spline plane's local space, so it is moved to world
			// space before being compared with the circle's world position.
			for (int i = 0; i < nLength; ++i)
			{
				Vec2D p = pSpline.m_pType.m_vSpline[i];
				planeToWorld(ref p, pSpline); //Point on spline.

				// Strict less-than, so a vertex exactly on the circle's edge does not count as a
				// hit.
				if ((p - pCircle.m_vPos).magSqr() < fRadius)
				{
					// Returns at the first vertex found inside; the remaining vertices and the
					// containment test are skipped.
					return true; //A point on the spline intersected the circle
				}
			}

			//Convert circle point to spline coordinates
			Vec2D p2 = pCircle.m_vPos;
			// The centre goes the other way, into the spline plane's local space, because
			// pointInSpline is given the untransformed vertex list.
			worldToPlane(ref p2, pSpline);

			// Reached only when no vertex was inside the circle; the answer then rests on whether
			// the centre lies within the outline.
			return LineFunctions.pointInSpline(p2, pSpline.m_pType.m_vSpline);
		}

		/// <summary>
		/// Two-way containment test. Every vertex of A is mapped into B's local space and tested
		/// against B's outline, then every vertex of B is tested against A's. Both loop conditions
		/// check bInter, so work stops at the first contained vertex; when neither outline has a
		/// vertex inside the other, the result is false.
		/// </summary>
		public static bool collideSplineSpline(Plane pA, Plane pB)
		{
			// Shared by both loops: once set, the second loop does not start, and it is also the
			// value returned.
			bool bInter = false;

			int nLengthA = pA.m_pType.m_vSpline.Count;
			int nLengthB = pB.m_pType.m_vSpline.Count;

			//Convert A points to B
			for (int i = 0; i < nLengthA && !bInter; ++i)
			{
				Vec2D p = pA.m_pType.m_vSpline[i];
				// World space is the common frame: planeToWorld with A and then worldToPlane with
				// B puts A's vertex into B's local coordinates.
				planeToWorld(ref p, pA);
				worldToPlane(ref p, pB);

				bInter = LineFunctions.pointInSpline(p, pB.m_pType.m_vSpline);
			}

			//Convert B points to A
			for (int i = 0; i < nLengthB && !bInter; ++i)
			{
				Vec2D p = pB.m_pType.m_vSpline[i];
				planeToWorld(ref p, pB);
				// Same route in the other direction, from B's local space through world space into
				// A's.
				worldToPlane(ref p, pA);

				bInter = LineFunctions.pointInSpline(p, pA.m_pType.m_vSpline);
			}

			return bInter;
		}

		// Make a square out of the given line with width...don't ask how this works...
		public static void fillLineRand(Vec3D p1, Vec3D p2, float w)
		{
			// Builds a quad around the segment from p1 to p2. Swapping the x and y of the
			// difference and negating the new y gives the perpendicular (dy, -dx) in the xy plane;
			// normalise(w) sets its length to w, as normalise(1.0f) gives a unit vector in
			// adjustSpawnPoint, so the quad is 2w wide. Example: p1 (0,0,0), p2 (10,0,0) and w 2
			// give diff (0,-10,0), scaled to (0,-2,0).
			Vec3D diff = p2 - p1;
			float temp = diff[0];
			diff[0] = diff[1];
			diff[1] = -temp;

			diff.normalise(w);
			Vec3D p = p1 + diff;
			// Corners are written p1+diff, p1-diff, p2+diff, p2-diff, the zigzag order a
			// four-vertex triangle strip needs; this overwrites the shared squareVertices array.
			// With the example above the corners are (0,-2), (0,2), (10,-2) and (10,2).
			squareVertices[0] = p[0];
			squareVertices[1] = p[1];
			squareVertices[2] = p[2];

			p = p1 - diff;
			squareVertices[3] = p[0];
			squareVertices[4] = p[1];
			squareVertices[5] = p[2];

			p = p2 + diff;
			squareVertices[6] = p[0];
			squareVertices[7] = p[1];
			squareVertices[8] = p[2];

			p = p2 - diff;
			squareVertices[9] = p[0];
			squareVertices[10] = p[1];
			squareVertices[11] = p[2];

			// Bit 5 of the next random number picks 0 or 1, and rb is its complement. The p1
			// corners get u = rb and the p2 corners u = ra, while v is 0 on the +diff side and 1
			// on the -diff side, so half the time the texture runs mirrored along the line.
			short ra = (short)((RandomNumbers.NextNumber() >> 5) & 1);
			short rb = (short)(ra ^ 1);

			short[] textureVertices = {
					rb, 0,
					rb, 1,
					ra, 0,
					ra, 1};

			// Submits the four corners from squareVertices together with the per-call texture
			// coordinates and draws them as a single four-vertex strip.
			WPGL.glVertexPointer(3, 2, 0, squareVertices);
			WPGL.glEnableClientState(1);
			WPGL.glDisableClientState(0);
			WPGL.glTexCoordPointer(2, 1, 0, textureVertices);
			WPGL.glEnableClientState(2);
			WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 0, 4);
		}

		// Lazy
		public static string[] VAR(SaveVars var)
		{
			// Returns a new two-element array rather than the table row itself, so a caller can
			// change the result without altering g_pSaveNames. An enum value beyond the table's
			// rows throws IndexOutOfRangeException.
			return new[]{ g_pSaveNames[(int)var][0], g_pSaveNames[(int)var][1] };
		}

		// As above but with an index built in
		public static string[] VAR_INDEX(SaveVars var, int idx)
		{
			// Takes the group from the table but the key from g_pProfile.getName(var, idx), so
			// indexed variants of one variable share its group while the profile supplies each
			// key.
			return new[]{ g_pSaveNames[(int)var][0], g_pProfile.getName(var, idx) };
		}

		internal static void memberEvent(object pPointer, CC_MemberManager_Class.Event_Enum eEvent, CC_MemberManager_Class.Member_Struct pMember)
		{
			// A direct cast: a pPointer of another type throws InvalidCastException, and a null
			// pPointer passes the cast but throws NullReferenceException on the m_bActive read.
			SceneMenuMain pScene = (SceneMenuMain)pPointer;
			if (!(pScene.m_bActive))
			{
				return;
			}
		}

		// Conversion from number to ascii decimal + convert thousands!
		public static void formatNumberRec(ref string pBuffer, ulong nNum, int nDepth, int nLength, ref int index)
		{
			// Writes the decimal digits of nNum into pBuffer starting at index, most significant
			// first, with mgrStrings.m_cThousands before every group of three counted from the
			// right. nDepth is the digit's position from the right (0 for units), and nLength caps
			// how many positions are visited, so with nLength 3 the value 12345 yields only 345.
			// index should start at 0, because the separator test below treats index 0 as nothing
			// written yet.
			if (nDepth >= nLength) return;

			// nDepth == 0 forces one pass even when nNum is 0, so zero prints as "0"; at deeper
			// positions a remaining value of 0 means there are no more digits, and the recursion
			// stops.
			if (nNum > 0 || (nDepth == 0))
			{
				// The units digit is taken before recursing but written only after the recursive
				// call returns, so higher digits land first and the output reads left to right.
				int cRem = (int)nNum % 10;
				nNum /= 10;
				formatNumberRec(ref pBuffer, nNum, (nDepth + 1), nLength, ref index);

				// A separator goes in before the digit at positions 2, 5, 8 and so on, unless
				// nothing has been written yet. For 1234: depth 3 writes '1', depth 2 adds the
				// separator and then '2', then '3' and '4' follow, giving 1,234. For 123 the
				// depth-2 digit is the first written, index is 0, and no separator appears.
				if (nDepth % 3 == 2 && index != 0)
				{
					pBuffer = pBuffer.ChangeCharacter(index, mgrStrings.m_cThousands);
					index++;
				}

				// ChangeCharacter receives the position and the character; '0' + cRem turns a
				// remainder from 0 to 9 into its digit character.
				pBuffer = pBuffer.ChangeCharacter(index, (char)('0' + cRem));

				// index advances after every character, separators included, so it ends one past
				// the last written position and tells the caller the formatted length when it
				// started at 0.
				index++;
			}
		}

		/// <summary>
		/// Calls a public method named exactly "delete" on obj when its type has one, found by
		/// reflection at run time; otherwise nothing happens. obj must not be null. GetMethod
		/// throws AmbiguousMatchException if the type has several public methods of that name, and
		/// Invoke with no arguments throws TargetParameterCountException if the method expects
		/// parameters.
		/// </summary>
		public static void SAFE_DELETE(object obj)
		{
			System.Reflection.MethodInfo Delete = obj.GetType().GetMethod("delete");
			if (Delete != null)
			{
				Delete.Invoke(obj, null);
			}
		}

		// Seconds from the epoch

		public static int time()
		{
			// Whole seconds from DefineConstants.Epoch to the local clock time read by
			// DateTime.Now; the cast to int drops the fractional part.
			return (int)(DateTime.Now - DefineConstants.Epoch).TotalSeconds;
		}

		public static int LoadDefaultPng()
		{
			Vec2D landscape = g_pPlatform.getLandscapeSize();

			if ((landscape[0] * (int)(g_pEng.getScreenScale() + 0.5f)) >= 1024)
			{
				return mgrTexture.load("Default-Landscape.png", PtoImgFormat.IMG_FORMAT_RGB, false, false);
			}
			else if ((g_pPlatform.getLandscapeSize()[0] * (int)(g_pEng.getScreenScale() + 0.5f)) >= 960)
			{
				return mgrTexture.load("Default@2x.png", PtoImgFormat.IMG_FORMAT_RGB, false, false);
			}
			else
			{
				return mgrTexture.load("Default-Landscape.png", PtoImgFormat.IMG_FORMAT_RGB, false, false);
			}
		}

		/// <summary>
		/// Stores a token string and its expiry under the SAVE_TWITTER_TOKEN and
		/// SAVE_TWITTER_TOKEN_EX rows of g_pSaveNames. DateTime.ToFileTime converts the time to UTC
		/// and counts 100-nanosecond intervals since 1601, throwing ArgumentOutOfRangeException for
		/// an earlier date; the long result is cast to ulong for setVarL.
		/// </summary>
		public static void saveToken(string token, DateTime expirce)
		{
			g_pProfile.setVarS(g_pSaveNames[(int)SaveVars.SAVE_TWITTER_TOKEN][0], g_pSaveNames[(int)SaveVars.SAVE_TWITTER_TOKEN][1], token);
			g_pProfile.setVarL(g_pSaveNames[(int)SaveVars.SAVE_TWITTER_TOKEN_EX][0], g_pSaveNames[(int)SaveVars.SAVE_TWITTER_TOKEN_EX][1], (ulong)expirce.ToFileTime());
		}

		/// <summary>
		/// Returns true for every URL; the argument is not examined.
		/// </summary>
		public static bool TryParseOAuthCallbackUrl(Uri url)
		{
			return true;
		}

		/// <summary>
		/// Turns a string identifier into a TextIDs constant by hashing it with getStrHash and
		/// switching on the hash. Every case label is below getStrHash's modulus of 275604541, as
		/// it must be to ever match, and an unmatched hash returns -1. Because the key is a hash, a
		/// string outside the table can still collide with a listed value and return that id.
		/// </summary>
		public static int getStrID(string sId)
		{
			uint nHash = GlobalMembers.getStrHash(sId);

			// Adding a new string means adding its getStrHash value as a case. C# rejects
			// duplicate case labels, so two identifiers with the same hash cannot both be listed.
			switch (nHash)
			{
				case 145472: return TextIDs.TEXT_ACHIEVEMENT_POINTS_SHORT;
				case 616742: return TextIDs.TEXT_PAGE_TITLE_MANUAL;
				case 663568: return TextIDs.TEXT_CONTINUE_TEASE;
				case 827776: return TextIDs.TEXT_CONTINUE_TITLE;
				case 1797078: return TextIDs.TEXT_STATS_CASH;
				case 1817265: return TextIDs.TEXT_BOT_SNAKES;
				case 1869592: return TextIDs.TEXT_BOT_INFO_LEVEL;
				case 1956903: return TextIDs.TEXT_LB_TOP_SCORE;
				case 2335971: return TextIDs.TEXT_STATS_RANK;
				case 2738999: return TextIDs.TEXT_LB_HEADER_SCORE;
				case 2834908: return TextIDs.TEXT_MANUAL_ODYSSEY;
				case 2963128: return TextIDs.TEXT_MANUAL_BOTSCORE1;
				case 3955418: return TextIDs.TEXT_BOT_NAME_DROPPER;
				case 4018700: return TextIDs.TEXT_ACHI_DESC_LAND1000;
				case 4366165: return TextIDs.TEXT_BOT_SCORE_DESC;
				case 4631264: return TextIDs.TEXT_SHOP_COINS;
				case 4725717: return TextIDs.TEXT_BOT_SCORE_NEXT;
				case 5073564: return TextIDs.TEXT_ERROR_CONNECT_TWITTER;
				case 5862548: return TextIDs.TEXT_NA;
				case 6832365: return TextIDs.TEXT_MOTHERSHIP_NAME_ALPHA_CENTAURI;
				case 6946851: return TextIDs.TEXT_LANGUAGE_NAME_KOREAN;
				case 7562148: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9002;
				case 7562149: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9003;
				case 7562151: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9005;
				case 7562180: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9011;
				case 7562212: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9020;
				case 7562213: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9021;
				case 7562245: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9030;
				case 7562246: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9031;
				case 7562312: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9051;
				case 7562313: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9052;
				case 7562314: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9053;
				case 7563238: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9103;
				case 7564324: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9200;
				case 7564325: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9201;
				case 7565413: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9300;
				case 7566502: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9400;
				case 7566503: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9401;
				case 7571951: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9904;
				case 7571952: return TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9905;
				case 7673050: return TextIDs.TEXT_BOT_INFO_RECHARGE_NOW;
				case 7767718: return TextIDs.TEXT_TIP_DESC_CARGO_MONEY;
				case 7892682: return TextIDs.TEXT_MODE_CANT_BUY;
				case 7949261: return TextIDs.TEXT_MOTHERSHIP_ALPHA_CENTAURI;
				case 8064803: return TextIDs.TEXT_BOT_NAME_SPLITTER;
				case 8789226: return TextIDs.TEXT_MOTHERSHIP_TOY_ROCKET;
				case 9281381: return TextIDs.TEXT_MANUAL_INSURANCE1;
				case 11580722: return TextIDs.TEXT_BUFFS_GET_MORE;
				case 12148711: return TextIDs.TEXT_MANUAL_AUTO;
				case 12178118: return TextIDs.TEXT_MANUAL_BOTS;
				case 12213758: return TextIDs.TEXT_MANUAL_COL2;
				case 12213759: return TextIDs.TEXT_MANUAL_COL3;
				case 12213760: return TextIDs.TEXT_MANUAL_COL4;
				case 12216960: return TextIDs.TEXT_MANUAL_CRIT;
				case 12297212: return TextIDs.TEXT_RATE_APP_YES;
				case 12382583: return TextIDs.TEXT_MANUAL_HELP;
				case 12501018: return TextIDs.TEXT_MOTHERSHIP_GOLD;
				case 12530478: return TextIDs.TEXT_MANUAL_LIFE;
				case 12562339: return TextIDs.TEXT_MANUAL_MENU;
				case 12665979: return TextIDs.TEXT_MANUAL_PATH;
				case 12818284: return TextIDs.TEXT_MANUAL_TIP1;
				case 12818285: return TextIDs.TEXT_MANUAL_TIP2;
				case 12818286: return TextIDs.TEXT_MANUAL_TIP3;
				case 12818287: return TextIDs.TEXT_MANUAL_TIP4;
				case 12818318: return TextIDs.TEXT_MANUAL_TIPS;
				case 12938744: return TextIDs.TEXT_RESTORE;
				case 13292153: return TextIDs.TEXT_LB_STAT_TOTAL_LANDED;
				case 14080307: return TextIDs.TEXT_LB_BUTTON_BOTS_OWNED;
				case 15141300: return TextIDs.TEXT_SHOP_SALE_DISCOUNT;
				case 15438047: return TextIDs.TEXT_BOT_GREEN_AUTO;
				case 15497518: return TextIDs.TEXT_MANUAL_BOTSNAKE1;
				case 16805490: return TextIDs.TEXT_TIP_TITLE_ADRIFT;
				case 17664332: return TextIDs.TEXT_MOTHERSHIP_NAME_MAGELLAN;
				case 17901867: return TextIDs.TEXT_BUFFS_SLOT_OPEN;
				case 19024827: return TextIDs.TEXT_RATE_APP_REMIND;
				case 19233377: return TextIDs.TEXT_ACHI_DESC_MASTPILOT;
				case 20412118: return TextIDs.TEXT_MANUAL_CARRIER;
				case 21472637: return TextIDs.TEXT_256M_PHONE_MSG;
				case 21678476: return TextIDs.TEXT_BOT_INTRO_BUDDIES;
				case 21683348: return TextIDs.TEXT_LB_HEADER_BOT_LEVEL;
				case 22089361: return TextIDs.TEXT_MANUAL_SHIPCOIN1;
				case 24082293: return TextIDs.TEXT_TWITTER_IDENT;
				case 24383427: return TextIDs.TEXT_BOT_DROPPER_USE;
				case 24588198: return TextIDs.TEXT_SHOP_TITLE;
				case 24839738: return TextIDs.TEXT_MODE_NAME_BLITZ;
				case 26103580: return TextIDs.TEXT_MENU_RESUME;
				case 26125007: return TextIDs.TEXT_BOT_HARDCORE_USE;
				case 26178694: return TextIDs.TEXT_MANUAL_BOTSWARM1;
				case 26178695: return TextIDs.TEXT_MANUAL_BOTSWARM2;
				case 26405477: return TextIDs.TEXT_BACKUP_FAILED;
				case 26917762: return TextIDs.TEXT_STATS_ACHIEVEMENT_POINTS;
				case 27011868: return TextIDs.TEXT_ACHI_DESC_CATCHALL;
				case 28943610: return TextIDs.TEXT_SHOP_BATTERY_DESC;
				case 30566380: return TextIDs.TEXT_MANUAL_SHOOTER;
				case 31725738: return TextIDs.TEXT_UPDATE_PROMPT_REQUIRED;
				case 32311667: return TextIDs.TEXT_SCORE_FRIEND;
				case 32437489: return TextIDs.TEXT_TIME_SECONDS;
				case 33127577: return TextIDs.TEXT_BOT_HARDCORE_DESC;
				case 33202905: return TextIDs.TEXT_RESTORE_CONFIRM;
				case 33487129: return TextIDs.TEXT_BOT_HARDCORE_NEXT;
				case 34083814: return TextIDs.TEXT_BOT_NAME_HARDCORE;
				case 34598245: return TextIDs.TEXT_BOT_INTRO_CRYSTAL_STORE;
				case 35020832: return TextIDs.TEXT_TIP_TITLE_DROPPER;
				case 35104354: return TextIDs.TEXT_ACHI_DESC_HIPCAT;
				case 35165356: return TextIDs.TEXT_TIP_DESC_CARRIER;
				case 35584322: return TextIDs.TEXT_MANUAL_HARDCORE1;
				case 35659256: return TextIDs.TEXT_BOT_NAME_SNAKES;
				case 35696086: return TextIDs.TEXT_LANGUAGE_NAME_SPANISH;
				case 35733057: return TextIDs.TEXT_BOT_AUTOLAND;
				case 36969809: return TextIDs.TEXT_STR_NEXT_5;
				case 36971256: return TextIDs.TEXT_GAME_TYPE_WAR;
				case 37323363: return TextIDs.TEXT_TWITTER_TITLE;
				case 37488492: return TextIDs.TEXT_MOTHERSHIP_NAME_PYGAR_7;
				case 38437336: return TextIDs.TEXT_TIP_DESC_ADRIFT;
				case 38520374: return TextIDs.TEXT_MOTHERSHIP_TENTICULON;
				case 38601113: return TextIDs.TEXT_ACHI_TITLE_EDGE;
				case 38831513: return TextIDs.TEXT_MOTHERSHIP_CONFIRM_BUY;
				case 39582262: return TextIDs.TEXT_CREDITS_QA;
				case 40922228: return TextIDs.TEXT_LB_BUTTON_SCORES;
				case 43003062: return TextIDs.TEXT_LB_HEADER_BOTS_MOTHERSHIPS;
				case 43453492: return TextIDs.TEXT_MOTHERSHIP_OUTBACK;
				case 43879078: return TextIDs.TEXT_STATS_BEST_SCORE;
				case 43910724: return TextIDs.TEXT_FACEBOOK_POST_DUPLICATE;
				case 44243086: return TextIDs.TEXT_LB_HEADER_ACHIEVEMENT_POINTS;
				case 44327967: return TextIDs.TEXT_MANUAL_DROPPER;
				case 44413852: return TextIDs.TEXT_CONGRATS_BEAT_AVERAGE;
				case 44500310: return TextIDs.TEXT_TIP_DESC_BONUS;
				case 44501334: return TextIDs.TEXT_TIP_DESC_BOOST;
				case 45319618: return TextIDs.TEXT_TIP_DESC_SHOOTER;
				case 45837585: return TextIDs.TEXT_FACEBOOK_POST_SCORE;
				case 46086110: return TextIDs.TEXT_LB_STAT_GAMES_PLAYED;
				case 46134479: return TextIDs.TEXT_SHOP_SALE_BONUS;
				case 46980807: return TextIDs.TEXT_TIP_DESC_DRONE;
				case 47244375: return TextIDs.TEXT_FACEBOOK_POST_TITLE;
				case 47820605: return TextIDs.TEXT_MANUAL_INTERFACE;
				case 48205881: return TextIDs.TEXT_ACHI_TITLE_HIPCAT;
				case 48258955: return TextIDs.TEXT_FACEBOOK_POSTINGAS;
				case 48682321: return TextIDs.TEXT_BOT_LIFE_DESC;
				case 49041873: return TextIDs.TEXT_BOT_LIFE_NEXT;
				case 51212256: return TextIDs.TEXT_BOT_COINS_USE;
				case 51219077: return TextIDs.TEXT_MODE_NAME_WAR;
				case 52715927: return TextIDs.TEXT_BUFFS_TUTE_EQUIP;
				case 53165472: return TextIDs.TEXT_MANUAL_SPLITTER;
				case 53165587: return TextIDs.TEXT_LB_HEADER_BOTS;
				case 53560352: return TextIDs.TEXT_LB_HEADER_MODE;
				case 53581340: return TextIDs.TEXT_LB_HEADER_NAME;
				case 53725127: return TextIDs.TEXT_LB_HEADER_RANK;
				case 54910424: return TextIDs.TEXT_MOTHERSHIP_NAME_ROCKET;
				case 55299622: return TextIDs.TEXT_BOT_SCORE_SIMPLE;
				case 55759695: return TextIDs.TEXT_BOT_XP;
				case 56905815: return TextIDs.TEXT_BOT_MSG_NOCRYSTAL;
				case 57351007: return TextIDs.TEXT_BUFFS_TUTE_INTRO;
				case 57468235: return TextIDs.TEXT_LB_BUTTON_FRIEND_SCORES;
				case 57622615: return TextIDs.TEXT_MODE_SELECT_STAGE;
				case 58176264: return TextIDs.TEXT_SHOP_HELP_BOTS;
				case 59081205: return TextIDs.TEXT_TIP_DESC_DROPPER;
				case 59626121: return TextIDs.TEXT_ACHI_TITLE_MASTPILOT;
				case 60076975: return TextIDs.TEXT_CONFIRM_RESTART;
				case 60477093: return TextIDs.TEXT_SHOP_POWER_CRYSTAL_DESC;
				case 60587083: return TextIDs.TEXT_BUFFS_TUTE_LEVEL;
				case 61058827: return TextIDs.TEXT_BACKUP_SUCCESS;
				case 61607107: return TextIDs.TEXT_RESET_PROFILE_CONFIRM;
				case 62839131: return TextIDs.TEXT_SHOP_SALE_PRICE;
				case 63130962: return TextIDs.TEXT_BOT_SWARM_BOOST_USE;
				case 63579215: return TextIDs.TEXT_LOGGING_OUT;
				case 63722809: return TextIDs.TEXT_TWITTER_LOGIN_ERROR;
				case 63777622: return TextIDs.TEXT_MOTHERSHIP_NAME_TENTICULON;
				case 64537003: return TextIDs.TEXT_CREDITS_QA_MANAGER;
				case 64610529: return TextIDs.TEXT_TIP_DESC_SNAKE;
				case 65734850: return TextIDs.TEXT_MENU_MOREGAMES;
				case 66554325: return TextIDs.TEXT_OPT_TUTE_QUERY;
				case 67093553: return TextIDs.TEXT_SCHOOL_YELLOW;
				case 67180066: return TextIDs.TEXT_OPT_TUTE_RESET;
				case 67556484: return TextIDs.TEXT_SCHOOL_GREEN;
				case 68041413: return TextIDs.TEXT_FACEBOOK_POST_HIGHSCORE;
				case 68070339: return TextIDs.TEXT_SOCIAL_MEDIA_POST_TWITTER_BODY_15;
				case 68070368: return TextIDs.TEXT_SOCIAL_MEDIA_POST_TWITTER_BODY_21;
				case 68139676: return TextIDs.TEXT_TWITTER_POST_FAILED;
				case 68248584: return TextIDs.TEXT_BUFFS_BOT_ALREADY_EQUIPPED;
				case 68413466: return TextIDs.TEXT_STR_PREVIOUS_5;
				case 69048556: return TextIDs.TEXT_TWITTER_POST_NEWSCORE;
				case 69801343: return TextIDs.TEXT_SCHOOL_INTRO;
				case 70251865: return TextIDs.TEXT_RESTORE_ACTIVE;
				case 70318857: return TextIDs.TEXT_MODE_NAME_ONETOUCH;
				case 70378370: return TextIDs.TEXT_STORE_PRODUCT_TITLE_18;
				case 70378371: return TextIDs.TEXT_STORE_PRODUCT_TITLE_19;
				case 70378395: return TextIDs.TEXT_STORE_PRODUCT_TITLE_20;
				case 70515995: return TextIDs.TEXT_BOT_NAME_FAST_YELLOW;
				case 71330704: return TextIDs.TEXT_BOT_SHOOTER;
				case 71497834: return TextIDs.TEXT_EA_LEGAL;
				case 72777486: return TextIDs.TEXT_SCORE_BEAT_FRIEND_SCORE;
				case 73325431: return TextIDs.TEXT_LB_HEADER_HIGHSCORE;
				case 73754287: return TextIDs.TEXT_MANUAL_BATTERY1;
				case 73754288: return TextIDs.TEXT_MANUAL_BATTERY2;
				case 74127937: return TextIDs.TEXT_RESTORE_BOTS;
				case 74307618: return TextIDs.TEXT_RESTORE_GOTO;
				case 74558969: return TextIDs.TEXT_RESTORE_NONE;
				case 74867006: return TextIDs.TEXT_RESTORE_WAIT;
				case 75636992: return TextIDs.TEXT_CREDITS_PRODUCTIO;
				case 76077498: return TextIDs.TEXT_BOT_INSURANCE;
				case 76305977: return TextIDs.TEXT_BOT_SNAKES_DESC;
				case 76465135: return TextIDs.TEXT_BOT_COINS_SIMPLE;
				case 76665529: return TextIDs.TEXT_BOT_SNAKES_NEXT;
				case 77195319: return TextIDs.TEXT_MODE_NAME_ODYSSEY;
				case 77409305: return TextIDs.TEXT_SHOP_CANT_BUY_BOTS;
				case 77827217: return TextIDs.TEXT_GAME_MSG_MULTIPLIER_10;
				case 77827250: return TextIDs.TEXT_GAME_MSG_MULTIPLIER_20;
				case 77827283: return TextIDs.TEXT_GAME_MSG_MULTIPLIER_30;
				case 77827349: return TextIDs.TEXT_GAME_MSG_MULTIPLIER_50;
				case 78653833: return TextIDs.TEXT_MENU_DONE;
				case 78699421: return TextIDs.TEXT_MENU_EXIT;
				case 78786636: return TextIDs.TEXT_MENU_HELP;
				case 78987591: return TextIDs.TEXT_LANGUAGE_NAME_JAPANESE;
				case 79039521: return TextIDs.TEXT_MANUAL_BOTDROPPER1;
				case 79039522: return TextIDs.TEXT_MANUAL_BOTDROPPER2;
				case 79081401: return TextIDs.TEXT_MENU_PLAY;
				case 79136699: return TextIDs.TEXT_BOT_RESURECTION_DESC;
				case 79496251: return TextIDs.TEXT_BOT_RESURECTION_NEXT;
				case 80386992: return TextIDs.TEXT_BOT_COINS_DESC;
				case 80746544: return TextIDs.TEXT_BOT_COINS_NEXT;
				case 81385196: return TextIDs.TEXT_LOGGING_IN;
				case 81532644: return TextIDs.TEXT_RANK_TOP_10;
				case 81711900: return TextIDs.TEXT_SCHOOL_SPAWN;
				case 81855111: return TextIDs.TEXT_SCHOOL_STAGE;
				case 83952290: return TextIDs.TEXT_BOT_INFO_NEXT_AT;
				case 84318428: return TextIDs.TEXT_BOT_INFO_XP_MAX;
				case 84864942: return TextIDs.TEXT_ACHI_DESC_LAND10000;
				case 84909069: return TextIDs.TEXT_BOT_XP_DESC;
				case 85092291: return TextIDs.TEXT_BOT_DROPPER;
				case 85268621: return TextIDs.TEXT_BOT_XP_NEXT;
				case 85318415: return TextIDs.TEXT_BOT_XP_SIMPLE;
				case 85330046: return TextIDs.TEXT_BOT_INTRO_BATTERY;
				case 86697966: return TextIDs.TEXT_BUFFS_CRYSTAL_EQUIP;
				case 86739871: return TextIDs.TEXT_BUFFS_TUTE_SCROLL;
				case 87309923: return TextIDs.TEXT_TWITTER_POST;
				case 87921062: return TextIDs.TEXT_BUFFS_TUTE_DESCRIBE;
				case 88545120: return TextIDs.TEXT_ACHI_DESC_PROCRASTINATE;
				case 89489324: return TextIDs.TEXT_MANUAL_SHOOTER1;
				case 89683826: return TextIDs.TEXT_MENU_RESET_PROFILE;
				case 89974870: return TextIDs.TEXT_LANGUAGE_NAME_FRENCH;
				case 90268317: return TextIDs.TEXT_SHOP_POWER_CRYSTALS;
				case 91148128: return TextIDs.TEXT_BUFFS_CRYSTAL_ACTIVE;
				case 91432616: return TextIDs.TEXT_MOTHERSHIP_NAME_GOLD;
				case 91607027: return TextIDs.TEXT_BOT_INVINCIBLE_SIMPLE;
				case 92833847: return TextIDs.TEXT_ERROR_CONNECT_FACEBOOK;
				case 92924591: return TextIDs.TEXT_BUFFSHOP_MODE_UNAVAILABLE;
				case 93232652: return TextIDs.TEXT_ACHI_TITLE_EXPLORER;
				case 96291410: return TextIDs.TEXT_CONFIRM_EXIT;
				case 96928665: return TextIDs.TEXT_LB_PREVIOUS;
				case 97203911: return TextIDs.TEXT_GAME_START_NEW;
				case 97754512: return TextIDs.TEXT_ACHI_TITLE_EXPPILOT;
				case 98982302: return TextIDs.TEXT_LB_BUTTON_MOTHERSHIPS;
				case 99543622: return TextIDs.TEXT_BACKUP_CONFIRM;
				case 99546130: return TextIDs.TEXT_GAME_OVER_RETRY;
				case 101107398: return TextIDs.TEXT_MENU_MANUAL;
				case 102111647: return TextIDs.TEXT_BOT_AUTOLAND_SIMPLE;
				case 102187262: return TextIDs.TEXT_MANUAL_SCHOOL1;
				case 102684960: return TextIDs.TEXT_TIP_TITLE_CARGO_MONEY;
				case 103403188: return TextIDs.TEXT_STRING_LIVE_ERROR;
				case 104101828: return TextIDs.TEXT_MOTHERSHIP_ROCKET;
				case 105492723: return TextIDs.TEXT_MANUAL_BOTCOIN;
				case 105498981: return TextIDs.TEXT_MENU_PLAY_STAGE;
				case 105499038: return TextIDs.TEXT_RANK_NAME_10;
				case 105499039: return TextIDs.TEXT_RANK_NAME_11;
				case 105587326: return TextIDs.TEXT_RANK_NAME_0;
				case 105587327: return TextIDs.TEXT_RANK_NAME_1;
				case 105587328: return TextIDs.TEXT_RANK_NAME_2;
				case 105587329: return TextIDs.TEXT_RANK_NAME_3;
				case 105587330: return TextIDs.TEXT_RANK_NAME_4;
				case 105587331: return TextIDs.TEXT_RANK_NAME_5;
				case 105587332: return TextIDs.TEXT_RANK_NAME_6;
				case 105587333: return TextIDs.TEXT_RANK_NAME_7;
				case 105587334: return TextIDs.TEXT_RANK_NAME_8;
				case 105587335: return TextIDs.TEXT_RANK_NAME_9;
				case 105626368: return TextIDs.TEXT_MODE_NAME_ASTEROIDS;
				case 105707158: return TextIDs.TEXT_MANUAL_BOTINFO;
				case 106406643: return TextIDs.TEXT_RESTORE_BACKUP;
				case 107395930: return TextIDs.TEXT_MENU_TAP_CONTINUE;
				case 108745276: return TextIDs.TEXT_GAME_TYPE_ODYSSEY;
				case 108853148: return TextIDs.TEXT_BOT_SWARM_BOOST;
				case 109097497: return TextIDs.TEXT_BACKUP_ACTIVE;
				case 109434513: return TextIDs.TEXT_MOTHERSHIP_GAMMA;
				case 109706563: return TextIDs.TEXT_PAGE_TITLE_LEADERBOARD;
				case 109748876: return TextIDs.TEXT_EXCLUSIVE_TO_ORIGIN;
				case 110302627: return TextIDs.TEXT_SHOP_BUY;
				case 110610397: return TextIDs.TEXT_SCHOOL_CARRIER;
				case 111328017: return TextIDs.TEXT_TWITTER_PASSWORD;
				case 111810899: return TextIDs.TEXT_TIME_DAYS;
				case 112201376: return TextIDs.TEXT_STAGE_COMPLETE;
				case 112264932: return TextIDs.TEXT_RESTORE_IGNORE;
				case 112310833: return TextIDs.TEXT_SHORT_XP;
				case 112387489: return TextIDs.TEXT_SOCIAL_MEDIA_POST_FACEBOOK_BODY_15;
				case 112387518: return TextIDs.TEXT_SOCIAL_MEDIA_POST_FACEBOOK_BODY_21;
				case 112649651: return TextIDs.TEXT_STATS_SHIPS_CRASHED;
				case 112752961: return TextIDs.TEXT_MANUAL_ODYSSEY1;
				case 112752962: return TextIDs.TEXT_MANUAL_ODYSSEY2;
				case 112752963: return TextIDs.TEXT_MANUAL_ODYSSEY3;
				case 112752964: return TextIDs.TEXT_MANUAL_ODYSSEY4;
				case 112752965: return TextIDs.TEXT_MANUAL_ODYSSEY5;
				case 112752966: return TextIDs.TEXT_MANUAL_ODYSSEY6;
				case 112752967: return TextIDs.TEXT_MANUAL_ODYSSEY7;
				case 113726241: return TextIDs.TEXT_BOT_HARDCORE_SIMPLE;
				case 114159322: return TextIDs.TEXT_LANGUAGE_NAME_GERMAN;
				case 114254546: return TextIDs.TEXT_MANUAL_PAUSE1;
				case 114422284: return TextIDs.TEXT_BOT_NAME_INVINCIBLE;
				case 115354436: return TextIDs.TEXT_BOT_CRITICAL_SCORE_USE;
				case 118119227: return TextIDs.TEXT_TWITTER_REQUIRE_LOGIN;
				case 118124366: return TextIDs.TEXT_CREDITS_QA_LEAD;
				case 118563657: return TextIDs.TEXT_ACHI_TITLE_MALTRUNWAY1;
				case 118563658: return TextIDs.TEXT_ACHI_TITLE_MALTRUNWAY2;
				case 118563659: return TextIDs.TEXT_ACHI_TITLE_MALTRUNWAY3;
				case 118688378: return TextIDs.TEXT_MODE_NAME_DROPPER;
				case 118777338: return TextIDs.TEXT_BOT_INTRO_CRYSTAL;
				case 119322634: return TextIDs.TEXT_MENU_SFX;
				case 119329130: return TextIDs.TEXT_MENU_YES;
				case 119528533: return TextIDs.TEXT_MOTHERSHIP_ORION;
				case 119564823: return TextIDs.TEXT_BOT_INFO_CHARGE_FULL;
				case 119627269: return TextIDs.TEXT_BOT_COINS;
				case 120054899: return TextIDs.TEXT_BOT_INFO_CHARGE_TIME;
				case 121180362: return TextIDs.TEXT_ACHIEVEMENTS;
				case 121263026: return TextIDs.TEXT_ACHI_DESC_EXPLORER;
				case 121298909: return TextIDs.TEXT_MOTHERSHIP_SPACE_STATION;
				case 121472353: return TextIDs.TEXT_BOT_NAME_LIFE;
				case 122740066: return TextIDs.TEXT_ACCOLADE_TITLE_LONGEST;
				case 122815568: return TextIDs.TEXT_BUFFS_SLOT_CONFIRM_BUY;
				case 122970868: return TextIDs.TEXT_MOTHERSHIP_ROBOT;
				case 123849083: return TextIDs.TEXT_SHOP_COINS_DESC;
				case 124220702: return TextIDs.TEXT_SHOP_FREE;
				case 124238263: return TextIDs.TEXT_ACHI_DESC_MALTRUNWAY1;
				case 124238264: return TextIDs.TEXT_ACHI_DESC_MALTRUNWAY2;
				case 124238265: return TextIDs.TEXT_ACHI_DESC_MALTRUNWAY3;
				case 124501278: return TextIDs.TEXT_GAME_TYPE_RESCUE;
				case 124641611: return TextIDs.TEXT_ACHI_TITLE_LAND100;
				case 125257686: return TextIDs.TEXT_ACHI_TITLE_LAND10000;
				case 125665093: return TextIDs.TEXT_SHOP_HELP_COINS;
				case 125784886: return TextIDs.TEXT_ACHI_DESC_EXPPILOT;
				case 125878282: return TextIDs.TEXT_MANUAL_INFINITE1;
				case 125878283: return TextIDs.TEXT_MANUAL_INFINITE2;
				case 126371930: return TextIDs.TEXT_LB_HEADER_BOTS_USED;
				case 126588759: return TextIDs.TEXT_MOTHERSHIP_CANT_BUY;
				case 127226809: return TextIDs.TEXT_RESTORE_ERROR;
				case 127418564: return TextIDs.TEXT_MSG_BUG_FULL_VERSION;
				case 127811595: return TextIDs.TEXT_MANUAL_BOTCOIN1;
				case 128185628: return TextIDs.TEXT_BUFFS_BOT_DRAINED;
				case 128308139: return TextIDs.TEXT_RESTORE_FOUND;
				case 128495331: return TextIDs.TEXT_STAGE_TITLE;
				case 129112378: return TextIDs.TEXT_MOTHERSHIP_ASTRAL_QUEEN;
				case 129157755: return TextIDs.TEXT_EA_LEGAL1;
				case 129157756: return TextIDs.TEXT_EA_LEGAL2;
				case 129157757: return TextIDs.TEXT_EA_LEGAL3;
				case 129157758: return TextIDs.TEXT_EA_LEGAL4;
				case 129165657: return TextIDs.TEXT_LOG_OUT;
				case 130200236: return TextIDs.TEXT_MODE_PLAY;
				case 130755209: return TextIDs.TEXT_GAME_MSG_BONUS;
				case 130867121: return TextIDs.TEXT_MANUAL_SHIPCOIN;
				case 131112441: return TextIDs.TEXT_BOT_INTRO_BATTERY_REPEAT;
				case 131353671: return TextIDs.TEXT_MANUAL_INVINC;
				case 131363629: return TextIDs.TEXT_CONTINUE_CANCEL;
				case 131799720: return TextIDs.TEXT_BOT_INTRO_XP;
				case 132034707: return TextIDs.TEXT_GAME_MSG_CRASH;
				case 132419205: return TextIDs.TEXT_MENU_SUPPORT;
				case 132428575: return TextIDs.TEXT_BOT_INVINCIBLE_USE;
				case 132648761: return TextIDs.TEXT_CONFIRM_EXIT_TO_MAINMENU;
				case 133267818: return TextIDs.TEXT_STORE_PRODUCT_DESCRIPTION_18;
				case 133267819: return TextIDs.TEXT_STORE_PRODUCT_DESCRIPTION_19;
				case 133267843: return TextIDs.TEXT_STORE_PRODUCT_DESCRIPTION_20;
				case 133320262: return TextIDs.TEXT_MANUAL_COL;
				case 133512844: return TextIDs.TEXT_BOT_SWARM_BOOST_SIMPLE;
				case 133650272: return TextIDs.TEXT_SCORE_BEAT_FRIEND;
				case 133922101: return TextIDs.TEXT_MANUAL_BONUS1;
				case 133955893: return TextIDs.TEXT_MANUAL_BOOST1;
				case 135274879: return TextIDs.TEXT_BUFFS_HINT_BATTERY;
				case 135368165: return TextIDs.TEXT_ACHIEVEMENT_POINTS;
				case 135554667: return TextIDs.TEXT_SHOP_RECRUIT;
				case 136369022: return TextIDs.TEXT_SCORE_BETTER;
				case 136548794: return TextIDs.TEXT_BOT_DROPPER_SIMPLE;
				case 137162159: return TextIDs.TEXT_BOT_MSG_LEVELUP;
				case 138137761: return TextIDs.TEXT_BOT_NAME_AUTOLAND;
				case 138177413: return TextIDs.TEXT_BOT_SCORE;
				case 139422511: return TextIDs.TEXT_BOT_SELECT_RECHARGE;
				case 139944802: return TextIDs.TEXT_BOT_INVINCIBLE_DESC;
				case 140304354: return TextIDs.TEXT_BOT_INVINCIBLE_NEXT;
				case 140365759: return TextIDs.TEXT_BUFFS_SLOT_CANT_BUY;
				case 140612192: return TextIDs.TEXT_BOT_AUTOLAND_DESC;
				case 140615548: return TextIDs.TEXT_BOT_NAME_GREEN_AUTO;
				case 140971744: return TextIDs.TEXT_BOT_AUTOLAND_NEXT;
				case 141444736: return TextIDs.TEXT_TWITTER_POST_DUPLICATE;
				case 141551621: return TextIDs.TEXT_RESTORE_QUERY;
				case 142049913: return TextIDs.TEXT_MANUAL_CRYSTAL1;
				case 142144944: return TextIDs.TEXT_CREDITS_SOUND;
				case 142853942: return TextIDs.TEXT_MANUAL_CRYSTAL;
				case 143762684: return TextIDs.TEXT_STR_MENU_CONFIRM_RETURN_TO_MAIN;
				case 143834330: return TextIDs.TEXT_MOTHERSHIP_NAME_OUTBACK;
				case 144814059: return TextIDs.TEXT_BOT_NAME_RESURECTION;
				case 146361773: return TextIDs.TEXT_MANUAL_BOTSCORE;
				case 146445030: return TextIDs.TEXT_LB_HEADER_PROFILE;
				case 146735535: return TextIDs.TEXT_BUFFS_TUTE_PAY;
				case 146741603: return TextIDs.TEXT_MANUAL_BOTSNAKE;
				case 147270835: return TextIDs.TEXT_TWITTER_NO_ACCOUNTS;
				case 148178238: return TextIDs.TEXT_BOT_NAME_INSURANCE;
				case 148376878: return TextIDs.TEXT_RATE_APP_QUESTION;
				case 148408671: return TextIDs.TEXT_BUFFS_HINT_CHANGE;
				case 148577814: return TextIDs.TEXT_BOT_LIFE_SIMPLE;
				case 148957507: return TextIDs.TEXT_SCORE_ENCOURAGE;
				case 150074151: return TextIDs.TEXT_RESTORE_CURRENT_TITLE;
				case 150216158: return TextIDs.TEXT_STATS_LONGEST_TIME;
				case 150723508: return TextIDs.TEXT_MODE_NAME_RESCUE;
				case 151093012: return TextIDs.TEXT_BOT_NAME_SHOOTER;
				case 151264846: return TextIDs.TEXT_BOT_INTRO_SLEEPING;
				case 151730259: return TextIDs.TEXT_MENU_ACHIEVEMENTS;
				case 151836387: return TextIDs.TEXT_BOT_NAME_SWARM_BOOST;
				case 152589525: return TextIDs.TEXT_SHOP_BUYCRYSTALS;
				case 152743451: return TextIDs.TEXT_ACHIEVEMENT_TITLE;
				case 153053074: return TextIDs.TEXT_BOT_INSURANCE_SIMPLE;
				case 156746887: return TextIDs.TEXT_BOT_LIFE_USE;
				case 156891537: return TextIDs.TEXT_SHOP_BUYCOINS;
				case 156946014: return TextIDs.TEXT_EA_TOS;
				case 158210320: return TextIDs.TEXT_SCORE_REQUIRED;
				case 159254305: return TextIDs.TEXT_LANGUAGE_NAME_DUTCH;
				case 159880675: return TextIDs.TEXT_ACHI_TITLE_CATCHALL;
				case 160093160: return TextIDs.TEXT_PAGE_TITLE_MEMBERSCORE;
				// TEXT_NONE has a case of its own, so it is returned as an id rather than falling
				// through to -1.
				case 160133578: return TextIDs.TEXT_NONE;
				case 160205632: return TextIDs.TEXT_POST;
				case 160429388: return TextIDs.TEXT_BOT_NAME_COINS;
				case 160882399: return TextIDs.TEXT_GAME_TYPE_SCHOOL;
				case 160960772: return TextIDs.TEXT_LB_BUTTON_ACHIEVEMENTS;
				case 161371089: return TextIDs.TEXT_ACHI_DESC_CERTPILOT;
				case 162387394: return TextIDs.TEXT_LANGUAGE_NAME_ITALIAN;
				case 163834013: return TextIDs.TEXT_MOTHERSHIP_ORIGINAL;
				case 163850265: return TextIDs.TEXT_SHOP_CONFIRM_BUY_COINS;
				case 164182359: return TextIDs.TEXT_SHOP_BUYITEMS;
				case 164259024: return TextIDs.TEXT_BOT_INFO_ENERGY;
				case 164927614: return TextIDs.TEXT_MANUAL_RESCUE1;
				case 164927615: return TextIDs.TEXT_MANUAL_RESCUE2;
				case 164927616: return TextIDs.TEXT_MANUAL_RESCUE3;
				case 165456539: return TextIDs.TEXT_CONTINUE_LAST;
				case 165575425: return TextIDs.TEXT_TWITTER_POST_HIGHSCORE;
				case 166204734: return TextIDs.TEXT_LANGUAGE_NAME_ENGLISH;
				case 166228148: return TextIDs.TEXT_MANUAL_SPLITTER1;
				case 166807314: return TextIDs.TEXT_RANK_PROMOTED;
				case 167499790: return TextIDs.TEXT_RATE_APP_NO;
				case 167577461: return TextIDs.TEXT_ACCOLADE_TITLE_AVERAGE;
				case 168390070: return TextIDs.TEXT_GAME_TYPE_ONETOUCH;
				case 169013756: return TextIDs.TEXT_CONGRATS_NEW_HIGHSCORE;
				case 171384673: return TextIDs.TEXT_STATS_COINS;
				case 171678467: return TextIDs.TEXT_BOT_INSURANCE_USE;
				case 171685512: return TextIDs.TEXT_MANUAL_BOTTRAINER1;
				case 171685513: return TextIDs.TEXT_MANUAL_BOTTRAINER2;
				case 172004164: return TextIDs.TEXT_TIP_TITLE_CARRIER;
				case 172747816: return TextIDs.TEXT_MENU_OPTIONS;
				case 172870186: return TextIDs.TEXT_MANUAL_COINS1;
				case 172870187: return TextIDs.TEXT_MANUAL_COINS2;
				case 172870188: return TextIDs.TEXT_MANUAL_COINS3;
				case 172914258: return TextIDs.TEXT_FACEBOOK_POST_FAILED;
				case 173303368: return TextIDs.TEXT_GAME_TYPE_ASTEROIDS;
				case 173430378: return TextIDs.TEXT_ACHI_DESC_LAND100;
				case 173671292: return TextIDs.TEXT_GAME_TYPE_SNAKES;
				case 174383825: return TextIDs.TEXT_PAGE_TITLE_MEMBER_EDIT;
				case 174399980: return TextIDs.TEXT_BOT_INTRO_GIRL;
				case 174898124: return TextIDs.TEXT_MOTHERSHIP_NAME_SPACE_STATION;
				case 174990663: return TextIDs.TEXT_BOT_INSURANCE_DESC;
				case 175161272: return TextIDs.TEXT_SHOP_LOADING_FAILED;
				case 175350215: return TextIDs.TEXT_BOT_INSURANCE_NEXT;
				case 175686323: return TextIDs.TEXT_APP_TITLE;
				case 175714629: return TextIDs.TEXT_SHOP_CONFIRM_BUY_MONEY;
				case 175865707: return TextIDs.TEXT_STR_INTERRUPT_MUSIC;
				case 176024815: return TextIDs.TEXT_GAME_LEADERBOARDS;
				case 176849293: return TextIDs.TEXT_BOT_CRITICAL_SCORE;
				case 177764450: return TextIDs.TEXT_MANUAL_INFINITE1_NOXBOXLIVE;
				case 177876772: return TextIDs.TEXT_STRING_UPLOAD_FAILED;
				case 178979532: return TextIDs.TEXT_BOT_NAME_SCORE;
				case 179435966: return TextIDs.TEXT_GAME_CONTINUE;
				case 180144531: return TextIDs.TEXT_BOT_LIFE;
				case 180395105: return TextIDs.TEXT_STRING_UPDATE_AVAILABLE;
				case 181239113: return TextIDs.TEXT_BOT_SNAKES_USE;
				case 181264640: return TextIDs.TEXT_BOT_SPLITTER;
				case 182087209: return TextIDs.TEXT_ACHI_DESC_LAND10;
				case 182158426: return TextIDs.TEXT_TIP_TITLE_SHOOTER;
				case 183158513: return TextIDs.TEXT_SHOP_CANT_BUY;
				case 183254138: return TextIDs.TEXT_STRING_UPDATE_GAME;
				case 183454704: return TextIDs.TEXT_BUFFS_INTRO;
				case 184357704: return TextIDs.TEXT_BOT_MSG_NOBATTERY;
				case 184822229: return TextIDs.TEXT_LB_BUTTON_GLOBAL_SCORES;
				case 184976250: return TextIDs.TEXT_SHOP_BUYBATTERIES;
				case 185863005: return TextIDs.TEXT_LANGUAGE_CHANGE;
				case 186247849: return TextIDs.TEXT_BOT_RESURECTION_USE;
				case 186598899: return TextIDs.TEXT_ENCOUNTER_BONUS;
				case 186941300: return TextIDs.TEXT_BOT_LEVEL_UP;
				case 187104629: return TextIDs.TEXT_MODE_NAME_SCHOOL;
				case 188264958: return TextIDs.TEXT_ACHI_DESC_ZINGER;
				case 188269727: return TextIDs.TEXT_MOTHERSHIP_UNLOCKED;
				case 188431937: return TextIDs.TEXT_BOT_FAST_YELLOW;
				case 188780652: return TextIDs.TEXT_STATS_HIGHEST_SCORE;
				case 189934817: return TextIDs.TEXT_STATS_SCORE;
				case 190101133: return TextIDs.TEXT_RESTORE_DEVICE;
				case 190580706: return TextIDs.TEXT_MENU_VERSION;
				case 190583915: return TextIDs.TEXT_NOT_ENOUGH_FREE_SPACE;
				case 190615691: return TextIDs.TEXT_MENU_OK_SMALL;
				case 191341607: return TextIDs.TEXT_STATS_TITLE;
				case 191464893: return TextIDs.TEXT_MOTHERSHIP_NAME_ORIGINAL;
				case 192922963: return TextIDs.TEXT_MOTHERSHIP_TITANIUM;
				case 193455503: return TextIDs.TEXT_LOG_OUT_CONFIRM;
				case 193889843: return TextIDs.TEXT_MANUAL_HARDCORE;
				case 194041545: return TextIDs.TEXT_STATS_GRAPH_TITLE;
				case 194266766: return TextIDs.TEXT_ENCOUNTER_BOSS;
				case 194940404: return TextIDs.TEXT_SCHOOL_COMPLETE;
				case 194992515: return TextIDs.TEXT_TIP_TITLE_BONUS;
				case 194993539: return TextIDs.TEXT_TIP_TITLE_BOOST;
				case 195188736: return TextIDs.TEXT_ACHI_TITLE_LAND10;
				case 195212986: return TextIDs.TEXT_BOT_SELECT_MORE_DESC;
				case 196319942: return TextIDs.TEXT_BUFFS_TITLE;
				case 196382597: return TextIDs.TEXT_SWITCHUSER;
				case 197074960: return TextIDs.TEXT_SHOP_BATTERYS;
				case 197473012: return TextIDs.TEXT_TIP_TITLE_DRONE;
				case 198870653: return TextIDs.TEXT_MOTHERSHIP_NAME_HAWAII;
				case 199335606: return TextIDs.TEXT_BOT_CRITICAL_SCORE_DESC;
				case 199455014: return TextIDs.TEXT_LB_NEXT;
				case 199695158: return TextIDs.TEXT_BOT_CRITICAL_SCORE_NEXT;
				case 199893522: return TextIDs.TEXT_MODE_NAME_SNAKES;
				case 199969937: return TextIDs.TEXT_BOT_MSG_FULL;
				case 200049475: return TextIDs.TEXT_FACEBOOK_FAIL_USER_INFO;
				case 200955520: return TextIDs.TEXT_BOT_XP_USE;
				case 201366485: return TextIDs.TEXT_ACHI_TITLE_ZINGER;
				case 201763833: return TextIDs.TEXT_ACHI_TITLE_CERTPILOT;
				case 202610464: return TextIDs.TEXT_ACHI_TITLE_PROCRASTINATE;
				case 202659524: return TextIDs.TEXT_MOTHERSHIP_STAR_WALKER;
				case 202811637: return TextIDs.TEXT_BOT_SNAKES_SIMPLE;
				case 203615264: return TextIDs.TEXT_CREDITS_ARTISTS;
				case 204389179: return TextIDs.TEXT_CREDITS_ART_DIR;
				case 204876998: return TextIDs.TEXT_FACEBOOK_MESSAGE_POSTED;
				case 206281540: return TextIDs.TEXT_LB_STAT_ACHIEVEMENT_POINTS;
				case 206924659: return TextIDs.TEXT_GAME_MSG_EXTRA_LIFE;
				case 207283651: return TextIDs.TEXT_BOT_HARDCORE;
				case 208395057: return TextIDs.TEXT_BOT_INFO_NEXT_LEVEL;
				case 208405640: return TextIDs.TEXT_LB_STAT_BOTS_OWNED;
				case 208676989: return TextIDs.TEXT_ACHI_DESC_POINTY1;
				case 208676990: return TextIDs.TEXT_ACHI_DESC_POINTY2;
				case 208676991: return TextIDs.TEXT_ACHI_DESC_POINTY3;
				case 208770688: return TextIDs.TEXT_GAME_TYPE_STARDUST;
				case 208807071: return TextIDs.TEXT_GAME_NAME;
				case 209167019: return TextIDs.TEXT_MANUAL_INSURANCE;
				case 209335085: return TextIDs.TEXT_MOTHERSHIP_NAME_STAR_WALKER;
				case 210072506: return TextIDs.TEXT_UPDATE_PROMPT_UPDATE;
				case 210135891: return TextIDs.TEXT_BOT_FAST_YELLOW_USE;
				case 210425338: return TextIDs.TEXT_MENU_NO;
				case 210425367: return TextIDs.TEXT_MENU_OK;
				case 210483636: return TextIDs.TEXT_ACHI_DESC_PROFPILOT;
				case 210656879: return TextIDs.TEXT_BOT_NEXT_ENERGY;
				case 210824428: return TextIDs.TEXT_MOTHERSHIP_NAME_ASTRAL_QUEEN;
				case 210986287: return TextIDs.TEXT_STRING_UPDATE_NOW;
				case 211393450: return TextIDs.TEXT_MODE_NAME_SPLITTER;
				case 211832165: return TextIDs.TEXT_BOT_INTRO_CRYSTAL_REPEAT;
				case 211997026: return TextIDs.TEXT_RANK_TOP_PERCENT;
				case 212320351: return TextIDs.TEXT_GAME_MSG_NEW_SHIP;
				case 212712195: return TextIDs.TEXT_MOTHERSHIP_PYGAR_7;
				case 212800092: return TextIDs.TEXT_STR_BUY_FULL_GAME;
				case 213220118: return TextIDs.TEXT_MANUAL_CARRIER1;
				case 215102734: return TextIDs.TEXT_TIP_TITLE_SNAKE;
				case 215381280: return TextIDs.TEXT_MOTHERSHIP_NAME_ANGLER;
				case 216132228: return TextIDs.TEXT_MANUAL_AUTO1;
				case 216559536: return TextIDs.TEXT_TIME_MINUTES;
				case 217096225: return TextIDs.TEXT_MANUAL_BONUS;
				case 217097249: return TextIDs.TEXT_MANUAL_BOOST;
				case 217102659: return TextIDs.TEXT_MANUAL_BOTS1;
				case 217102660: return TextIDs.TEXT_MANUAL_BOTS2;
				case 217865281: return TextIDs.TEXT_CONTINUE_CANT_BUY;
				case 218384445: return TextIDs.TEXT_MANUAL_CRIT1;
				case 218422858: return TextIDs.TEXT_EA_PP;
				case 218450528: return TextIDs.TEXT_STATS_REQUIRE_LOGIN;
				case 219305666: return TextIDs.TEXT_BOT_SELECT_TITLE;
				case 220430061: return TextIDs.TEXT_GAME_MSG_POINTS;
				case 220553843: return TextIDs.TEXT_MOTHERSHIP_NAME_TITANIUM;
				case 220556324: return TextIDs.TEXT_SHOP_BUYBOTS;
				case 220649800: return TextIDs.TEXT_MOTHERSHIP_UNLOCK;
				case 221056738: return TextIDs.TEXT_BUFFS_HINT_UNEQUIP;
				case 221149260: return TextIDs.TEXT_BOT_RESURECTION_SIMPLE;
				case 221342169: return TextIDs.TEXT_MANUAL_FAST1;
				case 221342170: return TextIDs.TEXT_MANUAL_FAST2;
				case 221579624: return TextIDs.TEXT_ACHI_DESC_MAXALL;
				case 221755807: return TextIDs.TEXT_RANK_YOU;
				case 221825649: return TextIDs.TEXT_LB_BUTTON_STATS;
				case 222797677: return TextIDs.TEXT_ACCOLADE_TITLE_NEW_ACHI;
				case 222836166: return TextIDs.TEXT_ACCOLADE_TITLE_NEW_BEST;
				case 222931535: return TextIDs.TEXT_SCHOOL_ALL;
				case 222949809: return TextIDs.TEXT_SCHOOL_RED;
				case 223036343: return TextIDs.TEXT_ACHI_DESC_FAROUT;
				case 223076215: return TextIDs.TEXT_RESTORE_OK;
				case 223850004: return TextIDs.TEXT_MANUAL_HELP1;
				case 223850005: return TextIDs.TEXT_MANUAL_HELP2;
				case 223850006: return TextIDs.TEXT_MANUAL_HELP3;
				case 225385982: return TextIDs.TEXT_STATS_GAMES_PLAYED;
				case 225403746: return TextIDs.TEXT_BOT_FAST_YELLOW_DESC;
				case 225404835: return TextIDs.TEXT_MODE_NAME_STARDUST;
				case 225559235: return TextIDs.TEXT_RESTORE_SELECT;
				case 225763298: return TextIDs.TEXT_BOT_FAST_YELLOW_NEXT;
				case 226928438: return TextIDs.TEXT_SHOP_DISABLED;
				case 228429875: return TextIDs.TEXT_SHOP_HELP_CRYSTALS;
				case 228604242: return TextIDs.TEXT_MANUAL_LEVEL;
				case 228730539: return TextIDs.TEXT_MANUAL_LIFE1;
				case 228747997: return TextIDs.TEXT_MANUAL_LIVES;
				case 229584649: return TextIDs.TEXT_SHOP_HELP_BATTERIES;
				case 229827171: return TextIDs.TEXT_CREDITS_MARKETING;
				case 229886681: return TextIDs.TEXT_BOT_INTRO_BATTERY_STORE;
				case 229938749: return TextIDs.TEXT_BOT_INTRO_FRIENDS;
				case 230070660: return TextIDs.TEXT_BUFFS_BOT_NOT_AVALIABLE;
				case 230129938: return TextIDs.TEXT_MANUAL_MODES;
				case 230357288: return TextIDs.TEXT_UNABLE_TO_CONNECT;
				case 230472831: return TextIDs.TEXT_MODE_UNLOCKED;
				case 231260299: return TextIDs.TEXT_STATS_LAST_SCORE;
				case 231722827: return TextIDs.TEXT_BUFFS_SLOT_EQUIP;
				case 233202073: return TextIDs.TEXT_MANUAL_PATH2;
				case 233203544: return TextIDs.TEXT_MANUAL_PAUSE;
				case 233561387: return TextIDs.TEXT_MANUAL_SCHOOL;
				case 233815856: return TextIDs.TEXT_MANUAL_SCORE1;
				case 233815857: return TextIDs.TEXT_MANUAL_SCORE2;
				case 234021221: return TextIDs.TEXT_BOT_AUTOLAND_USE;
				case 234044768: return TextIDs.TEXT_BOT_SCORE_USE;
				case 234681151: return TextIDs.TEXT_ACHI_TITLE_MAXALL;
				case 235294763: return TextIDs.TEXT_MOTHERSHIP_NAME_GAMMA;
				case 235435808: return TextIDs.TEXT_GAME_MSG_SUCCESS;
				case 236137870: return TextIDs.TEXT_ACHI_TITLE_FAROUT;
				case 236826614: return TextIDs.TEXT_MANUAL_SCORE;
				case 236999713: return TextIDs.TEXT_MANUAL_SHIPS;
				case 237421934: return TextIDs.TEXT_MANUAL_STAGE;
				case 237530116: return TextIDs.TEXT_MANUAL_SWARM;
				case 238082121: return TextIDs.TEXT_MANUAL_LEVEL1;
				case 239750270: return TextIDs.TEXT_ACHI_DESC_FOURTH;
				case 240436123: return TextIDs.TEXT_ACHI_DESC_EDGE;
				case 240541682: return TextIDs.TEXT_TIP_DESC_SPLITTER;
				case 241176800: return TextIDs.TEXT_BOT_SWARM_BOOST_DESC;
				case 241314584: return TextIDs.TEXT_MANUAL_BOTRESURRECTION1;
				case 241314585: return TextIDs.TEXT_MANUAL_BOTRESURRECTION2;
				case 241526704: return TextIDs.TEXT_CREDITS_QA_TESTERS;
				case 241536352: return TextIDs.TEXT_BOT_SWARM_BOOST_NEXT;
				case 242582666: return TextIDs.TEXT_MANUAL_DROPPER1;
				case 242826036: return TextIDs.TEXT_MANUAL_LIVES1;
				case 242909325: return TextIDs.TEXT_SHOP_ALL_BOTS_PURCHASED;
				case 243680128: return TextIDs.TEXT_MANUAL_INVINC1;
				case 244597465: return TextIDs.TEXT_ACHI_TITLE_FULLSCREEN;
				case 245018685: return TextIDs.TEXT_MENU_ABOUT;
				case 245388783: return TextIDs.TEXT_MOTHERSHIP_NAME_ORION;
				case 245896801: return TextIDs.TEXT_RANK_SCORE;
				case 246044934: return TextIDs.TEXT_LB_STAT_LONGEST_GAME;
				case 246350280: return TextIDs.TEXT_MANUAL_SNAKES;
				case 247056755: return TextIDs.TEXT_BOT_FAST_YELLOW_SIMPLE;
				case 247466081: return TextIDs.TEXT_UPDATE_PROMPT_AVAILABLE;
				case 247941735: return TextIDs.TEXT_CREDITS_PROGRAMMERS;
				case 248062057: return TextIDs.TEXT_MOTHERSHIP_HAWAII;
				case 248616190: return TextIDs.TEXT_MANUAL_SNAKES1;
				case 248831118: return TextIDs.TEXT_MOTHERSHIP_NAME_ROBOT;
				case 250021227: return TextIDs.TEXT_ACHI_DESC_MYWORD;
				case 250333945: return TextIDs.TEXT_BOT_NAME_CRITICAL_SCORE;
				case 250335710: return TextIDs.TEXT_RANK_NAME_BEGINNER;
				case 250475837: return TextIDs.TEXT_MODE_PRICE;
				case 250876380: return TextIDs.TEXT_ACHI_TITLE_PROFPILOT;
				case 251259978: return TextIDs.TEXT_BOT_DROPPER_DESC;
				case 251564375: return TextIDs.TEXT_MANUAL_LANDING1;
				case 251592867: return TextIDs.TEXT_ACHI_TITLE_LAND1000;
				case 251597959: return TextIDs.TEXT_CONTINUE_REMAINING;
				case 251619530: return TextIDs.TEXT_BOT_DROPPER_NEXT;
				case 252266015: return TextIDs.TEXT_FACEBOOK_REQUIRE_LOGIN;
				case 252568996: return TextIDs.TEXT_SHOP_CONFIRM_RECRUIT_COINS;
				case 252579996: return TextIDs.TEXT_GAME_TYPE_INFINITE;
				case 252603663: return TextIDs.TEXT_TIP_TITLE_SPLITTER;
				case 252851797: return TextIDs.TEXT_ACHI_TITLE_FOURTH;
				case 252871393: return TextIDs.TEXT_SHOP_PROCESSING_PURCHASE;
				case 253461416: return TextIDs.TEXT_MANUAL_STAGE1;
				case 253501574: return TextIDs.TEXT_MODE_SCORE;
				case 254697349: return TextIDs.TEXT_LEADERBOARDS_REQUIRE_LOGIN;
				case 254936279: return TextIDs.TEXT_LB_HEADER_ACHIEVEMENTS;
				case 256100173: return TextIDs.TEXT_MANUAL_HOWPLAY;
				case 257031422: return TextIDs.TEXT_MANUAL_SWARM1;
				case 258521883: return TextIDs.TEXT_MENU_LOGIN;
				case 259242180: return TextIDs.TEXT_ACCOLADE_TITLE_BEST_IN;
				case 259936483: return TextIDs.TEXT_MENU_MUSIC;
				case 260366354: return TextIDs.TEXT_STATS_COINS_EARNED;
				case 260642374: return TextIDs.TEXT_MODE_CONFIRM_BUY;
				case 260881088: return TextIDs.TEXT_EA_EULA;
				case 260941393: return TextIDs.TEXT_MODE_LOADING;
				case 260943080: return TextIDs.TEXT_MENU_CANCEL;
				case 261470183: return TextIDs.TEXT_ACHIEVEMENT_NAME_9002;
				case 261470184: return TextIDs.TEXT_ACHIEVEMENT_NAME_9003;
				case 261470186: return TextIDs.TEXT_ACHIEVEMENT_NAME_9005;
				case 261470215: return TextIDs.TEXT_ACHIEVEMENT_NAME_9011;
				case 261470247: return TextIDs.TEXT_ACHIEVEMENT_NAME_9020;
				case 261470248: return TextIDs.TEXT_ACHIEVEMENT_NAME_9021;
				case 261470280: return TextIDs.TEXT_ACHIEVEMENT_NAME_9030;
				case 261470281: return TextIDs.TEXT_ACHIEVEMENT_NAME_9031;
				case 261470347: return TextIDs.TEXT_ACHIEVEMENT_NAME_9051;
				case 261470348: return TextIDs.TEXT_ACHIEVEMENT_NAME_9052;
				case 261470349: return TextIDs.TEXT_ACHIEVEMENT_NAME_9053;
				case 261471273: return TextIDs.TEXT_ACHIEVEMENT_NAME_9103;
				case 261472359: return TextIDs.TEXT_ACHIEVEMENT_NAME_9200;
				case 261472360: return TextIDs.TEXT_ACHIEVEMENT_NAME_9201;
				case 261473448: return TextIDs.TEXT_ACHIEVEMENT_NAME_9300;
				case 261474537: return TextIDs.TEXT_ACHIEVEMENT_NAME_9400;
				case 261474538: return TextIDs.TEXT_ACHIEVEMENT_NAME_9401;
				case 261479986: return TextIDs.TEXT_ACHIEVEMENT_NAME_9904;
				case 261479987: return TextIDs.TEXT_ACHIEVEMENT_NAME_9905;
				case 261592948: return TextIDs.TEXT_CREDITS_LEAD;
				case 261670076: return TextIDs.TEXT_MENU_CREDITS;
				case 261828726: return TextIDs.TEXT_TWITTER_POSTING;
				case 262193324: return TextIDs.TEXT_CONFIRM_EXIT_GAME;
				case 262234182: return TextIDs.TEXT_CREDITS_TECH_DIR;
				case 262729335: return TextIDs.TEXT_SHOP_LOADING;
				case 262730001: return TextIDs.TEXT_BOT_RESURECTION;
				case 263122754: return TextIDs.TEXT_ACHI_TITLE_MYWORD;
				case 263555534: return TextIDs.TEXT_MOTHERSHIP_HINT_SELECT;
				case 263567079: return TextIDs.TEXT_CONTINUE_INTRO;
				case 264225130: return TextIDs.TEXT_ACHI_DESC_FULLSCREEN;
				case 264562742: return TextIDs.TEXT_BOT_INFO_NEXT_MAX;
				case 264572684: return TextIDs.TEXT_MOTHERSHIP_ANGLER;
				case 264756932: return TextIDs.TEXT_BOT_SELECT_HINT_SCROLL;
				case 264849324: return TextIDs.TEXT_BOT_INVINCIBLE;
				case 265290981: return TextIDs.TEXT_MENU_RESET;
				case 265292504: return TextIDs.TEXT_MENU_RETRY;
				case 265637993: return TextIDs.TEXT_MOTHERSHIP_MAGELLAN;
				case 265939061: return TextIDs.TEXT_ORIGIN_INFO_LOG_IN;
				case 267127368: return TextIDs.TEXT_STATS_SHIPS_LANDED;
				case 267840386: return TextIDs.TEXT_LANGUAGE_NAME_CHINESE;
				case 269214143: return TextIDs.TEXT_MODE_NAME_INFINITE;
				case 270305831: return TextIDs.TEXT_MANUAL_BATTERY;
				case 271483926: return TextIDs.TEXT_TIME_HOURS;
				case 271885346: return TextIDs.TEXT_MANUAL_INFINITE;
				case 271999790: return TextIDs.TEXT_CONTINUE_PRICE;
				case 273095178: return TextIDs.TEXT_BUFFS_TUTE_CONTINUE;
				case 273631846: return TextIDs.TEXT_BOT_NAME_XP;
				case 273775575: return TextIDs.TEXT_MENU_RESTORE_PROFILE;
				case 273965637: return TextIDs.TEXT_GAME_TYPE_BLITZ;
				case 274170948: return TextIDs.TEXT_BOT_CRITICAL_SCORE_SIMPLE;
				case 274345950: return TextIDs.TEXT_UPDATE_PROMPT_LATER;
				case 274593582: return TextIDs.TEXT_ACHI_TITLE_POINTY1;
				case 274593583: return TextIDs.TEXT_ACHI_TITLE_POINTY2;
				case 274593584: return TextIDs.TEXT_ACHI_TITLE_POINTY3;
				case 275355320: return TextIDs.TEXT_HELP_AND_ABOUT;

				// Any hash without a case falls through to the -1 below.
				default:
					break;
			}

			// The failure value is -1, the same number as NO_ID and NO_BOT.
			return -1;
		}

		/// <summary>
		/// Maps a TextIDs value to its symbolic name as a string, the reverse direction of
		/// getStrID, and returns an empty string for any value without a case. Case labels must be
		/// compile-time constants, so every TextIDs member used here is a constant.
		/// </summary>
		public static string getStrName(int id)
		{
			switch (id)
			{
				case TextIDs.TEXT_256M_PHONE_MSG:
					return "TEXT_256M_PHONE_MSG";
				case TextIDs.TEXT_ACCOLADE_TITLE_AVERAGE:
					return "TEXT_ACCOLADE_TITLE_AVERAGE";
				case TextIDs.TEXT_ACCOLADE_TITLE_BEST_IN:
					return "TEXT_ACCOLADE_TITLE_BEST_IN";
				case TextIDs.TEXT_ACCOLADE_TITLE_LONGEST:
					return "TEXT_ACCOLADE_TITLE_LONGEST";
				case TextIDs.TEXT_ACCOLADE_TITLE_NEW_ACHI:
					return "TEXT_ACCOLADE_TITLE_NEW_ACHI";
				case TextIDs.TEXT_ACCOLADE_TITLE_NEW_BEST:
					return "TEXT_ACCOLADE_TITLE_NEW_BEST";
				case TextIDs.TEXT_ACHI_DESC_CATCHALL:
					return "TEXT_ACHI_DESC_CATCHALL";
				case TextIDs.TEXT_ACHI_DESC_CERTPILOT:
					return "TEXT_ACHI_DESC_CERTPILOT";
				case TextIDs.TEXT_ACHI_DESC_EDGE:
					return "TEXT_ACHI_DESC_EDGE";
				case TextIDs.TEXT_ACHI_DESC_EXPLORER:
					return "TEXT_ACHI_DESC_EXPLORER";
				case TextIDs.TEXT_ACHI_DESC_EXPPILOT:
					return "TEXT_ACHI_DESC_EXPPILOT";
				case TextIDs.TEXT_ACHI_DESC_FAROUT:
					return "TEXT_ACHI_DESC_FAROUT";
				case TextIDs.TEXT_ACHI_DESC_FOURTH:
					return "TEXT_ACHI_DESC_FOURTH";
				case TextIDs.TEXT_ACHI_DESC_FULLSCREEN:
					return "TEXT_ACHI_DESC_FULLSCREEN";
				case TextIDs.TEXT_ACHI_DESC_HIPCAT:
					return "TEXT_ACHI_DESC_HIPCAT";
				case TextIDs.TEXT_ACHI_DESC_LAND10:
					return "TEXT_ACHI_DESC_LAND10";
				case TextIDs.TEXT_ACHI_DESC_LAND100:
					return "TEXT_ACHI_DESC_LAND100";
				case TextIDs.TEXT_ACHI_DESC_LAND1000:
					return "TEXT_ACHI_DESC_LAND1000";
				case TextIDs.TEXT_ACHI_DESC_LAND10000:
					return "TEXT_ACHI_DESC_LAND10000";
				case TextIDs.TEXT_ACHI_DESC_MALTRUNWAY1:
					return "TEXT_ACHI_DESC_MALTRUNWAY1";
				case TextIDs.TEXT_ACHI_DESC_MALTRUNWAY2:
					return "TEXT_ACHI_DESC_MALTRUNWAY2";
				case TextIDs.TEXT_ACHI_DESC_MALTRUNWAY3:
					return "TEXT_ACHI_DESC_MALTRUNWAY3";
				case TextIDs.TEXT_ACHI_DESC_MASTPILOT:
					return "TEXT_ACHI_DESC_MASTPILOT";
				case TextIDs.TEXT_ACHI_DESC_MAXALL:
					return "TEXT_ACHI_DESC_MAXALL";
				case TextIDs.TEXT_ACHI_DESC_MYWORD:
					return "TEXT_ACHI_DESC_MYWORD";
				case TextIDs.TEXT_ACHI_DESC_POINTY1:
					return "TEXT_ACHI_DESC_POINTY1";
				case TextIDs.TEXT_ACHI_DESC_POINTY2:
					return "TEXT_ACHI_DESC_POINTY2";
				case TextIDs.TEXT_ACHI_DESC_POINTY3:
					return "TEXT_ACHI_DESC_POINTY3";
				case TextIDs.TEXT_ACHI_DESC_PROCRASTINATE:
					return "TEXT_ACHI_DESC_PROCRASTINATE";
				case TextIDs.TEXT_ACHI_DESC_PROFPILOT:
					return "TEXT_ACHI_DESC_PROFPILOT";
				case TextIDs.TEXT_ACHI_DESC_ZINGER:
					return "TEXT_ACHI_DESC_ZINGER";
				case TextIDs.TEXT_ACHI_TITLE_CATCHALL:
					return "TEXT_ACHI_TITLE_CATCHALL";
				case TextIDs.TEXT_ACHI_TITLE_CERTPILOT:
					return "TEXT_ACHI_TITLE_CERTPILOT";
				case TextIDs.TEXT_ACHI_TITLE_EDGE:
					return "TEXT_ACHI_TITLE_EDGE";
				case TextIDs.TEXT_ACHI_TITLE_EXPLORER:
					return "TEXT_ACHI_TITLE_EXPLORER";
				case TextIDs.TEXT_ACHI_TITLE_EXPPILOT:
					return "TEXT_ACHI_TITLE_EXPPILOT";
				case TextIDs.TEXT_ACHI_TITLE_FAROUT:
					return "TEXT_ACHI_TITLE_FAROUT";
				case TextIDs.TEXT_ACHI_TITLE_FOURTH:
					return "TEXT_ACHI_TITLE_FOURTH";
				case TextIDs.TEXT_ACHI_TITLE_FULLSCREEN:
					return "TEXT_ACHI_TITLE_FULLSCREEN";
				case TextIDs.TEXT_ACHI_TITLE_HIPCAT:
					return "TEXT_ACHI_TITLE_HIPCAT";
				case TextIDs.TEXT_ACHI_TITLE_LAND10:
					return "TEXT_ACHI_TITLE_LAND10";
				case TextIDs.TEXT_ACHI_TITLE_LAND100:
					return "TEXT_ACHI_TITLE_LAND100";
				case TextIDs.TEXT_ACHI_TITLE_LAND1000:
					return "TEXT_ACHI_TITLE_LAND1000";
				case TextIDs.TEXT_ACHI_TITLE_LAND10000:
					return "TEXT_ACHI_TITLE_LAND10000";
				case TextIDs.TEXT_ACHI_TITLE_MALTRUNWAY1:
					return "TEXT_ACHI_TITLE_MALTRUNWAY1";
				case TextIDs.TEXT_ACHI_TITLE_MALTRUNWAY2:
					return "TEXT_ACHI_TITLE_MALTRUNWAY2";
				case TextIDs.TEXT_ACHI_TITLE_MALTRUNWAY3:
					return "TEXT_ACHI_TITLE_MALTRUNWAY3";
				case TextIDs.TEXT_ACHI_TITLE_MASTPILOT:
					return "TEXT_ACHI_TITLE_MASTPILOT";
				case TextIDs.TEXT_ACHI_TITLE_MAXALL:
					return "TEXT_ACHI_TITLE_MAXALL";
				case TextIDs.TEXT_ACHI_TITLE_MYWORD:
					return "TEXT_ACHI_TITLE_MYWORD";
				case TextIDs.TEXT_ACHI_TITLE_POINTY1:
					return "TEXT_ACHI_TITLE_POINTY1";
				case TextIDs.TEXT_ACHI_TITLE_POINTY2:
					return "TEXT_ACHI_TITLE_POINTY2";
				case TextIDs.TEXT_ACHI_TITLE_POINTY3:
					return "TEXT_ACHI_TITLE_POINTY3";
				case TextIDs.TEXT_ACHI_TITLE_PROCRASTINATE:
					return "TEXT_ACHI_TITLE_PROCRASTINATE";
				case TextIDs.TEXT_ACHI_TITLE_PROFPILOT:
					return "TEXT_ACHI_TITLE_PROFPILOT";
				case TextIDs.TEXT_ACHI_TITLE_ZINGER:
					return "TEXT_ACHI_TITLE_ZINGER";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9002:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9002";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9003:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9003";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9005:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9005";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9011:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9011";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9020:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9020";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9021:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9021";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9030:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9030";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9031:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9031";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9051:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9051";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9052:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9052";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9053:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9053";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9103:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9103";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9200:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9200";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9201:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9201";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9300:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9300";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9400:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9400";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9401:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9401";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9904:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9904";
				case TextIDs.TEXT_ACHIEVEMENT_DESCRIPTION_9905:
					return "TEXT_ACHIEVEMENT_DESCRIPTION_9905";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9002:
					return "TEXT_ACHIEVEMENT_NAME_9002";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9003:
					return "TEXT_ACHIEVEMENT_NAME_9003";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9005:
					return "TEXT_ACHIEVEMENT_NAME_9005";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9011:
					return "TEXT_ACHIEVEMENT_NAME_9011";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9020:
					return "TEXT_ACHIEVEMENT_NAME_9020";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9021:
					return "TEXT_ACHIEVEMENT_NAME_9021";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9030:
					return "TEXT_ACHIEVEMENT_NAME_9030";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9031:
					return "TEXT_ACHIEVEMENT_NAME_9031";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9051:
					return "TEXT_ACHIEVEMENT_NAME_9051";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9052:
					return "TEXT_ACHIEVEMENT_NAME_9052";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9053:
					return "TEXT_ACHIEVEMENT_NAME_9053";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9103:
					return "TEXT_ACHIEVEMENT_NAME_9103";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9200:
					return "TEXT_ACHIEVEMENT_NAME_9200";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9201:
					return "TEXT_ACHIEVEMENT_NAME_9201";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9300:
					return "TEXT_ACHIEVEMENT_NAME_9300";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9400:
					return "TEXT_ACHIEVEMENT_NAME_9400";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9401:
					return "TEXT_ACHIEVEMENT_NAME_9401";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9904:
					return "TEXT_ACHIEVEMENT_NAME_9904";
				case TextIDs.TEXT_ACHIEVEMENT_NAME_9905:
					return "TEXT_ACHIEVEMENT_NAME_9905";
				case TextIDs.TEXT_ACHIEVEMENT_POINTS:
					return "TEXT_ACHIEVEMENT_POINTS";
				case TextIDs.TEXT_ACHIEVEMENT_POINTS_SHORT:
					return "TEXT_ACHIEVEMENT_POINTS_SHORT";
				case TextIDs.TEXT_ACHIEVEMENT_TITLE:
					return "TEXT_ACHIEVEMENT_TITLE";
				case TextIDs.TEXT_ACHIEVEMENTS:
					return "TEXT_ACHIEVEMENTS";
				case TextIDs.TEXT_APP_TITLE:
					return "TEXT_APP_TITLE";
				case TextIDs.TEXT_BACKUP_ACTIVE:
					return "TEXT_BACKUP_ACTIVE";
				case TextIDs.TEXT_BACKUP_CONFIRM:
					return "TEXT_BACKUP_CONFIRM";
				case TextIDs.TEXT_BACKUP_FAILED:
					return "TEXT_BACKUP_FAILED";
				case TextIDs.TEXT_BACKUP_SUCCESS:
					return "TEXT_BACKUP_SUCCESS";
				case TextIDs.TEXT_BOT_AUTOLAND:
					return "TEXT_BOT_AUTOLAND";
				case TextIDs.TEXT_BOT_AUTOLAND_DESC:
					return "TEXT_BOT_AUTOLAND_DESC";
				case TextIDs.TEXT_BOT_AUTOLAND_NEXT:
					return "TEXT_BOT_AUTOLAND_NEXT";
				case TextIDs.TEXT_BOT_AUTOLAND_SIMPLE:
					return "TEXT_BOT_AUTOLAND_SIMPLE";
				case TextIDs.TEXT_BOT_AUTOLAND_USE:
					return "TEXT_BOT_AUTOLAND_USE";
				case TextIDs.TEXT_BOT_COINS:
					return "TEXT_BOT_COINS";
				case TextIDs.TEXT_BOT_COINS_DESC:
					return "TEXT_BOT_COINS_DESC";
				case TextIDs.TEXT_BOT_COINS_NEXT:
					return "TEXT_BOT_COINS_NEXT";
				case TextIDs.TEXT_BOT_COINS_SIMPLE:
					return "TEXT_BOT_COINS_SIMPLE";
				case TextIDs.TEXT_BOT_COINS_USE:
					return "TEXT_BOT_COINS_USE";
				case TextIDs.TEXT_BOT_CRITICAL_SCORE:
					return "TEXT_BOT_CRITICAL_SCORE";
				case TextIDs.TEXT_BOT_CRITICAL_SCORE_DESC:
					return "TEXT_BOT_CRITICAL_SCORE_DESC";
				case TextIDs.TEXT_BOT_CRITICAL_SCORE_NEXT:
					return "TEXT_BOT_CRITICAL_SCORE_NEXT";
				case TextIDs.TEXT_BOT_CRITICAL_SCORE_SIMPLE:
					return "TEXT_BOT_CRITICAL_SCORE_SIMPLE";
				case TextIDs.TEXT_BOT_CRITICAL_SCORE_USE:
					return "TEXT_BOT_CRITICAL_SCORE_USE";
				case TextIDs.TEXT_BOT_DROPPER:
					return "TEXT_BOT_DROPPER";
				case TextIDs.TEXT_BOT_DROPPER_DESC:
					return "TEXT_BOT_DROPPER_DESC";
				case TextIDs.TEXT_BOT_DROPPER_NEXT:
					return "TEXT_BOT_DROPPER_NEXT";
				case TextIDs.TEXT_BOT_DROPPER_SIMPLE:
					return "TEXT_BOT_DROPPER_SIMPLE";
				case TextIDs.TEXT_BOT_DROPPER_USE:
					return "TEXT_BOT_DROPPER_USE";
				case TextIDs.TEXT_BOT_FAST_YELLOW:
					return "TEXT_BOT_FAST_YELLOW";
				case TextIDs.TEXT_BOT_FAST_YELLOW_DESC:
					return "TEXT_BOT_FAST_YELLOW_DESC";
				case TextIDs.TEXT_BOT_FAST_YELLOW_NEXT:
					return "TEXT_BOT_FAST_YELLOW_NEXT";
				case TextIDs.TEXT_BOT_FAST_YELLOW_SIMPLE:
					return "TEXT_BOT_FAST_YELLOW_SIMPLE";
				case TextIDs.TEXT_BOT_FAST_YELLOW_USE:
					return "TEXT_BOT_FAST_YELLOW_USE";
				case TextIDs.TEXT_BOT_GREEN_AUTO:
					return "TEXT_BOT_GREEN_AUTO";
				case TextIDs.TEXT_BOT_HARDCORE:
					return "TEXT_BOT_HARDCORE";
				case TextIDs.TEXT_BOT_HARDCORE_DESC:
					return "TEXT_BOT_HARDCORE_DESC";
				case TextIDs.TEXT_BOT_HARDCORE_NEXT:
					return "TEXT_BOT_HARDCORE_NEXT";
				case TextIDs.TEXT_BOT_HARDCORE_SIMPLE:
					return "TEXT_BOT_HARDCORE_SIMPLE";
				case TextIDs.TEXT_BOT_HARDCORE_USE:
					return "TEXT_BOT_HARDCORE_USE";
				case TextIDs.TEXT_BOT_INFO_CHARGE_FULL:
					return "TEXT_BOT_INFO_CHARGE_FULL";
				case TextIDs.TEXT_BOT_INFO_CHARGE_TIME:
					return "TEXT_BOT_INFO_CHARGE_TIME";
				case TextIDs.TEXT_BOT_INFO_ENERGY:
					return "TEXT_BOT_INFO_ENERGY";
				case TextIDs.TEXT_BOT_INFO_LEVEL:
					return "TEXT_BOT_INFO_LEVEL";
				case TextIDs.TEXT_BOT_INFO_NEXT_AT:
					return "TEXT_BOT_INFO_NEXT_AT";
				case TextIDs.TEXT_BOT_INFO_NEXT_LEVEL:
					return "TEXT_BOT_INFO_NEXT_LEVEL";
				case TextIDs.TEXT_BOT_INFO_NEXT_MAX:
					return "TEXT_BOT_INFO_NEXT_MAX";
				case TextIDs.TEXT_BOT_INFO_RECHARGE_NOW:
					return "TEXT_BOT_INFO_RECHARGE_NOW";
				case TextIDs.TEXT_BOT_INFO_XP_MAX:
					return "TEXT_BOT_INFO_XP_MAX";
				case TextIDs.TEXT_BOT_INSURANCE:
					return "TEXT_BOT_INSURANCE";
				case TextIDs.TEXT_BOT_INSURANCE_DESC:
					return "TEXT_BOT_INSURANCE_DESC";
				case TextIDs.TEXT_BOT_INSURANCE_NEXT:
					return "TEXT_BOT_INSURANCE_NEXT";
				case TextIDs.TEXT_BOT_INSURANCE_SIMPLE:
					return "TEXT_BOT_INSURANCE_SIMPLE";
				case TextIDs.TEXT_BOT_INSURANCE_USE:
					return "TEXT_BOT_INSURANCE_USE";
				case TextIDs.TEXT_BOT_INTRO_BATTERY:
					return "TEXT_BOT_INTRO_BATTERY";
				case TextIDs.TEXT_BOT_INTRO_BATTERY_REPEAT:
					return "TEXT_BOT_INTRO_BATTERY_REPEAT";
				case TextIDs.TEXT_BOT_INTRO_BATTERY_STORE:
					return "TEXT_BOT_INTRO_BATTERY_STORE";
				case TextIDs.TEXT_BOT_INTRO_BUDDIES:
					return "TEXT_BOT_INTRO_BUDDIES";
				case TextIDs.TEXT_BOT_INTRO_CRYSTAL:
					return "TEXT_BOT_INTRO_CRYSTAL";
				case TextIDs.TEXT_BOT_INTRO_CRYSTAL_REPEAT:
					return "TEXT_BOT_INTRO_CRYSTAL_REPEAT";
				case TextIDs.TEXT_BOT_INTRO_CRYSTAL_STORE:
					return "TEXT_BOT_INTRO_CRYSTAL_STORE";
				case TextIDs.TEXT_BOT_INTRO_FRIENDS:
					return "TEXT_BOT_INTRO_FRIENDS";
				case TextIDs.TEXT_BOT_INTRO_GIRL:
					return "TEXT_BOT_INTRO_GIRL";
				case TextIDs.TEXT_BOT_INTRO_SLEEPING:
					return "TEXT_BOT_INTRO_SLEEPING";
				case TextIDs.TEXT_BOT_INTRO_XP:
					return "TEXT_BOT_INTRO_XP";
				case TextIDs.TEXT_BOT_INVINCIBLE:
					return "TEXT_BOT_INVINCIBLE";
				case TextIDs.TEXT_BOT_INVINCIBLE_DESC:
					return "TEXT_BOT_INVINCIBLE_DESC";
				case TextIDs.TEXT_BOT_INVINCIBLE_NEXT:
					return "TEXT_BOT_INVINCIBLE_NEXT";
				case TextIDs.TEXT_BOT_INVINCIBLE_SIMPLE:
					return "TEXT_BOT_INVINCIBLE_SIMPLE";
				case TextIDs.TEXT_BOT_INVINCIBLE_USE:
					return "TEXT_BOT_INVINCIBLE_USE";
				case TextIDs.TEXT_BOT_LEVEL_UP:
					return "TEXT_BOT_LEVEL_UP";
				case TextIDs.TEXT_BOT_LIFE:
					return "TEXT_BOT_LIFE";
				case TextIDs.TEXT_BOT_LIFE_DESC:
					return "TEXT_BOT_LIFE_DESC";
				case TextIDs.TEXT_BOT_LIFE_NEXT:
					return "TEXT_BOT_LIFE_NEXT";
				case TextIDs.TEXT_BOT_LIFE_SIMPLE:
					return "TEXT_BOT_LIFE_SIMPLE";
				case TextIDs.TEXT_BOT_LIFE_USE:
					return "TEXT_BOT_LIFE_USE";
				case TextIDs.TEXT_BOT_MSG_FULL:
					return "TEXT_BOT_MSG_FULL";
				case TextIDs.TEXT_BOT_MSG_LEVELUP:
					return "TEXT_BOT_MSG_LEVELUP";
				case TextIDs.TEXT_BOT_MSG_NOBATTERY:
					return "TEXT_BOT_MSG_NOBATTERY";
				case TextIDs.TEXT_BOT_MSG_NOCRYSTAL:
					return "TEXT_BOT_MSG_NOCRYSTAL";
				case TextIDs.TEXT_BOT_NAME_AUTOLAND:
					return "TEXT_BOT_NAME_AUTOLAND";
				case TextIDs.TEXT_BOT_NAME_COINS:
					return "TEXT_BOT_NAME_COINS";
				case TextIDs.TEXT_BOT_NAME_CRITICAL_SCORE:
					return "TEXT_BOT_NAME_CRITICAL_SCORE";
				case TextIDs.TEXT_BOT_NAME_DROPPER:
					return "TEXT_BOT_NAME_DROPPER";
				case TextIDs.TEXT_BOT_NAME_FAST_YELLOW:
					return "TEXT_BOT_NAME_FAST_YELLOW";
				case TextIDs.TEXT_BOT_NAME_GREEN_AUTO:
					return "TEXT_BOT_NAME_GREEN_AUTO";
				case TextIDs.TEXT_BOT_NAME_HARDCORE:
					return "TEXT_BOT_NAME_HARDCORE";
				case TextIDs.TEXT_BOT_NAME_INSURANCE:
					return "TEXT_BOT_NAME_INSURANCE";
				case TextIDs.TEXT_BOT_NAME_INVINCIBLE:
					return "TEXT_BOT_NAME_INVINCIBLE";
				case TextIDs.TEXT_BOT_NAME_LIFE:
					return "TEXT_BOT_NAME_LIFE";
				case TextIDs.TEXT_BOT_NAME_RESURECTION:
					return "TEXT_BOT_NAME_RESURECTION";
				case TextIDs.TEXT_BOT_NAME_SCORE:
					return "TEXT_BOT_NAME_SCORE";
				case TextIDs.TEXT_BOT_NAME_SHOOTER:
					return "TEXT_BOT_NAME_SHOOTER";
				case TextIDs.TEXT_BOT_NAME_SNAKES:
					return "TEXT_BOT_NAME_SNAKES";
				case TextIDs.TEXT_BOT_NAME_SPLITTER:
					return "TEXT_BOT_NAME_SPLITTER";
				case TextIDs.TEXT_BOT_NAME_SWARM_BOOST:
					return "TEXT_BOT_NAME_SWARM_BOOST";
				case TextIDs.TEXT_BOT_NAME_XP:
					return "TEXT_BOT_NAME_XP";
				case TextIDs.TEXT_BOT_NEXT_ENERGY:
					return "TEXT_BOT_NEXT_ENERGY";
				case TextIDs.TEXT_BOT_RESURECTION:
					return "TEXT_BOT_RESURECTION";
				case TextIDs.TEXT_BOT_RESURECTION_DESC:
					return "TEXT_BOT_RESURECTION_DESC";
				case TextIDs.TEXT_BOT_RESURECTION_NEXT:
					return "TEXT_BOT_RESURECTION_NEXT";
				case TextIDs.TEXT_BOT_RESURECTION_SIMPLE:
					return "TEXT_BOT_RESURECTION_SIMPLE";
				case TextIDs.TEXT_BOT_RESURECTION_USE:
					return "TEXT_BOT_RESURECTION_USE";
				case TextIDs.TEXT_BOT_SCORE:
					return "TEXT_BOT_SCORE";
				case TextIDs.TEXT_BOT_SCORE_DESC:
					return "TEXT_BOT_SCORE_DESC";
				case TextIDs.TEXT_BOT_SCORE_NEXT:
					return "TEXT_BOT_SCORE_NEXT";
				case TextIDs.TEXT_BOT_SCORE_SIMPLE:
					return "TEXT_BOT_SCORE_SIMPLE";
				case TextIDs.TEXT_BOT_SCORE_USE:
					return "TEXT_BOT_SCORE_USE";
				case TextIDs.TEXT_BOT_SELECT_HINT_SCROLL:
					return "TEXT_BOT_SELECT_HINT_SCROLL";
				case TextIDs.TEXT_BOT_SELECT_MORE_DESC:
					return "TEXT_BOT_SELECT_MORE_DESC";
				case TextIDs.TEXT_BOT_SELECT_RECHARGE:
					return "TEXT_BOT_SELECT_RECHARGE";
				case TextIDs.TEXT_BOT_SELECT_TITLE:
					return "TEXT_BOT_SELECT_TITLE";
				case TextIDs.TEXT_BOT_SHOOTER:
					return "TEXT_BOT_SHOOTER";
				case TextIDs.TEXT_BOT_SNAKES:
					return "TEXT_BOT_SNAKES";
				case TextIDs.TEXT_BOT_SNAKES_DESC:
					return "TEXT_BOT_SNAKES_DESC";
				case TextIDs.TEXT_BOT_SNAKES_NEXT:
					return "TEXT_BOT_SNAKES_NEXT";
				case TextIDs.TEXT_BOT_SNAKES_SIMPLE:
					return "TEXT_BOT_SNAKES_SIMPLE";
				case TextIDs.TEXT_BOT_SNAKES_USE:
					return "TEXT_BOT_SNAKES_USE";
				case TextIDs.TEXT_BOT_SPLITTER:
					return "TEXT_BOT_SPLITTER";
				case TextIDs.TEXT_BOT_SWARM_BOOST:
					return "TEXT_BOT_SWARM_BOOST";
				case TextIDs.TEXT_BOT_SWARM_BOOST_DESC:
					return "TEXT_BOT_SWARM_BOOST_DESC";
				case TextIDs.TEXT_BOT_SWARM_BOOST_NEXT:
					return "TEXT_BOT_SWARM_BOOST_NEXT";
				case TextIDs.TEXT_BOT_SWARM_BOOST_SIMPLE:
					return "TEXT_BOT_SWARM_BOOST_SIMPLE";
				case TextIDs.TEXT_BOT_SWARM_BOOST_USE:
					return "TEXT_BOT_SWARM_BOOST_USE";
				case TextIDs.TEXT_BOT_XP:
					return "TEXT_BOT_XP";
				case TextIDs.TEXT_BOT_XP_DESC:
					return "TEXT_BOT_XP_DESC";
				case TextIDs.TEXT_BOT_XP_NEXT:
					return "TEXT_BOT_XP_NEXT";
				case TextIDs.TEXT_BOT_XP_SIMPLE:
					return "TEXT_BOT_XP_SIMPLE";
				case TextIDs.TEXT_BOT_XP_USE:
					return "TEXT_BOT_XP_USE";
				case TextIDs.TEXT_BUFFS_BOT_ALREADY_EQUIPPED:
					return "TEXT_BUFFS_BOT_ALREADY_EQUIPPED";
				case TextIDs.TEXT_BUFFS_BOT_DRAINED:
					return "TEXT_BUFFS_BOT_DRAINED";
				case TextIDs.TEXT_BUFFS_BOT_NOT_AVALIABLE:
					return "TEXT_BUFFS_BOT_NOT_AVALIABLE";
				case TextIDs.TEXT_BUFFS_CRYSTAL_ACTIVE:
					return "TEXT_BUFFS_CRYSTAL_ACTIVE";
				case TextIDs.TEXT_BUFFS_CRYSTAL_EQUIP:
					return "TEXT_BUFFS_CRYSTAL_EQUIP";
				case TextIDs.TEXT_BUFFS_GET_MORE:
					return "TEXT_BUFFS_GET_MORE";
				case TextIDs.TEXT_BUFFS_HINT_BATTERY:
					return "TEXT_BUFFS_HINT_BATTERY";
				case TextIDs.TEXT_BUFFS_HINT_CHANGE:
					return "TEXT_BUFFS_HINT_CHANGE";
				case TextIDs.TEXT_BUFFS_HINT_UNEQUIP:
					return "TEXT_BUFFS_HINT_UNEQUIP";
				case TextIDs.TEXT_BUFFS_INTRO:
					return "TEXT_BUFFS_INTRO";
				case TextIDs.TEXT_BUFFS_SLOT_CANT_BUY:
					return "TEXT_BUFFS_SLOT_CANT_BUY";
				case TextIDs.TEXT_BUFFS_SLOT_CONFIRM_BUY:
					return "TEXT_BUFFS_SLOT_CONFIRM_BUY";
				case TextIDs.TEXT_BUFFS_SLOT_EQUIP:
					return "TEXT_BUFFS_SLOT_EQUIP";
				case TextIDs.TEXT_BUFFS_SLOT_OPEN:
					return "TEXT_BUFFS_SLOT_OPEN";
				case TextIDs.TEXT_BUFFS_TITLE:
					return "TEXT_BUFFS_TITLE";
				case TextIDs.TEXT_BUFFS_TUTE_CONTINUE:
					return "TEXT_BUFFS_TUTE_CONTINUE";
				case TextIDs.TEXT_BUFFS_TUTE_DESCRIBE:
					return "TEXT_BUFFS_TUTE_DESCRIBE";
				case TextIDs.TEXT_BUFFS_TUTE_EQUIP:
					return "TEXT_BUFFS_TUTE_EQUIP";
				case TextIDs.TEXT_BUFFS_TUTE_INTRO:
					return "TEXT_BUFFS_TUTE_INTRO";
				case TextIDs.TEXT_BUFFS_TUTE_LEVEL:
					return "TEXT_BUFFS_TUTE_LEVEL";
				case TextIDs.TEXT_BUFFS_TUTE_PAY:
					return "TEXT_BUFFS_TUTE_PAY";
				case TextIDs.TEXT_BUFFS_TUTE_SCROLL:
					return "TEXT_BUFFS_TUTE_SCROLL";
				case TextIDs.TEXT_BUFFSHOP_MODE_UNAVAILABLE:
					return "TEXT_BUFFSHOP_MODE_UNAVAILABLE";
				case TextIDs.TEXT_CONFIRM_EXIT:
					return "TEXT_CONFIRM_EXIT";
				case TextIDs.TEXT_CONFIRM_EXIT_GAME:
					return "TEXT_CONFIRM_EXIT_GAME";
				case TextIDs.TEXT_CONFIRM_EXIT_TO_MAINMENU:
					return "TEXT_CONFIRM_EXIT_TO_MAINMENU";
				case TextIDs.TEXT_CONFIRM_RESTART:
					return "TEXT_CONFIRM_RESTART";
				case TextIDs.TEXT_CONGRATS_BEAT_AVERAGE:
					return "TEXT_CONGRATS_BEAT_AVERAGE";
				case TextIDs.TEXT_CONGRATS_NEW_HIGHSCORE:
					return "TEXT_CONGRATS_NEW_HIGHSCORE";
				case TextIDs.TEXT_CONTINUE_CANCEL:
					return "TEXT_CONTINUE_CANCEL";
				case TextIDs.TEXT_CONTINUE_CANT_BUY:
					return "TEXT_CONTINUE_CANT_BUY";
				case TextIDs.TEXT_CONTINUE_INTRO:
					return "TEXT_CONTINUE_INTRO";
				case TextIDs.TEXT_CONTINUE_LAST:
					return "TEXT_CONTINUE_LAST";
				case TextIDs.TEXT_CONTINUE_PRICE:
					return "TEXT_CONTINUE_PRICE";
				case TextIDs.TEXT_CONTINUE_REMAINING:
					return "TEXT_CONTINUE_REMAINING";
				case TextIDs.TEXT_CONTINUE_TEASE:
					return "TEXT_CONTINUE_TEASE";
				case TextIDs.TEXT_CONTINUE_TITLE:
					return "TEXT_CONTINUE_TITLE";
				case TextIDs.TEXT_CREDITS_ART_DIR:
					return "TEXT_CREDITS_ART_DIR";
				case TextIDs.TEXT_CREDITS_ARTISTS:
					return "TEXT_CREDITS_ARTISTS";
				case TextIDs.TEXT_CREDITS_LEAD:
					return "TEXT_CREDITS_LEAD";
				case TextIDs.TEXT_CREDITS_MARKETING:
					return "TEXT_CREDITS_MARKETING";
				case TextIDs.TEXT_CREDITS_PRODUCTIO:
					return "TEXT_CREDITS_PRODUCTIO";
				case TextIDs.TEXT_CREDITS_PROGRAMMERS:
					return "TEXT_CREDITS_PROGRAMMERS";
				case TextIDs.TEXT_CREDITS_QA:
					return "TEXT_CREDITS_QA";
				case TextIDs.TEXT_CREDITS_QA_LEAD:
					return "TEXT_CREDITS_QA_LEAD";
				case TextIDs.TEXT_CREDITS_QA_MANAGER:
					return "TEXT_CREDITS_QA_MANAGER";
				case TextIDs.TEXT_CREDITS_QA_TESTERS:
					return "TEXT_CREDITS_QA_TESTERS";
				case TextIDs.TEXT_CREDITS_SOUND:
					return "TEXT_CREDITS_SOUND";
				case TextIDs.TEXT_CREDITS_TECH_DIR:
					return "TEXT_CREDITS_TECH_DIR";
				case TextIDs.TEXT_EA_EULA:
					return "TEXT_EA_EULA";
				case TextIDs.TEXT_EA_LEGAL:
					return "TEXT_EA_LEGAL";
				case TextIDs.TEXT_EA_PP:
					return "TEXT_EA_PP";
				case TextIDs.TEXT_EA_TOS:
					return "TEXT_EA_TOS";
				case TextIDs.TEXT_ENCOUNTER_BONUS:
					return "TEXT_ENCOUNTER_BONUS";
				case TextIDs.TEXT_ENCOUNTER_BOSS:
					return "TEXT_ENCOUNTER_BOSS";
				case TextIDs.TEXT_ERROR_CONNECT_FACEBOOK:
					return "TEXT_ERROR_CONNECT_FACEBOOK";
				case TextIDs.TEXT_ERROR_CONNECT_TWITTER:
					return "TEXT_ERROR_CONNECT_TWITTER";
				case TextIDs.TEXT_EXCLUSIVE_TO_ORIGIN:
					return "TEXT_EXCLUSIVE_TO_ORIGIN";
				case TextIDs.TEXT_FACEBOOK_FAIL_USER_INFO:
					return "TEXT_FACEBOOK_FAIL_USER_INFO";
				case TextIDs.TEXT_FACEBOOK_MESSAGE_POSTED:
					return "TEXT_FACEBOOK_MESSAGE_POSTED";
				case TextIDs.TEXT_FACEBOOK_POST_DUPLICATE:
					return "TEXT_FACEBOOK_POST_DUPLICATE";
				case TextIDs.TEXT_FACEBOOK_POST_FAILED:
					return "TEXT_FACEBOOK_POST_FAILED";
				case TextIDs.TEXT_FACEBOOK_POST_HIGHSCORE:
					return "TEXT_FACEBOOK_POST_HIGHSCORE";
				case TextIDs.TEXT_FACEBOOK_POST_SCORE:
					return "TEXT_FACEBOOK_POST_SCORE";
				case TextIDs.TEXT_FACEBOOK_POST_TITLE:
					return "TEXT_FACEBOOK_POST_TITLE";
				case TextIDs.TEXT_FACEBOOK_POSTINGAS:
					return "TEXT_FACEBOOK_POSTINGAS";
				case TextIDs.TEXT_FACEBOOK_REQUIRE_LOGIN:
					return "TEXT_FACEBOOK_REQUIRE_LOGIN";
				case TextIDs.TEXT_GAME_CONTINUE:
					return "TEXT_GAME_CONTINUE";
				case TextIDs.TEXT_GAME_LEADERBOARDS:
					return "TEXT_GAME_LEADERBOARDS";
				case TextIDs.TEXT_GAME_MSG_BONUS:
					return "TEXT_GAME_MSG_BONUS";
				case TextIDs.TEXT_GAME_MSG_CRASH:
					return "TEXT_GAME_MSG_CRASH";
				case TextIDs.TEXT_GAME_MSG_EXTRA_LIFE:
					return "TEXT_GAME_MSG_EXTRA_LIFE";
				case TextIDs.TEXT_GAME_MSG_MULTIPLIER_10:
					return "TEXT_GAME_MSG_MULTIPLIER_10";
				case TextIDs.TEXT_GAME_MSG_MULTIPLIER_20:
					return "TEXT_GAME_MSG_MULTIPLIER_20";
				case TextIDs.TEXT_GAME_MSG_MULTIPLIER_30:
					return "TEXT_GAME_MSG_MULTIPLIER_30";
				case TextIDs.TEXT_GAME_MSG_MULTIPLIER_50:
					return "TEXT_GAME_MSG_MULTIPLIER_50";
				case TextIDs.TEXT_GAME_MSG_NEW_SHIP:
					return "TEXT_GAME_MSG_NEW_SHIP";
				case TextIDs.TEXT_GAME_MSG_POINTS:
					return "TEXT_GAME_MSG_POINTS";
				case TextIDs.TEXT_GAME_MSG_SUCCESS:
					return "TEXT_GAME_MSG_SUCCESS";
				case TextIDs.TEXT_GAME_NAME:
					return "TEXT_GAME_NAME";
				case TextIDs.TEXT_GAME_OVER_RETRY:
					return "TEXT_GAME_OVER_RETRY";
				case TextIDs.TEXT_GAME_START_NEW:
					return "TEXT_GAME_START_NEW";
				case TextIDs.TEXT_GAME_TYPE_ASTEROIDS:
					return "TEXT_GAME_TYPE_ASTEROIDS";
				case TextIDs.TEXT_GAME_TYPE_BLITZ:
					return "TEXT_GAME_TYPE_BLITZ";
				case TextIDs.TEXT_GAME_TYPE_INFINITE:
					return "TEXT_GAME_TYPE_INFINITE";
				case TextIDs.TEXT_GAME_TYPE_ODYSSEY:
					return "TEXT_GAME_TYPE_ODYSSEY";
				case TextIDs.TEXT_GAME_TYPE_ONETOUCH:
					return "TEXT_GAME_TYPE_ONETOUCH";
				case TextIDs.TEXT_GAME_TYPE_RESCUE:
					return "TEXT_GAME_TYPE_RESCUE";
				case TextIDs.TEXT_GAME_TYPE_SCHOOL:
					return "TEXT_GAME_TYPE_SCHOOL";
				case TextIDs.TEXT_GAME_TYPE_SNAKES:
					return "TEXT_GAME_TYPE_SNAKES";
				case TextIDs.TEXT_GAME_TYPE_STARDUST:
					return "TEXT_GAME_TYPE_STARDUST";
				case TextIDs.TEXT_GAME_TYPE_WAR:
					return "TEXT_GAME_TYPE_WAR";
				case TextIDs.TEXT_HELP_AND_ABOUT:
					return "TEXT_HELP_AND_ABOUT";
				case TextIDs.TEXT_LANGUAGE_CHANGE:
					return "TEXT_LANGUAGE_CHANGE";
				case TextIDs.TEXT_LANGUAGE_NAME_CHINESE:
					return "TEXT_LANGUAGE_NAME_CHINESE";
				case TextIDs.TEXT_LANGUAGE_NAME_DUTCH:
					return "TEXT_LANGUAGE_NAME_DUTCH";
				case TextIDs.TEXT_LANGUAGE_NAME_ENGLISH:
					return "TEXT_LANGUAGE_NAME_ENGLISH";
				case TextIDs.TEXT_LANGUAGE_NAME_FRENCH:
					return "TEXT_LANGUAGE_NAME_FRENCH";
				case TextIDs.TEXT_LANGUAGE_NAME_GERMAN:
					return "TEXT_LANGUAGE_NAME_GERMAN";
				case TextIDs.TEXT_LANGUAGE_NAME_ITALIAN:
					return "TEXT_LANGUAGE_NAME_ITALIAN";
				case TextIDs.TEXT_LANGUAGE_NAME_JAPANESE:
					return "TEXT_LANGUAGE_NAME_JAPANESE";
				case TextIDs.TEXT_LANGUAGE_NAME_KOREAN:
					return "TEXT_LANGUAGE_NAME_KOREAN";
				case TextIDs.TEXT_LANGUAGE_NAME_SPANISH:
					return "TEXT_LANGUAGE_NAME_SPANISH";
				case TextIDs.TEXT_LB_BUTTON_ACHIEVEMENTS:
					return "TEXT_LB_BUTTON_ACHIEVEMENTS";
				case TextIDs.TEXT_LB_BUTTON_BOTS_OWNED:
					return "TEXT_LB_BUTTON_BOTS_OWNED";
				case TextIDs.TEXT_LB_BUTTON_FRIEND_SCORES:
					return "TEXT_LB_BUTTON_FRIEND_SCORES";
				case TextIDs.TEXT_LB_BUTTON_GLOBAL_SCORES:
					return "TEXT_LB_BUTTON_GLOBAL_SCORES";
				case TextIDs.TEXT_LB_BUTTON_MOTHERSHIPS:
					return "TEXT_LB_BUTTON_MOTHERSHIPS";
				case TextIDs.TEXT_LB_BUTTON_SCORES:
					return "TEXT_LB_BUTTON_SCORES";
				case TextIDs.TEXT_LB_BUTTON_STATS:
					return "TEXT_LB_BUTTON_STATS";
				case TextIDs.TEXT_LB_HEADER_ACHIEVEMENT_POINTS:
					return "TEXT_LB_HEADER_ACHIEVEMENT_POINTS";
				case TextIDs.TEXT_LB_HEADER_ACHIEVEMENTS:
					return "TEXT_LB_HEADER_ACHIEVEMENTS";
				case TextIDs.TEXT_LB_HEADER_BOT_LEVEL:
					return "TEXT_LB_HEADER_BOT_LEVEL";
				case TextIDs.TEXT_LB_HEADER_BOTS:
					return "TEXT_LB_HEADER_BOTS";
				case TextIDs.TEXT_LB_HEADER_BOTS_MOTHERSHIPS:
					return "TEXT_LB_HEADER_BOTS_MOTHERSHIPS";
				case TextIDs.TEXT_LB_HEADER_BOTS_USED:
					return "TEXT_LB_HEADER_BOTS_USED";
				case TextIDs.TEXT_LB_HEADER_HIGHSCORE:
					return "TEXT_LB_HEADER_HIGHSCORE";
				case TextIDs.TEXT_LB_HEADER_MODE:
					return "TEXT_LB_HEADER_MODE";
				case TextIDs.TEXT_LB_HEADER_NAME:
					return "TEXT_LB_HEADER_NAME";
				case TextIDs.TEXT_LB_HEADER_PROFILE:
					return "TEXT_LB_HEADER_PROFILE";
				case TextIDs.TEXT_LB_HEADER_RANK:
					return "TEXT_LB_HEADER_RANK";
				case TextIDs.TEXT_LB_HEADER_SCORE:
					return "TEXT_LB_HEADER_SCORE";
				case TextIDs.TEXT_LB_NEXT:
					return "TEXT_LB_NEXT";
				case TextIDs.TEXT_LB_PREVIOUS:
					return "TEXT_LB_PREVIOUS";
				case TextIDs.TEXT_LB_STAT_ACHIEVEMENT_POINTS:
					return "TEXT_LB_STAT_ACHIEVEMENT_POINTS";
				case TextIDs.TEXT_LB_STAT_BOTS_OWNED:
					return "TEXT_LB_STAT_BOTS_OWNED";
				case TextIDs.TEXT_LB_STAT_GAMES_PLAYED:
					return "TEXT_LB_STAT_GAMES_PLAYED";
				case TextIDs.TEXT_LB_STAT_LONGEST_GAME:
					return "TEXT_LB_STAT_LONGEST_GAME";
				case TextIDs.TEXT_LB_STAT_TOTAL_LANDED:
					return "TEXT_LB_STAT_TOTAL_LANDED";
				case TextIDs.TEXT_LB_TOP_SCORE:
					return "TEXT_LB_TOP_SCORE";
				case TextIDs.TEXT_LEADERBOARDS_REQUIRE_LOGIN:
					return "TEXT_LEADERBOARDS_REQUIRE_LOGIN";
				case TextIDs.TEXT_LOG_OUT:
					return "TEXT_LOG_OUT";
				case TextIDs.TEXT_LOG_OUT_CONFIRM:
					return "TEXT_LOG_OUT_CONFIRM";
				case TextIDs.TEXT_LOGGING_IN:
					return "TEXT_LOGGING_IN";
				case TextIDs.TEXT_LOGGING_OUT:
					return "TEXT_LOGGING_OUT";
				case TextIDs.TEXT_MANUAL_AUTO:
					return "TEXT_MANUAL_AUTO";
				case TextIDs.TEXT_MANUAL_AUTO1:
					return "TEXT_MANUAL_AUTO1";
				case TextIDs.TEXT_MANUAL_BATTERY:
					return "TEXT_MANUAL_BATTERY";
				case TextIDs.TEXT_MANUAL_BATTERY1:
					return "TEXT_MANUAL_BATTERY1";
				case TextIDs.TEXT_MANUAL_BATTERY2:
					return "TEXT_MANUAL_BATTERY2";
				case TextIDs.TEXT_MANUAL_BONUS:
					return "TEXT_MANUAL_BONUS";
				case TextIDs.TEXT_MANUAL_BONUS1:
					return "TEXT_MANUAL_BONUS1";
				case TextIDs.TEXT_MANUAL_BOOST:
					return "TEXT_MANUAL_BOOST";
				case TextIDs.TEXT_MANUAL_BOOST1:
					return "TEXT_MANUAL_BOOST1";
				case TextIDs.TEXT_MANUAL_BOTCOIN:
					return "TEXT_MANUAL_BOTCOIN";
				case TextIDs.TEXT_MANUAL_BOTCOIN1:
					return "TEXT_MANUAL_BOTCOIN1";
				case TextIDs.TEXT_MANUAL_BOTDROPPER1:
					return "TEXT_MANUAL_BOTDROPPER1";
				case TextIDs.TEXT_MANUAL_BOTDROPPER2:
					return "TEXT_MANUAL_BOTDROPPER2";
				case TextIDs.TEXT_MANUAL_BOTINFO:
					return "TEXT_MANUAL_BOTINFO";
				case TextIDs.TEXT_MANUAL_BOTRESURRECTION1:
					return "TEXT_MANUAL_BOTRESURRECTION1";
				case TextIDs.TEXT_MANUAL_BOTRESURRECTION2:
					return "TEXT_MANUAL_BOTRESURRECTION2";
				case TextIDs.TEXT_MANUAL_BOTS:
					return "TEXT_MANUAL_BOTS";
				case TextIDs.TEXT_MANUAL_BOTS1:
					return "TEXT_MANUAL_BOTS1";
				case TextIDs.TEXT_MANUAL_BOTS2:
					return "TEXT_MANUAL_BOTS2";
				case TextIDs.TEXT_MANUAL_BOTSCORE:
					return "TEXT_MANUAL_BOTSCORE";
				case TextIDs.TEXT_MANUAL_BOTSCORE1:
					return "TEXT_MANUAL_BOTSCORE1";
				case TextIDs.TEXT_MANUAL_BOTSNAKE:
					return "TEXT_MANUAL_BOTSNAKE";
				case TextIDs.TEXT_MANUAL_BOTSNAKE1:
					return "TEXT_MANUAL_BOTSNAKE1";
				case TextIDs.TEXT_MANUAL_BOTSWARM1:
					return "TEXT_MANUAL_BOTSWARM1";
				case TextIDs.TEXT_MANUAL_BOTSWARM2:
					return "TEXT_MANUAL_BOTSWARM2";
				case TextIDs.TEXT_MANUAL_BOTTRAINER1:
					return "TEXT_MANUAL_BOTTRAINER1";
				case TextIDs.TEXT_MANUAL_BOTTRAINER2:
					return "TEXT_MANUAL_BOTTRAINER2";
				case TextIDs.TEXT_MANUAL_CARRIER:
					return "TEXT_MANUAL_CARRIER";
				case TextIDs.TEXT_MANUAL_CARRIER1:
					return "TEXT_MANUAL_CARRIER1";
				case TextIDs.TEXT_MANUAL_COINS1:
					return "TEXT_MANUAL_COINS1";
				case TextIDs.TEXT_MANUAL_COINS2:
					return "TEXT_MANUAL_COINS2";
				case TextIDs.TEXT_MANUAL_COINS3:
					return "TEXT_MANUAL_COINS3";
				case TextIDs.TEXT_MANUAL_COL:
					return "TEXT_MANUAL_COL";
				case TextIDs.TEXT_MANUAL_COL2:
					return "TEXT_MANUAL_COL2";
				case TextIDs.TEXT_MANUAL_COL3:
					return "TEXT_MANUAL_COL3";
				case TextIDs.TEXT_MANUAL_COL4:
					return "TEXT_MANUAL_COL4";
				case TextIDs.TEXT_MANUAL_CRIT:
					return "TEXT_MANUAL_CRIT";
				case TextIDs.TEXT_MANUAL_CRIT1:
					return "TEXT_MANUAL_CRIT1";
				case TextIDs.TEXT_MANUAL_CRYSTAL:
					return "TEXT_MANUAL_CRYSTAL";
				case TextIDs.TEXT_MANUAL_CRYSTAL1:
					return "TEXT_MANUAL_CRYSTAL1";
				case TextIDs.TEXT_MANUAL_DROPPER:
					return "TEXT_MANUAL_DROPPER";
				case TextIDs.TEXT_MANUAL_DROPPER1:
					return "TEXT_MANUAL_DROPPER1";
				case TextIDs.TEXT_MANUAL_FAST1:
					return "TEXT_MANUAL_FAST1";
				case TextIDs.TEXT_MANUAL_FAST2:
					return "TEXT_MANUAL_FAST2";
				case TextIDs.TEXT_MANUAL_HARDCORE:
					return "TEXT_MANUAL_HARDCORE";
				case TextIDs.TEXT_MANUAL_HARDCORE1:
					return "TEXT_MANUAL_HARDCORE1";
				case TextIDs.TEXT_MANUAL_HELP:
					return "TEXT_MANUAL_HELP";
				case TextIDs.TEXT_MANUAL_HELP1:
					return "TEXT_MANUAL_HELP1";
				case TextIDs.TEXT_MANUAL_HELP2:
					return "TEXT_MANUAL_HELP2";
				case TextIDs.TEXT_MANUAL_HELP3:
					return "TEXT_MANUAL_HELP3";
				case TextIDs.TEXT_MANUAL_HOWPLAY:
					return "TEXT_MANUAL_HOWPLAY";
				case TextIDs.TEXT_MANUAL_INFINITE:
					return "TEXT_MANUAL_INFINITE";
				case TextIDs.TEXT_MANUAL_INFINITE1:
					return "TEXT_MANUAL_INFINITE1";
				case TextIDs.TEXT_MANUAL_INFINITE2:
					return "TEXT_MANUAL_INFINITE2";
				case TextIDs.TEXT_MANUAL_INSURANCE:
					return "TEXT_MANUAL_INSURANCE";
				case TextIDs.TEXT_MANUAL_INSURANCE1:
					return "TEXT_MANUAL_INSURANCE1";
				case TextIDs.TEXT_MANUAL_INTERFACE:
					return "TEXT_MANUAL_INTERFACE";
				case TextIDs.TEXT_MANUAL_INVINC:
					return "TEXT_MANUAL_INVINC";
				case TextIDs.TEXT_MANUAL_INVINC1:
					return "TEXT_MANUAL_INVINC1";
				case TextIDs.TEXT_MANUAL_LANDING1:
					return "TEXT_MANUAL_LANDING1";
				case TextIDs.TEXT_MANUAL_LEVEL:
					return "TEXT_MANUAL_LEVEL";
				case TextIDs.TEXT_MANUAL_LEVEL1:
					return "TEXT_MANUAL_LEVEL1";
				case TextIDs.TEXT_MANUAL_LIFE:
					return "TEXT_MANUAL_LIFE";
				case TextIDs.TEXT_MANUAL_LIFE1:
					return "TEXT_MANUAL_LIFE1";
				case TextIDs.TEXT_MANUAL_LIVES:
					return "TEXT_MANUAL_LIVES";
				case TextIDs.TEXT_MANUAL_LIVES1:
					return "TEXT_MANUAL_LIVES1";
				case TextIDs.TEXT_MANUAL_MENU:
					return "TEXT_MANUAL_MENU";
				case TextIDs.TEXT_MANUAL_MODES:
					return "TEXT_MANUAL_MODES";
				case TextIDs.TEXT_MANUAL_ODYSSEY:
					return "TEXT_MANUAL_ODYSSEY";
				case TextIDs.TEXT_MANUAL_ODYSSEY1:
					return "TEXT_MANUAL_ODYSSEY1";
				case TextIDs.TEXT_MANUAL_ODYSSEY2:
					return "TEXT_MANUAL_ODYSSEY2";
				case TextIDs.TEXT_MANUAL_ODYSSEY3:
					return "TEXT_MANUAL_ODYSSEY3";
				case TextIDs.TEXT_MANUAL_ODYSSEY4:
					return "TEXT_MANUAL_ODYSSEY4";
				case TextIDs.TEXT_MANUAL_ODYSSEY5:
					return "TEXT_MANUAL_ODYSSEY5";
				case TextIDs.TEXT_MANUAL_ODYSSEY6:
					return "TEXT_MANUAL_ODYSSEY6";
				case TextIDs.TEXT_MANUAL_ODYSSEY7:
					return "TEXT_MANUAL_ODYSSEY7";
				case TextIDs.TEXT_MANUAL_PATH:
					return "TEXT_MANUAL_PATH";
				case TextIDs.TEXT_MANUAL_PATH2:
					return "TEXT_MANUAL_PATH2";
				case TextIDs.TEXT_MANUAL_PAUSE:
					return "TEXT_MANUAL_PAUSE";
				case TextIDs.TEXT_MANUAL_PAUSE1:
					return "TEXT_MANUAL_PAUSE1";
				case TextIDs.TEXT_MANUAL_RESCUE1:
					return "TEXT_MANUAL_RESCUE1";
				case TextIDs.TEXT_MANUAL_RESCUE2:
					return "TEXT_MANUAL_RESCUE2";
				case TextIDs.TEXT_MANUAL_RESCUE3:
					return "TEXT_MANUAL_RESCUE3";
				case TextIDs.TEXT_MANUAL_SCHOOL:
					return "TEXT_MANUAL_SCHOOL";
				case TextIDs.TEXT_MANUAL_SCHOOL1:
					return "TEXT_MANUAL_SCHOOL1";
				case TextIDs.TEXT_MANUAL_SCORE:
					return "TEXT_MANUAL_SCORE";
				case TextIDs.TEXT_MANUAL_SCORE1:
					return "TEXT_MANUAL_SCORE1";
				case TextIDs.TEXT_MANUAL_SCORE2:
					return "TEXT_MANUAL_SCORE2";
				case TextIDs.TEXT_MANUAL_SHIPCOIN:
					return "TEXT_MANUAL_SHIPCOIN";
				case TextIDs.TEXT_MANUAL_SHIPCOIN1:
					return "TEXT_MANUAL_SHIPCOIN1";
				case TextIDs.TEXT_MANUAL_SHIPS:
					return "TEXT_MANUAL_SHIPS";
				case TextIDs.TEXT_MANUAL_SHOOTER:
					return "TEXT_MANUAL_SHOOTER";
				case TextIDs.TEXT_MANUAL_SHOOTER1:
					return "TEXT_MANUAL_SHOOTER1";
				case TextIDs.TEXT_MANUAL_SNAKES:
					return "TEXT_MANUAL_SNAKES";
				case TextIDs.TEXT_MANUAL_SNAKES1:
					return "TEXT_MANUAL_SNAKES1";
				case TextIDs.TEXT_MANUAL_SPLITTER:
					return "TEXT_MANUAL_SPLITTER";
				case TextIDs.TEXT_MANUAL_SPLITTER1:
					return "TEXT_MANUAL_SPLITTER1";
				case TextIDs.TEXT_MANUAL_STAGE:
					return "TEXT_MANUAL_STAGE";
				case TextIDs.TEXT_MANUAL_STAGE1:
					return "TEXT_MANUAL_STAGE1";
				case TextIDs.TEXT_MANUAL_SWARM:
					return "TEXT_MANUAL_SWARM";
				case TextIDs.TEXT_MANUAL_SWARM1:
					return "TEXT_MANUAL_SWARM1";
				case TextIDs.TEXT_MANUAL_TIP1:
					return "TEXT_MANUAL_TIP1";
				case TextIDs.TEXT_MANUAL_TIP2:
					return "TEXT_MANUAL_TIP2";
				case TextIDs.TEXT_MANUAL_TIP3:
					return "TEXT_MANUAL_TIP3";
				case TextIDs.TEXT_MANUAL_TIP4:
					return "TEXT_MANUAL_TIP4";
				case TextIDs.TEXT_MANUAL_TIPS:
					return "TEXT_MANUAL_TIPS";
				case TextIDs.TEXT_MENU_ABOUT:
					return "TEXT_MENU_ABOUT";
				case TextIDs.TEXT_MENU_ACHIEVEMENTS:
					return "TEXT_MENU_ACHIEVEMENTS";
				case TextIDs.TEXT_MENU_CANCEL:
					return "TEXT_MENU_CANCEL";
				case TextIDs.TEXT_MENU_CREDITS:
					return "TEXT_MENU_CREDITS";
				case TextIDs.TEXT_MENU_DONE:
					return "TEXT_MENU_DONE";
				case TextIDs.TEXT_MENU_EXIT:
					return "TEXT_MENU_EXIT";
				case TextIDs.TEXT_MENU_LOGIN:
					return "TEXT_MENU_LOGIN";
				case TextIDs.TEXT_MENU_MANUAL:
					return "TEXT_MENU_MANUAL";
				case TextIDs.TEXT_MENU_MOREGAMES:
					return "TEXT_MENU_MOREGAMES";
				case TextIDs.TEXT_MENU_MUSIC:
					return "TEXT_MENU_MUSIC";
				case TextIDs.TEXT_MENU_NO:
					return "TEXT_MENU_NO";
				case TextIDs.TEXT_MENU_OK:
					return "TEXT_MENU_OK";
				case TextIDs.TEXT_MENU_OK_SMALL:
					return "TEXT_MENU_OK_SMALL";
				case TextIDs.TEXT_MENU_OPTIONS:
					return "TEXT_MENU_OPTIONS";
				case TextIDs.TEXT_MENU_PLAY:
					return "TEXT_MENU_PLAY";
				case TextIDs.TEXT_MENU_PLAY_STAGE:
					return "TEXT_MENU_PLAY_STAGE";
				case TextIDs.TEXT_MENU_RESET:
					return "TEXT_MENU_RESET";
				case TextIDs.TEXT_MENU_RESET_PROFILE:
					return "TEXT_MENU_RESET_PROFILE";
				case TextIDs.TEXT_MENU_RESTORE_PROFILE:
					return "TEXT_MENU_RESTORE_PROFILE";
				case TextIDs.TEXT_MENU_RESUME:
					return "TEXT_MENU_RESUME";
				case TextIDs.TEXT_MENU_RETRY:
					return "TEXT_MENU_RETRY";
				case TextIDs.TEXT_MENU_SFX:
					return "TEXT_MENU_SFX";
				case TextIDs.TEXT_MENU_SUPPORT:
					return "TEXT_MENU_SUPPORT";
				case TextIDs.TEXT_MENU_TAP_CONTINUE:
					return "TEXT_MENU_TAP_CONTINUE";
				case TextIDs.TEXT_MENU_YES:
					return "TEXT_MENU_YES";
				case TextIDs.TEXT_MODE_CANT_BUY:
					return "TEXT_MODE_CANT_BUY";
				case TextIDs.TEXT_MODE_CONFIRM_BUY:
					return "TEXT_MODE_CONFIRM_BUY";
				case TextIDs.TEXT_MODE_LOADING:
					return "TEXT_MODE_LOADING";
				case TextIDs.TEXT_MODE_NAME_ASTEROIDS:
					return "TEXT_MODE_NAME_ASTEROIDS";
				case TextIDs.TEXT_MODE_NAME_BLITZ:
					return "TEXT_MODE_NAME_BLITZ";
				case TextIDs.TEXT_MODE_NAME_DROPPER:
					return "TEXT_MODE_NAME_DROPPER";
				case TextIDs.TEXT_MODE_NAME_INFINITE:
					return "TEXT_MODE_NAME_INFINITE";
				case TextIDs.TEXT_MODE_NAME_ODYSSEY:
					return "TEXT_MODE_NAME_ODYSSEY";
				case TextIDs.TEXT_MODE_NAME_ONETOUCH:
					return "TEXT_MODE_NAME_ONETOUCH";
				case TextIDs.TEXT_MODE_NAME_RESCUE:
					return "TEXT_MODE_NAME_RESCUE";
				case TextIDs.TEXT_MODE_NAME_SCHOOL:
					return "TEXT_MODE_NAME_SCHOOL";
				case TextIDs.TEXT_MODE_NAME_SNAKES:
					return "TEXT_MODE_NAME_SNAKES";
				case TextIDs.TEXT_MODE_NAME_SPLITTER:
					return "TEXT_MODE_NAME_SPLITTER";
				case TextIDs.TEXT_MODE_NAME_STARDUST:
					return "TEXT_MODE_NAME_STARDUST";
				case TextIDs.TEXT_MODE_NAME_WAR:
					return "TEXT_MODE_NAME_WAR";
				case TextIDs.TEXT_MODE_PLAY:
					return "TEXT_MODE_PLAY";
				case TextIDs.TEXT_MODE_PRICE:
					return "TEXT_MODE_PRICE";
				case TextIDs.TEXT_MODE_SCORE:
					return "TEXT_MODE_SCORE";
				case TextIDs.TEXT_MODE_SELECT_STAGE:
					return "TEXT_MODE_SELECT_STAGE";
				case TextIDs.TEXT_MODE_UNLOCKED:
					return "TEXT_MODE_UNLOCKED";
				case TextIDs.TEXT_MOTHERSHIP_ALPHA_CENTAURI:
					return "TEXT_MOTHERSHIP_ALPHA_CENTAURI";
				case TextIDs.TEXT_MOTHERSHIP_ANGLER:
					return "TEXT_MOTHERSHIP_ANGLER";
				case TextIDs.TEXT_MOTHERSHIP_ASTRAL_QUEEN:
					return "TEXT_MOTHERSHIP_ASTRAL_QUEEN";
				case TextIDs.TEXT_MOTHERSHIP_CANT_BUY:
					return "TEXT_MOTHERSHIP_CANT_BUY";
				case TextIDs.TEXT_MOTHERSHIP_CONFIRM_BUY:
					return "TEXT_MOTHERSHIP_CONFIRM_BUY";
				case TextIDs.TEXT_MOTHERSHIP_GAMMA:
					return "TEXT_MOTHERSHIP_GAMMA";
				case TextIDs.TEXT_MOTHERSHIP_GOLD:
					return "TEXT_MOTHERSHIP_GOLD";
				case TextIDs.TEXT_MOTHERSHIP_HAWAII:
					return "TEXT_MOTHERSHIP_HAWAII";
				case TextIDs.TEXT_MOTHERSHIP_HINT_SELECT:
					return "TEXT_MOTHERSHIP_HINT_SELECT";
				case TextIDs.TEXT_MOTHERSHIP_MAGELLAN:
					return "TEXT_MOTHERSHIP_MAGELLAN";
				case TextIDs.TEXT_MOTHERSHIP_NAME_ALPHA_CENTAURI:
					return "TEXT_MOTHERSHIP_NAME_ALPHA_CENTAURI";
				case TextIDs.TEXT_MOTHERSHIP_NAME_ANGLER:
					return "TEXT_MOTHERSHIP_NAME_ANGLER";
				case TextIDs.TEXT_MOTHERSHIP_NAME_ASTRAL_QUEEN:
					return "TEXT_MOTHERSHIP_NAME_ASTRAL_QUEEN";
				case TextIDs.TEXT_MOTHERSHIP_NAME_GAMMA:
					return "TEXT_MOTHERSHIP_NAME_GAMMA";
				case TextIDs.TEXT_MOTHERSHIP_NAME_GOLD:
					return "TEXT_MOTHERSHIP_NAME_GOLD";
				case TextIDs.TEXT_MOTHERSHIP_NAME_HAWAII:
					return "TEXT_MOTHERSHIP_NAME_HAWAII";
				case TextIDs.TEXT_MOTHERSHIP_NAME_MAGELLAN:
					return "TEXT_MOTHERSHIP_NAME_MAGELLAN";
				case TextIDs.TEXT_MOTHERSHIP_NAME_ORIGINAL:
					return "TEXT_MOTHERSHIP_NAME_ORIGINAL";
				case TextIDs.TEXT_MOTHERSHIP_NAME_ORION:
					return "TEXT_MOTHERSHIP_NAME_ORION";
				case TextIDs.TEXT_MOTHERSHIP_NAME_OUTBACK:
					return "TEXT_MOTHERSHIP_NAME_OUTBACK";
				case TextIDs.TEXT_MOTHERSHIP_NAME_PYGAR_7:
					return "TEXT_MOTHERSHIP_NAME_PYGAR_7";
				case TextIDs.TEXT_MOTHERSHIP_NAME_ROBOT:
					return "TEXT_MOTHERSHIP_NAME_ROBOT";
				case TextIDs.TEXT_MOTHERSHIP_NAME_ROCKET:
					return "TEXT_MOTHERSHIP_NAME_ROCKET";
				case TextIDs.TEXT_MOTHERSHIP_NAME_SPACE_STATION:
					return "TEXT_MOTHERSHIP_NAME_SPACE_STATION";
				case TextIDs.TEXT_MOTHERSHIP_NAME_STAR_WALKER:
					return "TEXT_MOTHERSHIP_NAME_STAR_WALKER";
				case TextIDs.TEXT_MOTHERSHIP_NAME_TENTICULON:
					return "TEXT_MOTHERSHIP_NAME_TENTICULON";
				case TextIDs.TEXT_MOTHERSHIP_NAME_TITANIUM:
					return "TEXT_MOTHERSHIP_NAME_TITANIUM";
				case TextIDs.TEXT_MOTHERSHIP_ORIGINAL:
					return "TEXT_MOTHERSHIP_ORIGINAL";
				case TextIDs.TEXT_MOTHERSHIP_ORION:
					return "TEXT_MOTHERSHIP_ORION";
				case TextIDs.TEXT_MOTHERSHIP_OUTBACK:
					return "TEXT_MOTHERSHIP_OUTBACK";
				case TextIDs.TEXT_MOTHERSHIP_PYGAR_7:
					return "TEXT_MOTHERSHIP_PYGAR_7";
				case TextIDs.TEXT_MOTHERSHIP_ROBOT:
					return "TEXT_MOTHERSHIP_ROBOT";
				case TextIDs.TEXT_MOTHERSHIP_ROCKET:
					return "TEXT_MOTHERSHIP_ROCKET";
				case TextIDs.TEXT_MOTHERSHIP_SPACE_STATION:
					return "TEXT_MOTHERSHIP_SPACE_STATION";
				case TextIDs.TEXT_MOTHERSHIP_STAR_WALKER:
					return "TEXT_MOTHERSHIP_STAR_WALKER";
				case TextIDs.TEXT_MOTHERSHIP_TENTICULON:
					return "TEXT_MOTHERSHIP_TENTICULON";
				case TextIDs.TEXT_MOTHERSHIP_TITANIUM:
					return "TEXT_MOTHERSHIP_TITANIUM";
				case TextIDs.TEXT_MOTHERSHIP_TOY_ROCKET:
					return "TEXT_MOTHERSHIP_TOY_ROCKET";
				case TextIDs.TEXT_MOTHERSHIP_UNLOCK:
					return "TEXT_MOTHERSHIP_UNLOCK";
				case TextIDs.TEXT_MOTHERSHIP_UNLOCKED:
					return "TEXT_MOTHERSHIP_UNLOCKED";
				case TextIDs.TEXT_MSG_BUG_FULL_VERSION:
					return "TEXT_MSG_BUG_FULL_VERSION";
				case TextIDs.TEXT_NA:
					return "TEXT_NA";
				case TextIDs.TEXT_NONE:
					return "TEXT_NONE";
				case TextIDs.TEXT_NOT_ENOUGH_FREE_SPACE:
					return "TEXT_NOT_ENOUGH_FREE_SPACE";
				case TextIDs.TEXT_OPT_TUTE_QUERY:
					return "TEXT_OPT_TUTE_QUERY";
				case TextIDs.TEXT_OPT_TUTE_RESET:
					return "TEXT_OPT_TUTE_RESET";
				case TextIDs.TEXT_ORIGIN_INFO_LOG_IN:
					return "TEXT_ORIGIN_INFO_LOG_IN";
				case TextIDs.TEXT_PAGE_TITLE_LEADERBOARD:
					return "TEXT_PAGE_TITLE_LEADERBOARD";
				case TextIDs.TEXT_PAGE_TITLE_MANUAL:
					return "TEXT_PAGE_TITLE_MANUAL";
				case TextIDs.TEXT_PAGE_TITLE_MEMBER_EDIT:
					return "TEXT_PAGE_TITLE_MEMBER_EDIT";
				case TextIDs.TEXT_PAGE_TITLE_MEMBERSCORE:
					return "TEXT_PAGE_TITLE_MEMBERSCORE";
				case TextIDs.TEXT_POST:
					return "TEXT_POST";
				case TextIDs.TEXT_RANK_NAME_0:
					return "TEXT_RANK_NAME_0";
				case TextIDs.TEXT_RANK_NAME_1:
					return "TEXT_RANK_NAME_1";
				case TextIDs.TEXT_RANK_NAME_2:
					return "TEXT_RANK_NAME_2";
				case TextIDs.TEXT_RANK_NAME_3:
					return "TEXT_RANK_NAME_3";
				case TextIDs.TEXT_RANK_NAME_4:
					return "TEXT_RANK_NAME_4";
				case TextIDs.TEXT_RANK_NAME_5:
					return "TEXT_RANK_NAME_5";
				case TextIDs.TEXT_RANK_NAME_6:
					return "TEXT_RANK_NAME_6";
				case TextIDs.TEXT_RANK_NAME_7:
					return "TEXT_RANK_NAME_7";
				case TextIDs.TEXT_RANK_NAME_8:
					return "TEXT_RANK_NAME_8";
				case TextIDs.TEXT_RANK_NAME_9:
					return "TEXT_RANK_NAME_9";
				case TextIDs.TEXT_RANK_NAME_10:
					return "TEXT_RANK_NAME_10";
				case TextIDs.TEXT_RANK_NAME_11:
					return "TEXT_RANK_NAME_11";
				case TextIDs.TEXT_RANK_NAME_BEGINNER:
					return "TEXT_RANK_NAME_BEGINNER";
				case TextIDs.TEXT_RANK_PROMOTED:
					return "TEXT_RANK_PROMOTED";
				case TextIDs.TEXT_RANK_SCORE:
					return "TEXT_RANK_SCORE";
				case TextIDs.TEXT_RANK_TOP_10:
					return "TEXT_RANK_TOP_10";
				case TextIDs.TEXT_RANK_TOP_PERCENT:
					return "TEXT_RANK_TOP_PERCENT";
				case TextIDs.TEXT_RANK_YOU:
					return "TEXT_RANK_YOU";
				case TextIDs.TEXT_RATE_APP_NO:
					return "TEXT_RATE_APP_NO";
				case TextIDs.TEXT_RATE_APP_QUESTION:
					return "TEXT_RATE_APP_QUESTION";
				case TextIDs.TEXT_RATE_APP_REMIND:
					return "TEXT_RATE_APP_REMIND";
				case TextIDs.TEXT_RATE_APP_YES:
					return "TEXT_RATE_APP_YES";
				case TextIDs.TEXT_RESET_PROFILE_CONFIRM:
					return "TEXT_RESET_PROFILE_CONFIRM";
				case TextIDs.TEXT_RESTORE:
					return "TEXT_RESTORE";
				case TextIDs.TEXT_RESTORE_ACTIVE:
					return "TEXT_RESTORE_ACTIVE";
				case TextIDs.TEXT_RESTORE_BACKUP:
					return "TEXT_RESTORE_BACKUP";
				case TextIDs.TEXT_RESTORE_BOTS:
					return "TEXT_RESTORE_BOTS";
				case TextIDs.TEXT_RESTORE_CONFIRM:
					return "TEXT_RESTORE_CONFIRM";
				case TextIDs.TEXT_RESTORE_CURRENT_TITLE:
					return "TEXT_RESTORE_CURRENT_TITLE";
				case TextIDs.TEXT_RESTORE_DEVICE:
					return "TEXT_RESTORE_DEVICE";
				case TextIDs.TEXT_RESTORE_ERROR:
					return "TEXT_RESTORE_ERROR";
				case TextIDs.TEXT_RESTORE_FOUND:
					return "TEXT_RESTORE_FOUND";
				case TextIDs.TEXT_RESTORE_GOTO:
					return "TEXT_RESTORE_GOTO";
				case TextIDs.TEXT_RESTORE_IGNORE:
					return "TEXT_RESTORE_IGNORE";
				case TextIDs.TEXT_RESTORE_NONE:
					return "TEXT_RESTORE_NONE";
				case TextIDs.TEXT_RESTORE_OK:
					return "TEXT_RESTORE_OK";
				case TextIDs.TEXT_RESTORE_QUERY:
					return "TEXT_RESTORE_QUERY";
				case TextIDs.TEXT_RESTORE_SELECT:
					return "TEXT_RESTORE_SELECT";
				case TextIDs.TEXT_RESTORE_WAIT:
					return "TEXT_RESTORE_WAIT";
				case TextIDs.TEXT_SCHOOL_ALL:
					return "TEXT_SCHOOL_ALL";
				case TextIDs.TEXT_SCHOOL_CARRIER:
					return "TEXT_SCHOOL_CARRIER";
				case TextIDs.TEXT_SCHOOL_COMPLETE:
					return "TEXT_SCHOOL_COMPLETE";
				case TextIDs.TEXT_SCHOOL_GREEN:
					return "TEXT_SCHOOL_GREEN";
				case TextIDs.TEXT_SCHOOL_INTRO:
					return "TEXT_SCHOOL_INTRO";
				case TextIDs.TEXT_SCHOOL_RED:
					return "TEXT_SCHOOL_RED";
				case TextIDs.TEXT_SCHOOL_SPAWN:
					return "TEXT_SCHOOL_SPAWN";
				case TextIDs.TEXT_SCHOOL_STAGE:
					return "TEXT_SCHOOL_STAGE";
				case TextIDs.TEXT_SCHOOL_YELLOW:
					return "TEXT_SCHOOL_YELLOW";
				case TextIDs.TEXT_SCORE_BEAT_FRIEND:
					return "TEXT_SCORE_BEAT_FRIEND";
				case TextIDs.TEXT_SCORE_BEAT_FRIEND_SCORE:
					return "TEXT_SCORE_BEAT_FRIEND_SCORE";
				case TextIDs.TEXT_SCORE_BETTER:
					return "TEXT_SCORE_BETTER";
				case TextIDs.TEXT_SCORE_ENCOURAGE:
					return "TEXT_SCORE_ENCOURAGE";
				case TextIDs.TEXT_SCORE_FRIEND:
					return "TEXT_SCORE_FRIEND";
				case TextIDs.TEXT_SCORE_REQUIRED:
					return "TEXT_SCORE_REQUIRED";
				case TextIDs.TEXT_SHOP_ALL_BOTS_PURCHASED:
					return "TEXT_SHOP_ALL_BOTS_PURCHASED";
				case TextIDs.TEXT_SHOP_BATTERY_DESC:
					return "TEXT_SHOP_BATTERY_DESC";
				case TextIDs.TEXT_SHOP_BATTERYS:
					return "TEXT_SHOP_BATTERYS";
				case TextIDs.TEXT_SHOP_BUY:
					return "TEXT_SHOP_BUY";
				case TextIDs.TEXT_SHOP_BUYBATTERIES:
					return "TEXT_SHOP_BUYBATTERIES";
				case TextIDs.TEXT_SHOP_BUYBOTS:
					return "TEXT_SHOP_BUYBOTS";
				case TextIDs.TEXT_SHOP_BUYCOINS:
					return "TEXT_SHOP_BUYCOINS";
				case TextIDs.TEXT_SHOP_BUYCRYSTALS:
					return "TEXT_SHOP_BUYCRYSTALS";
				case TextIDs.TEXT_SHOP_BUYITEMS:
					return "TEXT_SHOP_BUYITEMS";
				case TextIDs.TEXT_SHOP_CANT_BUY:
					return "TEXT_SHOP_CANT_BUY";
				case TextIDs.TEXT_SHOP_CANT_BUY_BOTS:
					return "TEXT_SHOP_CANT_BUY_BOTS";
				case TextIDs.TEXT_SHOP_COINS:
					return "TEXT_SHOP_COINS";
				case TextIDs.TEXT_SHOP_COINS_DESC:
					return "TEXT_SHOP_COINS_DESC";
				case TextIDs.TEXT_SHOP_CONFIRM_BUY_COINS:
					return "TEXT_SHOP_CONFIRM_BUY_COINS";
				case TextIDs.TEXT_SHOP_CONFIRM_BUY_MONEY:
					return "TEXT_SHOP_CONFIRM_BUY_MONEY";
				case TextIDs.TEXT_SHOP_CONFIRM_RECRUIT_COINS:
					return "TEXT_SHOP_CONFIRM_RECRUIT_COINS";
				case TextIDs.TEXT_SHOP_DISABLED:
					return "TEXT_SHOP_DISABLED";
				case TextIDs.TEXT_SHOP_FREE:
					return "TEXT_SHOP_FREE";
				case TextIDs.TEXT_SHOP_HELP_BATTERIES:
					return "TEXT_SHOP_HELP_BATTERIES";
				case TextIDs.TEXT_SHOP_HELP_BOTS:
					return "TEXT_SHOP_HELP_BOTS";
				case TextIDs.TEXT_SHOP_HELP_COINS:
					return "TEXT_SHOP_HELP_COINS";
				case TextIDs.TEXT_SHOP_HELP_CRYSTALS:
					return "TEXT_SHOP_HELP_CRYSTALS";
				case TextIDs.TEXT_SHOP_LOADING:
					return "TEXT_SHOP_LOADING";
				case TextIDs.TEXT_SHOP_LOADING_FAILED:
					return "TEXT_SHOP_LOADING_FAILED";
				case TextIDs.TEXT_SHOP_POWER_CRYSTAL_DESC:
					return "TEXT_SHOP_POWER_CRYSTAL_DESC";
				case TextIDs.TEXT_SHOP_POWER_CRYSTALS:
					return "TEXT_SHOP_POWER_CRYSTALS";
				case TextIDs.TEXT_SHOP_PROCESSING_PURCHASE:
					return "TEXT_SHOP_PROCESSING_PURCHASE";
				case TextIDs.TEXT_SHOP_RECRUIT:
					return "TEXT_SHOP_RECRUIT";
				case TextIDs.TEXT_SHOP_SALE_BONUS:
					return "TEXT_SHOP_SALE_BONUS";
				case TextIDs.TEXT_SHOP_SALE_DISCOUNT:
					return "TEXT_SHOP_SALE_DISCOUNT";
				case TextIDs.TEXT_SHOP_SALE_PRICE:
					return "TEXT_SHOP_SALE_PRICE";
				case TextIDs.TEXT_SHOP_TITLE:
					return "TEXT_SHOP_TITLE";
				case TextIDs.TEXT_SHORT_XP:
					return "TEXT_SHORT_XP";
				case TextIDs.TEXT_SOCIAL_MEDIA_POST_FACEBOOK_BODY_15:
					return "TEXT_SOCIAL_MEDIA_POST_FACEBOOK_BODY_15";
				case TextIDs.TEXT_SOCIAL_MEDIA_POST_FACEBOOK_BODY_21:
					return "TEXT_SOCIAL_MEDIA_POST_FACEBOOK_BODY_21";
				case TextIDs.TEXT_SOCIAL_MEDIA_POST_TWITTER_BODY_15:
					return "TEXT_SOCIAL_MEDIA_POST_TWITTER_BODY_15";
				case TextIDs.TEXT_SOCIAL_MEDIA_POST_TWITTER_BODY_21:
					return "TEXT_SOCIAL_MEDIA_POST_TWITTER_BODY_21";
				case TextIDs.TEXT_STAGE_COMPLETE:
					return "TEXT_STAGE_COMPLETE";
				case TextIDs.TEXT_STAGE_TITLE:
					return "TEXT_STAGE_TITLE";
				case TextIDs.TEXT_STATS_ACHIEVEMENT_POINTS:
					return "TEXT_STATS_ACHIEVEMENT_POINTS";
				case TextIDs.TEXT_STATS_BEST_SCORE:
					return "TEXT_STATS_BEST_SCORE";
				case TextIDs.TEXT_STATS_CASH:
					return "TEXT_STATS_CASH";
				case TextIDs.TEXT_STATS_COINS:
					return "TEXT_STATS_COINS";
				case TextIDs.TEXT_STATS_COINS_EARNED:
					return "TEXT_STATS_COINS_EARNED";
				case TextIDs.TEXT_STATS_GAMES_PLAYED:
					return "TEXT_STATS_GAMES_PLAYED";
				case TextIDs.TEXT_STATS_GRAPH_TITLE:
					return "TEXT_STATS_GRAPH_TITLE";
				case TextIDs.TEXT_STATS_HIGHEST_SCORE:
					return "TEXT_STATS_HIGHEST_SCORE";
				case TextIDs.TEXT_STATS_LAST_SCORE:
					return "TEXT_STATS_LAST_SCORE";
				case TextIDs.TEXT_STATS_LONGEST_TIME:
					return "TEXT_STATS_LONGEST_TIME";
				case TextIDs.TEXT_STATS_RANK:
					return "TEXT_STATS_RANK";
				case TextIDs.TEXT_STATS_REQUIRE_LOGIN:
					return "TEXT_STATS_REQUIRE_LOGIN";
				case TextIDs.TEXT_STATS_SCORE:
					return "TEXT_STATS_SCORE";
				case TextIDs.TEXT_STATS_SHIPS_CRASHED:
					return "TEXT_STATS_SHIPS_CRASHED";
				case TextIDs.TEXT_STATS_SHIPS_LANDED:
					return "TEXT_STATS_SHIPS_LANDED";
				case TextIDs.TEXT_STATS_TITLE:
					return "TEXT_STATS_TITLE";
				case TextIDs.TEXT_STORE_PRODUCT_DESCRIPTION_18:
					return "TEXT_STORE_PRODUCT_DESCRIPTION_18";
				case TextIDs.TEXT_STORE_PRODUCT_DESCRIPTION_19:
					return "TEXT_STORE_PRODUCT_DESCRIPTION_19";
				case TextIDs.TEXT_STORE_PRODUCT_DESCRIPTION_20:
					return "TEXT_STORE_PRODUCT_DESCRIPTION_20";
				case TextIDs.TEXT_STORE_PRODUCT_TITLE_18:
					return "TEXT_STORE_PRODUCT_TITLE_18";
				case TextIDs.TEXT_STORE_PRODUCT_TITLE_19:
					return "TEXT_STORE_PRODUCT_TITLE_19";
				case TextIDs.TEXT_STORE_PRODUCT_TITLE_20:
					return "TEXT_STORE_PRODUCT_TITLE_20";
				case TextIDs.TEXT_STR_BUY_FULL_GAME:
					return "TEXT_STR_BUY_FULL_GAME";
				case TextIDs.TEXT_STR_INTERRUPT_MUSIC:
					return "TEXT_STR_INTERRUPT_MUSIC";
				case TextIDs.TEXT_STR_MENU_CONFIRM_RETURN_TO_MAIN:
					return "TEXT_STR_MENU_CONFIRM_RETURN_TO_MAIN";
				case TextIDs.TEXT_STR_NEXT_5:
					return "TEXT_STR_NEXT_5";
				case TextIDs.TEXT_STR_PREVIOUS_5:
					return "TEXT_STR_PREVIOUS_5";
				case TextIDs.TEXT_STRING_LIVE_ERROR:
					return "TEXT_STRING_LIVE_ERROR";
				case TextIDs.TEXT_STRING_UPDATE_AVAILABLE:
					return "TEXT_STRING_UPDATE_AVAILABLE";
				case TextIDs.TEXT_STRING_UPDATE_GAME:
					return "TEXT_STRING_UPDATE_GAME";
				case TextIDs.TEXT_STRING_UPDATE_NOW:
					return "TEXT_STRING_UPDATE_NOW";
				case TextIDs.TEXT_STRING_UPLOAD_FAILED:
					return "TEXT_STRING_UPLOAD_FAILED";
				case TextIDs.TEXT_SWITCHUSER:
					return "TEXT_SWITCHUSER";
				case TextIDs.TEXT_TIME_DAYS:
					return "TEXT_TIME_DAYS";
				case TextIDs.TEXT_TIME_HOURS:
					return "TEXT_TIME_HOURS";
				case TextIDs.TEXT_TIME_MINUTES:
					return "TEXT_TIME_MINUTES";
				case TextIDs.TEXT_TIME_SECONDS:
					return "TEXT_TIME_SECONDS";
				case TextIDs.TEXT_TIP_DESC_ADRIFT:
					return "TEXT_TIP_DESC_ADRIFT";
				case TextIDs.TEXT_TIP_DESC_BONUS:
					return "TEXT_TIP_DESC_BONUS";
				case TextIDs.TEXT_TIP_DESC_BOOST:
					return "TEXT_TIP_DESC_BOOST";
				case TextIDs.TEXT_TIP_DESC_CARGO_MONEY:
					return "TEXT_TIP_DESC_CARGO_MONEY";
				case TextIDs.TEXT_TIP_DESC_CARRIER:
					return "TEXT_TIP_DESC_CARRIER";
				case TextIDs.TEXT_TIP_DESC_DRONE:
					return "TEXT_TIP_DESC_DRONE";
				case TextIDs.TEXT_TIP_DESC_DROPPER:
					return "TEXT_TIP_DESC_DROPPER";
				case TextIDs.TEXT_TIP_DESC_SHOOTER:
					return "TEXT_TIP_DESC_SHOOTER";
				case TextIDs.TEXT_TIP_DESC_SNAKE:
					return "TEXT_TIP_DESC_SNAKE";
				case TextIDs.TEXT_TIP_DESC_SPLITTER:
					return "TEXT_TIP_DESC_SPLITTER";
				case TextIDs.TEXT_TIP_TITLE_ADRIFT:
					return "TEXT_TIP_TITLE_ADRIFT";
				case TextIDs.TEXT_TIP_TITLE_BONUS:
					return "TEXT_TIP_TITLE_BONUS";
				case TextIDs.TEXT_TIP_TITLE_BOOST:
					return "TEXT_TIP_TITLE_BOOST";
				case TextIDs.TEXT_TIP_TITLE_CARGO_MONEY:
					return "TEXT_TIP_TITLE_CARGO_MONEY";
				case TextIDs.TEXT_TIP_TITLE_CARRIER:
					return "TEXT_TIP_TITLE_CARRIER";
				case TextIDs.TEXT_TIP_TITLE_DRONE:
					return "TEXT_TIP_TITLE_DRONE";
				case TextIDs.TEXT_TIP_TITLE_DROPPER:
					return "TEXT_TIP_TITLE_DROPPER";
				case TextIDs.TEXT_TIP_TITLE_SHOOTER:
					return "TEXT_TIP_TITLE_SHOOTER";
				case TextIDs.TEXT_TIP_TITLE_SNAKE:
					return "TEXT_TIP_TITLE_SNAKE";
				case TextIDs.TEXT_TIP_TITLE_SPLITTER:
					return "TEXT_TIP_TITLE_SPLITTER";
				case TextIDs.TEXT_TWITTER_IDENT:
					return "TEXT_TWITTER_IDENT";
				case TextIDs.TEXT_TWITTER_LOGIN_ERROR:
					return "TEXT_TWITTER_LOGIN_ERROR";
				case TextIDs.TEXT_TWITTER_NO_ACCOUNTS:
					return "TEXT_TWITTER_NO_ACCOUNTS";
				case TextIDs.TEXT_TWITTER_PASSWORD:
					return "TEXT_TWITTER_PASSWORD";
				case TextIDs.TEXT_TWITTER_POST:
					return "TEXT_TWITTER_POST";
				case TextIDs.TEXT_TWITTER_POST_DUPLICATE:
					return "TEXT_TWITTER_POST_DUPLICATE";
				case TextIDs.TEXT_TWITTER_POST_FAILED:
					return "TEXT_TWITTER_POST_FAILED";
				case TextIDs.TEXT_TWITTER_POST_HIGHSCORE:
					return "TEXT_TWITTER_POST_HIGHSCORE";
				case TextIDs.TEXT_TWITTER_POST_NEWSCORE:
					return "TEXT_TWITTER_POST_NEWSCORE";
				case TextIDs.TEXT_TWITTER_POSTING:
					return "TEXT_TWITTER_POSTING";
				case TextIDs.TEXT_TWITTER_REQUIRE_LOGIN:
					return "TEXT_TWITTER_REQUIRE_LOGIN";
				case TextIDs.TEXT_TWITTER_TITLE:
					return "TEXT_TWITTER_TITLE";
				case TextIDs.TEXT_UNABLE_TO_CONNECT:
					return "TEXT_UNABLE_TO_CONNECT";
				case TextIDs.TEXT_UPDATE_PROMPT_AVAILABLE:
					return "TEXT_UPDATE_PROMPT_AVAILABLE";
				case TextIDs.TEXT_UPDATE_PROMPT_LATER:
					return "TEXT_UPDATE_PROMPT_LATER";
				case TextIDs.TEXT_UPDATE_PROMPT_REQUIRED:
					return "TEXT_UPDATE_PROMPT_REQUIRED";
				case TextIDs.TEXT_UPDATE_PROMPT_UPDATE:
					return "TEXT_UPDATE_PROMPT_UPDATE";
				case TextIDs.TEXT_MANUAL_INFINITE1_NOXBOXLIVE:
					return "TEXT_MANUAL_INFINITE1_NOXBOXLIVE";
				case TextIDs.TEXT_MENU_HELP:
					return "TEXT_MENU_HELP";
				case TextIDs.TEXT_EA_LEGAL1:
					return "TEXT_EA_LEGAL1";
				case TextIDs.TEXT_EA_LEGAL2:
					return "TEXT_EA_LEGAL2";
				case TextIDs.TEXT_EA_LEGAL3:
					return "TEXT_EA_LEGAL3";
				case TextIDs.TEXT_EA_LEGAL4:
					return "TEXT_EA_LEGAL4";
				case TextIDs.TEXT_MENU_VERSION:
					return "TEXT_MENU_VERSION";
				// TEXT_TOTAL_LINES has a name here but no case in getStrID, so this name has no
				// path back to an id through that method.
				case TextIDs.TEXT_TOTAL_LINES:
					return "TEXT_TOTAL_LINES";
				default:
					break;
			}

			// Every id without a case returns the empty literal, including the -1 from a failed
			// getStrID lookup.
			return "";
		}

		/// <summary>
		/// Computes the well-known djb2 string hash: start at 5381 and, for each UTF-16 char, set
		/// hash to hash * 33 + c, written as (hash &lt;&lt; 5) + hash, then reduce modulo
		/// 275604541. Example: "a" gives 5381 * 33 + 97 = 177670, which is below the modulus and
		/// returned unchanged.
		/// </summary>
		internal static uint getStrHash(string str)
		{
			uint hash = 5381;
			char c;
			foreach (char c_ in str)
			{
				c = c_;
				// uint arithmetic wraps on overflow in the default unchecked context, so long
				// strings do not throw and the running value stays modulo 2^32 until the final
				// reduction.
				hash = ((hash << 5) + hash) + c;
			}

			// Keeps every result below 275604541, the range getStrID's case labels lie in; a null
			// str throws in the foreach before this line is reached.
			return hash % 275604541u;
		}
	}
}
