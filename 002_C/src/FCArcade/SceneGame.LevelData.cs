/*
 * Loads a level's geometry and its spawn rules from BRD files into the scene's own tables.
 * loadLevelData reads Vertex chunks, mirrors their coordinates and fills m_vVerts along with the
 * capped spawn-point and turret-point arrays. loadPlaneData fills three tables in a fixed order:
 * plane types, then phases that look up those types by uid, then stages that look up phases by
 * uid. Each pass relies on the table filled by the pass before it. Both loaders return false only
 * when the file or its root chunk is missing; caps that are exceeded and bad references are
 * reported through helper.showError, and loading goes on. Both also use the global scratch string
 * g_tmpStr. Small helpers decide whether coins may spawn and show a yes/no purchase prompt.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace FCArcade
{
    #region Class/Struct/Enum declarations

    public partial class SceneGame : Scene
    {
        protected enum BackgroundImageEnum
        {
            BGIMG_EDGE = 2,
            BGIMG_PLANET = 4,
            BGIMG_CLOUDS = 5,
            BGIMG_STARS = 15,
            BGIMG_LINES = 25,
            BGIMG_IMGS = 15
        }

        protected enum BackgroundStepEnum
        {
            STEP_RED,
            STEP_YELLOW,
            STEP_GREEN,
            STEP_ALL,
            STEP_SPAWN,
            STEP_CARRIER,
            STEP_NORM_INIT,
            STEP_NORM_RUN,
            STEP_NORM_WAIT,
            STEP_END
        }

        /// <summary>
        /// NUM_BASE_IMGS equals the number of members before it, 5, so it can serve as the length
        /// of an array indexed by the other members.
        /// </summary>
        public enum BaseImageEnum
        {
            IMG_MAIN,
            IMG_BONUS,
            IMG_TURRET,
            IMG_FLAME,
            IMG_MULTIPLIER,
            NUM_BASE_IMGS
        }

        /// <summary>
        /// Mutable holder with public fields; vPos starts at the origin and both plane references
        /// start null.
        /// </summary>
        public class Warning
        {
            public int nTime;
            public int nFadeTime;
            public Plane pPlane1, pPlane2;
            public Vec2D vPos = new Vec2D(0f);
            public float fSize;
        }

        protected enum MsgBoxID
        {
            BuyPromotionID
        };

        /// <summary>
        /// Mutable holder; the position and size vectors start at zero, and bFlip holds two
        /// separate flip flags that both start false.
        /// </summary>
        protected class ScrollImg
        {
            public int nThemeImg;
            public Vec2D m_vPos = new Vec2D(0f);
            public Vec2D m_vSize = new Vec2D(0f);
            public float fAlpha;
            public bool[] bFlip = new bool[2];
        }
        #endregion

        /// <summary>
        /// Appends every Vertex child of the Level chunk to m_vVerts and registers flagged vertices
        /// as spawn or turret points. It still returns true when points were dropped for exceeding
        /// their caps; sDir is only used to prefix the background file name.
        /// </summary>
        protected bool loadLevelData(string sFile, string sDir)
        {
            updateBrds(sFile);
            BrdReader reader = new BrdReader();
            if (!(reader.loadFile(sFile)))
            {
                helper.showError("Map Layout Load Failed! [{0}]", sFile);
                return false;
            }
            BrdChunk root = reader.getFirstNamedChild(reader.getRootChunk(), "Level");
            if (!(reader.isChunkValid(root)))
            {
                helper.showError("Level data load failed ... crap!");
                return false;
            }
            // g_tmpStr is global scratch shared with the other loaders; here it ends up holding
            // the directory followed by the BackGroundFileName value.
            GlobalMembers.g_tmpStr = sDir;
            string sImgFile = "";
            reader.getStr(root, "BackGroundFileName", ref sImgFile, 256 - sImgFile.Length - 1);
            GlobalMembers.g_tmpStr = GlobalMembers.g_tmpStr + sImgFile;
            MapVert vert = new MapVert();
            BrdChunk ch = new BrdChunk();
            // Walks the sibling chunks named Vertex in file order; x, y and Flags default to 0
            // when absent, and a single vert local is reused on every pass.
            for (ch = reader.getFirstNamedChild(root, "Vertex"); reader.isChunkValid(ch); ch = reader.getNextNamedChunk(ch, "Vertex"))
            {
                reader.getFloat(ch, "x", ref vert.x, 0);
                reader.getFloat(ch, "y", ref vert.y, 0);
                reader.getInt(ch, "Flags", ref vert.nFlags, 0);
                reader.getInt(ch, "Property", ref vert.nPropties);
                reader.getInt(ch, "Tag", ref vert.nTags);
                reader.getInt(ch, "MovingPlatformPauseTime", ref vert.nPauseTime);
                // JUST ONE HECK Y Value
                vert.y = 320 - vert.y;
                // Both axes are mirrored: y becomes 320 minus y and x becomes 480 minus x, so a
                // file vertex at (100, 20) is stored as (380, 300).
                vert.x = 480 - vert.x;
                // The vertex is stored before the spawn checks, so a point that a cap rejects
                // below still appears in m_vVerts.
                m_vVerts.Add(vert);
                // is this vert a spawn point?
                if ((vert.nFlags & 2) != 0)
                {
                    // Flag value 2 marks a special vertex; Property 1 makes it a spawn point,
                    // Property 2 makes it a turret point, and any other property leaves it a plain
                    // vertex.
                    if (vert.nPropties == 1)
                    {
                        // m_pSpawnPoints takes at most 20 entries; a 21st spawn vertex is reported
                        // and skipped, and the loop carries on with the next vertex.
                        if (m_nSpawnPoints >= 20)
                        {
                            helper.showError("Too many spawn points!");
                        }
                        else
                        {
                            // A new spawn point starts with a zero minimum spawn time and takes
                            // the vertex tag and the already mirrored position.
                            m_pSpawnPoints[m_nSpawnPoints].nMinSpawnTime = 0;
                            m_pSpawnPoints[m_nSpawnPoints].nTag = vert.nTags;
                            m_pSpawnPoints[m_nSpawnPoints].vPos.set(vert.x, vert.y);
                            m_nSpawnPoints++;
                        }
                    }
                    else if (vert.nPropties == 2)
                    {
                        // Turret points are capped at 12; extra turret vertices are reported and
                        // ignored in the same way as extra spawn points.
                        if (m_nTurretPoints >= 12)
                        {
                            helper.showError("Too many turrent points!");
                        }
                        else
                        {
                            // Each turret starts closed, not shooting and with its timer at zero.
                            m_pTurretPoints[m_nTurretPoints].nTag = vert.nTags;
                            m_pTurretPoints[m_nTurretPoints].vPos.set(vert.x, vert.y);
                            m_pTurretPoints[m_nTurretPoints].bShoot = false;
                            m_pTurretPoints[m_nTurretPoints].bOpen = false;
                            m_pTurretPoints[m_nTurretPoints].nTime = 0;
                            m_nTurretPoints++;
                        }
                    }
                }
            }
            // ok, we have the map vertices, complete the import!
            return true;
        }

        /// <summary>
        /// Reads the root chunk in three passes: plane types, phases, then stages. The order is
        /// required because phases resolve plane uids through getPlaneType and stages resolve phase
        /// uids through getPhase. Returns false only when the file or the root chunk is missing.
        /// </summary>
        protected bool loadPlaneData(string sFile, string sDir)
        {
            updateBrds(sFile);
            BrdReader reader = new BrdReader();
            if (!(reader.loadFile(sFile)))
            {
                helper.showError("Map Config Layout Load Failed! [{0}]", sFile);
                return false;
            }
            BrdChunk root = reader.getFirstNamedChild(reader.getRootChunk(), "root");
            if (!(reader.isChunkValid(root)))
            {
                helper.showError("Level data load failed ... No root element [{0}]", sFile);
                return false;
            }
            // testphase is optional, with -1 given as the default for m_nForcedPhase.
            reader.getInt(root, "testphase", ref m_nForcedPhase, -1);
            // The old background handle is passed to unload before the new load overwrites it.
            GlobalMembers.mgrTexture.unload(ref m_nImgBackground);
            GlobalMembers.g_tmpStr = sDir;
            int nLoc = GlobalMembers.g_tmpStr.Length;
            string img = "";
            // The read length is limited to 256 minus the directory length minus one; a
            // 20-character sDir leaves 235. The texture must load before the plane loop reuses
            // g_tmpStr for cast names.
            reader.getStr(root, "background", ref img, 256 - nLoc - 1);
            GlobalMembers.g_tmpStr = GlobalMembers.g_tmpStr + img;
            m_nImgBackground = GlobalMembers.mgrTexture.load(GlobalMembers.g_tmpStr, PtoImgFormat.IMG_FORMAT_RGB, false, false);
            BrdChunk ch = new BrdChunk();
            // let's load our all-important plane classes
            for (ch = reader.getFirstNamedChild(root, "plane"); reader.isChunkValid(ch); ch = reader.getNextNamedChunk(ch, "plane"))
            {
                // m_pPlaneTypes has 32 slots; when a 33rd plane chunk is reached it is reported,
                // and it and every later plane chunk are skipped.
                if (m_nPlaneTypes >= 32)
                {
                    helper.showError("Too many plane types!");
                    break; // TOO MANY
                }
                // nIndex records the slot position, so a type's index matches its position in
                // m_pPlaneTypes.
                m_pPlaneTypes[m_nPlaneTypes].nIndex = m_nPlaneTypes;
                // runwayTag is read through an int local seeded from the slot's current tag, with
                // -1 as the default, and is cast back to RunwayTag after the other attributes are
                // read.
                int tag = (int)m_pPlaneTypes[m_nPlaneTypes].nRunwayTag;
                reader.getInt(ch, "uid", ref m_pPlaneTypes[m_nPlaneTypes].uid, -1);
                reader.getInt(ch, "runwayTag", ref tag, -1);
                // Defaults when attributes are absent: speed 0.25, boost multiplier 1.0, size 32,
                // difficulty 0 and score 1.
                reader.getFloat(ch, "speed", ref m_pPlaneTypes[m_nPlaneTypes].nSpeed, 0.25f);
                reader.getFloat(ch, "boostMult", ref m_pPlaneTypes[m_nPlaneTypes].nBoostMultiplier, 1.0f);
                reader.getFloat(ch, "size", ref m_pPlaneTypes[m_nPlaneTypes].nSize, 32);
                reader.getFloat(ch, "difficulty", ref m_pPlaneTypes[m_nPlaneTypes].nDifficulty, 0);
                reader.getInt(ch, "score", ref m_pPlaneTypes[m_nPlaneTypes].nScore, 1);
                reader.getStr(ch, "sprite", ref m_pPlaneTypes[m_nPlaneTypes].sSprite, 256);
                reader.getStr(ch, "glow", ref m_pPlaneTypes[m_nPlaneTypes].sSpriteGlow, 256);
                m_pPlaneTypes[m_nPlaneTypes].nRunwayTag = (RunwayTag)tag;
                // The tint follows the runway tag: green, yellow, red and bonus each get a fixed
                // colour, with bonus sharing yellow's, and any other tag gets white.
                if (m_pPlaneTypes[m_nPlaneTypes].nRunwayTag == RunwayTag.RUNWAY_TAG_GREEN)
                {
                    m_pPlaneTypes[m_nPlaneTypes].colour.set(99, 255, 109, 255);
                }
                else if (m_pPlaneTypes[m_nPlaneTypes].nRunwayTag == RunwayTag.RUNWAY_TAG_YELLOW)
                {
                    m_pPlaneTypes[m_nPlaneTypes].colour.set(255, 247, 101, 255);
                }
                else if (m_pPlaneTypes[m_nPlaneTypes].nRunwayTag == RunwayTag.RUNWAY_TAG_RED)
                {
                    m_pPlaneTypes[m_nPlaneTypes].colour.set(251, 77, 111, 255);
                }
                else if (m_pPlaneTypes[m_nPlaneTypes].nRunwayTag == RunwayTag.RUNWAY_TAG_BONUS)
                {
                    m_pPlaneTypes[m_nPlaneTypes].colour.set(255, 247, 101, 255);
                }
                else
                {
                    m_pPlaneTypes[m_nPlaneTypes].colour.set(255, 255, 255, 255);
                }
                // A type whose uid is 80 replaces the tag colour with its own tint, whatever its
                // runway tag.
                if (m_pPlaneTypes[m_nPlaneTypes].uid == 80)
                {
                    m_pPlaneTypes[m_nPlaneTypes].colour.set(190, 95, 219, 255);
                }
                // These baseline behaviour flags apply to every type. Each cast branch below
                // changes only the flags it names, so a cast keeps every default it does not
                // mention.
                m_pPlaneTypes[m_nPlaneTypes].bCountMe = true;
                m_pPlaneTypes[m_nPlaneTypes].bCanStop = false;
                m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = true;
                m_pPlaneTypes[m_nPlaneTypes].bCanCollide = true;
                m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = true;
                m_pPlaneTypes[m_nPlaneTypes].bCanSpawnWarnings = true;
                m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = true;
                m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = true;
                m_pPlaneTypes[m_nPlaneTypes].bCanTarget = false;
                m_pPlaneTypes[m_nPlaneTypes].bCanLeaveScreen = false;
                m_pPlaneTypes[m_nPlaneTypes].zHeight = 0; // air
                m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_NONE;
                // The cast name is read into the shared g_tmpStr; an empty result keeps
                // CAST_PLANE_NONE and all the default flags.
                reader.getStr(ch, "cast", ref GlobalMembers.g_tmpStr, 256);
                if (GlobalMembers.g_tmpStr.Length >= 1)
                {
                    if (GlobalMembers.g_tmpStr == "bomb")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_BOMB;
                        m_pPlaneTypes[m_nPlaneTypes].bCanStop = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "snake")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_SNAKE;
                    }
                    else if (GlobalMembers.g_tmpStr == "splitter")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_SPLITTER;
                    }
                    else if (GlobalMembers.g_tmpStr == "shooter")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_SHOOTER;
                    }
                    else if (GlobalMembers.g_tmpStr == "bullet")
                    {
                        // bullets can be destroyed by a laser, but not sucked by the vacume
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        // The bullet cast keeps CAST_PLANE_NONE; only these two flags set it apart
                        // from a plain plane.
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "dropper")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_DROPPER;
                    }
                    else if (GlobalMembers.g_tmpStr == "drone")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_DRONE;
                        m_pPlaneTypes[m_nPlaneTypes].bCanStop = true;
                    }
                    else if (GlobalMembers.g_tmpStr == "bonus")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_BONUS;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "carrier")
                    {
                        // Carriers get zHeight -10, below the default of 0, while the two cargo
                        // casts use 10.
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_CARRIER;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanLeaveScreen = true;
                        m_pPlaneTypes[m_nPlaneTypes].zHeight = -10;
                    }
                    else if (GlobalMembers.g_tmpStr == "adrift")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_ADRIFT_PERSON;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                        // The runway tag switches to RUNWAY_TAG_COINS after the tint was chosen,
                        // so an adrift type keeps the colour of the tag read from the file.
                        m_pPlaneTypes[m_nPlaneTypes].nRunwayTag = RunwayTag.RUNWAY_TAG_COINS;
                    }
                    else if (GlobalMembers.g_tmpStr == "playerm")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_MISSILE_PLAYER;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanLeaveScreen = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "bossm")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_MISSILE_BOSS;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanLeaveScreen = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "asteroid")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_ASTEROID;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "stardust")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_STARDUST;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "cargo_money")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_CARGO_MONEY;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                        m_pPlaneTypes[m_nPlaneTypes].zHeight = 10;
                    }
                    else if (GlobalMembers.g_tmpStr == "cargo_missiles")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_CARGO_MISSILES;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                        m_pPlaneTypes[m_nPlaneTypes].zHeight = 10;
                    }
                    else if (GlobalMembers.g_tmpStr == "parasite")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_PLANE_PARASITE;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "satellite")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_PLANE_SATELLITE;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSlowDown = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanSpawnWarnings = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "war_shooter")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_PLANE_SHOOTER;
                    }
                    else if (GlobalMembers.g_tmpStr == "war_laserer")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_PLANE_LASERER;
                    }
                    else if (GlobalMembers.g_tmpStr == "war_dropper")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_PLANE_DROPPER;
                    }
                    else if (GlobalMembers.g_tmpStr == "war_launcher")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_PLANE_LAUNCHER;
                        // war_launcher is the only cast that turns bCanTarget on.
                        m_pPlaneTypes[m_nPlaneTypes].bCanTarget = true;
                    }
                    else if (GlobalMembers.g_tmpStr == "war_turret")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_PLANE_TURRET;
                    }
                    else if (GlobalMembers.g_tmpStr == "war_bullet")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_BULLET;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanLeaveScreen = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "war_missile")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_MISSILE;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanLeaveScreen = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "war_mine")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_MINE;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanStop = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                    }
                    else if (GlobalMembers.g_tmpStr == "war_ship_missile")
                    {
                        m_pPlaneTypes[m_nPlaneTypes].cast = PlaneCast.CAST_WAR_SHIP_MISSILE;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeTouched = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeAttached = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanBeEaten = false;
                        m_pPlaneTypes[m_nPlaneTypes].bCanLeaveScreen = true;
                        m_pPlaneTypes[m_nPlaneTypes].bCountMe = false;
                    }
                    else
                    {
                        // An unrecognised cast is reported, and the type keeps CAST_PLANE_NONE and
                        // the default flags.
                        helper.showError("Unknown plane cast '{0}'", GlobalMembers.g_tmpStr);
                    }
                }
                // Sprite and glow textures both load as RGBA from the names given in the file,
                // without sDir in front.
                m_pPlaneTypes[m_nPlaneTypes].m_nTexture = GlobalMembers.mgrTexture.load(m_pPlaneTypes[m_nPlaneTypes].sSprite, PtoImgFormat.IMG_FORMAT_RGBA, false, false);
                m_pPlaneTypes[m_nPlaneTypes].m_nTextureGlow = GlobalMembers.mgrTexture.load(m_pPlaneTypes[m_nPlaneTypes].sSpriteGlow, PtoImgFormat.IMG_FORMAT_RGBA, false, false);
                // determine if this data is a single frame of multiple, and auto-calc a new glow if needed
                m_pPlaneTypes[m_nPlaneTypes].m_nFrameSize = -1;
                // See if we got a scaled one
                int nUnderScoreLoc = m_pPlaneTypes[m_nPlaneTypes].sSprite.LastIndexOf('_');
                // A sprite name whose last underscore is followed by digits and .png encodes a
                // frame size. For example, ship_64.png gives the substring _64.png; its 64 is
                // scaled by nSpriteScale, so a scale of 1.5 gives 96. Without a match,
                // m_nFrameSize stays -1.
                if (nUnderScoreLoc != -1)
                {
                    int scaledRate = 0;
                    String scaleStr = m_pPlaneTypes[m_nPlaneTypes].sSprite.Substring(nUnderScoreLoc);
                    Regex r = new Regex("_\\d+\\.png");
                    if (r.IsMatch(scaleStr))
                    {
                        // Substring(1, Length - 5) drops the leading underscore and the
                        // four-character .png suffix; the int cast truncates the scaled value
                        // toward zero.
                        scaledRate = Int32.Parse(scaleStr.Substring(1, scaleStr.Length - 5));
                        scaledRate = (int)(scaledRate * GlobalMembers.g_GameState.nSpriteScale);
                        m_pPlaneTypes[m_nPlaneTypes].m_nFrameSize = scaledRate;
                    }
                }
                // Create the sprite for this picture
                m_pPlaneTypes[m_nPlaneTypes].m_SpriteColour.setImage(m_pPlaneTypes[m_nPlaneTypes].m_nTextureGlow, m_pPlaneTypes[m_nPlaneTypes].m_nFrameSize);
                // The count advances only after the slot is fully set up, so an overflow break
                // leaves no half-filled type counted.
                m_nPlaneTypes++;
            }
            // now load in the phases
            for (ch = reader.getFirstNamedChild(root, "phase"); reader.isChunkValid(ch); ch = reader.getNextNamedChunk(ch, "phase"))
            {
                // Each phase chunk becomes a new Phase appended to m_vPhases; a duplicate uid is
                // reported, but the phase is still added.
                Phase phase = new Phase();
                reader.getInt(ch, "uid", ref phase.uid, -1);
                reader.getInt(ch, "count", ref phase.nSpawnCount, 1);
                if (getPhase(phase.uid) != null)
                {
                    helper.showError("Two phases with a UID of {0}.  UID MUST BE UNIQUE!!", phase.uid.ToString());
                }
                // Both 12-slot spawn tables are cleared first: no types stored and plane uid -1 in
                // each of their three type slots.
                phase.nTotalProb = 0;
                phase.nI = phase.nR = 0;
                for (int r = 0; r < 12; r++)
                {
                    phase.spnRepeat[r].nT = 0;
                    phase.spnInitial[r].nT = 0;
                    for (int a = 0; a < 3; a++)
                    {
                        phase.spnRepeat[r].pTypes[a].nPlaneUID = -1;
                        phase.spnInitial[r].pTypes[a].nPlaneUID = -1;
                    }
                }
                BrdChunk spawn = new BrdChunk();
                for (spawn = reader.getFirstNamedChild(ch, "spawn"); reader.isChunkValid(spawn); spawn = reader.getNextNamedChunk(spawn, "spawn"))
                {
                    // The loop stops once either table is full, so a phase that already has 12
                    // repeat spawns also loses any later instant spawns.
                    if (phase.nR >= 12 || phase.nI >= 12)
                    {
                        helper.showError("Too many spawns in phase {0}", phase.uid.ToString());
                        break; // TOO MANY
                    }
                    // A spawn goes to the repeat table unless its instant attribute starts with t
                    // or T; r2 records which table was chosen.
                    SpawnInfo spInfo = phase.spnRepeat[phase.nR];
                    bool r2 = true;
                    // see if this is an immediate spawn, stored in a separate
                    // spawn thing or it's a run at the path repeatedly thing
                    if (reader.getStr(spawn, "instant", ref GlobalMembers.g_tmpStr, 256))
                    {
                        if (GlobalMembers.g_tmpStr[0] == 't' || GlobalMembers.g_tmpStr[0] == 'T')
                        {
                            spInfo = phase.spnInitial[phase.nI];
                            r2 = false;
                        }
                    }
                    // get probability of this spawn happening
                    reader.getInt(spawn, "prob", ref spInfo.nProb, 1);
                    // see if we got some weaver values instead of a single plane
                    if (reader.getAttributeType(spawn, "plane") == ChunkType.CHUNK_TYPE_STRING && reader.getStr(spawn, "plane", ref GlobalMembers.g_tmpStr, 256))
                    {
                        // use a tokenizer, get the list of plane id's
                        string tok = StringFunctions.StrTok(GlobalMembers.g_tmpStr, ",");
                        // The string form lists plane uids separated by commas, and tokens are
                        // read until three types are stored. For example, "4,0,9,12,7" with all
                        // types known stores 4, 9 and 12, skips 0 and never reaches 7.
                        while (tok != null && spInfo.nT < 3)
                        {
                            // Convert.ToInt32 throws FormatException on a token that is not a
                            // number.
                            int tm = Convert.ToInt32(tok);
                            tok = StringFunctions.StrTok(null, ",");
                            // The next token is fetched before this check, so skipping a
                            // non-positive uid does not stall the tokenizer.
                            if (tm <= 0)
                            {
                                continue;
                            }
                            // there might be "count" planes of this type per spawn
                            spInfo.pTypes[spInfo.nT].nPlaneUID = tm;
                            spInfo.pTypes[spInfo.nT].pType = getPlaneType(tm);
                            if (spInfo.pTypes[spInfo.nT].pType == null)
                            {
                                helper.showError("Unknown plane type {0} in phase {1}", tm.ToString(), phase.uid.ToString());
                                // The rejected uid stays in the slot but nT does not advance, so
                                // the next accepted token overwrites it.
                                continue;
                            }
                            spInfo.nT++;
                        }
                    }
                    else
                    {
                        // The numeric form always fills exactly one slot, with uid -1 when the
                        // attribute is absent.
                        int pty = 0;
                        reader.getInt(spawn, "plane", ref pty, -1);
                        spInfo.pTypes[spInfo.nT].nPlaneUID = pty;
                        spInfo.pTypes[spInfo.nT].pType = getPlaneType(pty);
                        spInfo.nT++;
                    }
                    // see if we got an amount, too
                    if (reader.getAttributeType(spawn, "count") == ChunkType.CHUNK_TYPE_STRING && reader.getStr(spawn, "count", ref GlobalMembers.g_tmpStr, 256))
                    {
                        // use a tokenizer, get the list of plane id's
                        string tok = StringFunctions.StrTok(GlobalMembers.g_tmpStr, ",");
                        // A string count gives one amount per stored type, in order; missing or
                        // non-positive entries become 1. For example, "2,0" with three stored
                        // types gives 2, 1 and 1.
                        for (int pty = 0; pty < spInfo.nT; pty++)
                        {
                            int amnt = 1;
                            if (tok != null)
                            {
                                amnt = Convert.ToInt32(tok);
                                tok = StringFunctions.StrTok(null, ",");
                                if (amnt <= 0)
                                {
                                    amnt = 1;
                                }
                            }
                            spInfo.pTypes[pty].nCount = amnt;
                        }
                    }
                    else
                    {
                        for (int pty = 0; pty < spInfo.nT; pty++)
                        {
                            // A numeric count applies the same amount, default 1, to every stored
                            // type.
                            reader.getInt(spawn, "count", ref spInfo.pTypes[pty].nCount, 1);
                        }
                    }
                    // A spawn that stored no type is dropped, and its slot is reused by the next
                    // spawn. Only repeat spawns add to nTotalProb; repeat probabilities 2 and 3
                    // give 5.
                    if (spInfo.nT > 0)
                    { // only add it if you got something
                        if (r2)
                        {
                            phase.nTotalProb += spInfo.nProb;
                            phase.nR++;
                        }
                        else
                        {
                            phase.nI++;
                        }
                    }
                }
                // index is the phase's position in m_vPhases, which the stage sets store in place
                // of the uid.
                phase.index = m_vPhases.Count;
                m_vPhases.Add(phase);
            }
            // Now lets load in the stages
            m_nStages = 0;
            // All 9 stages, the 25 sets of each stage and the 24 phase slots of each set are reset
            // before the stage chunks are read.
            int s = 0, st = 0, ph = 0;
            for (; s < 9; s++)
            {
                m_pStages[s].nSets = 0;
                for (st = 0; st < 25; st++)
                {
                    m_pStages[s].pSets[st].nPhases = 0;
                    for (ph = 0; ph < 24; ph++)
                    {
                        m_pStages[s].pSets[st].pPhaseIds[ph] = -1;
                        m_pStages[s].pSets[st].pBaseProbs[ph] = 1;
                        m_pStages[s].pSets[st].pCurProbs[ph] = 10;
                        m_pStages[s].pSets[st].nTotalProb = 0;
                    }
                }
            }
            for (ch = reader.getFirstNamedChild(root, "stage"); reader.isChunkValid(ch); ch = reader.getNextNamedChunk(ch, "stage"))
            {
                // Stage chunks beyond the ninth are reported and skipped.
                if (m_nStages >= 9)
                {
                    helper.showError(string.Format("Too many stages - you can only have {0}", 9));
                    break;
                }
                // m_nStages advances before the sets are read, so a stage with no usable sets is
                // still counted.
                Stage stage = m_pStages[m_nStages];
                m_nStages++;
                reader.getInt(ch, "length", ref stage.nStageLength, 30); // get in seconds
                stage.nStageLength *= 1000; // convert to ms
                BrdChunk set;
                for (set = reader.getFirstNamedChild(ch, "set"); reader.isChunkValid(set); set = reader.getNextNamedChunk(set, "set"))
                {
                    if (stage.nSets >= 25)
                    {
                        helper.showError(string.Format("Too many sets in stage!  Max sets is {0}", 25));
                        break;
                    }
                    // A set with no resolved phases leaves nSets unchanged, so the next set chunk
                    // reuses its slot.
                    PhaseSet phSet = stage.pSets[stage.nSets];
                    reader.getInt(set, "repeat", ref phSet.nRunCount, 1);
                    BrdChunk phase;
                    for (phase = reader.getFirstNamedChild(set, "phase"); reader.isChunkValid(phase); phase = reader.getNextNamedChunk(phase, "phase"))
                    {
                        if (phSet.nPhases >= 24)
                        {
                            helper.showError(string.Format("Too many phases in a set!  Max phases is {0}", 24));
                            break;
                        }
                        // uid and prob default to -1 and 1. A uid that getPhase cannot resolve is
                        // not counted, so the next phase chunk overwrites that slot.
                        reader.getInt(phase, "uid", ref phSet.pPhaseIds[phSet.nPhases], -1);
                        reader.getInt(phase, "prob", ref phSet.pBaseProbs[phSet.nPhases], 1);
                        phSet.pCurProbs[phSet.nPhases] = phSet.pBaseProbs[phSet.nPhases] * 5;
                        Phase pPhase = getPhase(phSet.pPhaseIds[phSet.nPhases], true);
                        if (pPhase != null)
                        {
                            // The stored uid is replaced by the phase's index in m_vPhases.
                            phSet.pPhaseIds[phSet.nPhases] = pPhase.index;
                            phSet.nPhases++;
                        }
                    }
                    if (phSet.nPhases > 0)
                    {
                        stage.nSets++;
                    }
                    // Current probabilities restart from the base values, and nTotalProb becomes
                    // their sum; base probabilities 1, 3 and 2 give 6.
                    phSet.nTotalProb = 0;
                    for (int p = 0; p < phSet.nPhases; p++)
                    {
                        phSet.pCurProbs[p] = phSet.pBaseProbs[p];
                        phSet.nTotalProb += phSet.pCurProbs[p];
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Outside the trial build coins can always spawn; in the trial build the profile decides.
        /// </summary>
        bool CanSpawnCoin()
        {
            // In the trial version coins depend on the profile
            if (GlobalMembers.USE_TRIAL_VERSION)
            {
                return GlobalMembers.g_pProfile.isEnabledGainCoin();
            }
            return true;
        }

        /// <summary>
        /// Only sets m_bShouldShowBuyPopup; raiseBuyPromotion is the separate call that pushes the
        /// prompt.
        /// </summary>
        public void needRaiseBuyPromotion()
        {
            m_bShouldShowBuyPopup = true;
        }

        public void raiseBuyPromotion()
        {
            // The pushed msgbox scene is cast to SceneMsgBox and set up as a yes/no box owned by
            // this scene. It is tagged BuyPromotionID so its answer can be told apart from other
            // message boxes.
            SceneMsgBox msgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
            msgBox.init(this, MsgType.MSGBOX_YESNO, (int)MsgBoxID.BuyPromotionID, 549, -1);
        }
    }
}
