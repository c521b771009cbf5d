using System.Linq;
using System.Collections.Generic;

namespace FCArcade {
  /// <summary>
  /// nId keeps the GameMode as an int.
  /// </summary>
  public class GameModeInfo {
    public int nId;
    public int nTitle;
    public bool bOneStage;
    public int nPlanesToUnlock;
    public string pDebugName = "";

    /// <summary>
    /// The GameMode is cast to int here, so nId follows the enum's numbering.
    /// </summary>
    public GameModeInfo(GameMode id, int title, bool oneStage, int planesToUnlock, string debugName) {
      nId = (int)id;
      nTitle = title;
      bOneStage = oneStage;
      nPlanesToUnlock = planesToUnlock;
      pDebugName = debugName;
    }
  }

  public class PlaneType {
  public int nIndex;
  public string sSprite;        //!< texture file
  public string sSpriteGlow;     //!< glow texture file
  public int m_nTexture;          //!< Compressed (Palletised) texture
  public int m_nTextureGlow;      //!< Compressed (Palletised) texture
  public float m_nFrameSize;                // Actual Frame Size if NOT using PW_Sprite Frames
  public Sprite m_SpriteColour = new Sprite();

  public float nSpeed;           //!< Min speed it can move at (0 -> 1) within limits
  public float nBoostMultiplier; //!< additional factor to increase speed by when boosting
  public float nSize;            //!< powers + AI Usage: Approximate size of the sprite (see Engine::randomSpawn for tweaking this as needed)
  public int nScore;              //!< score for destroying it
  public float nDifficulty;           //!< affects how many can spawn
  public int zHeight;             //!< height from sea level
  public Runway pRunway;          //!< runway sprite specifier
  public RunwayTag nRunwayTag;     //!< tag to identify which runway it is on

  public PlaneCast cast;          //!< type of plane
  public int uid;                 //!< unique ID for each type of plane
  public PColour colour = new PColour(0.0f,0.0f,0.0f,1.0f);														//!< for PC_DEBUG

    //!< Properties
  public bool bCountMe;           //!< if true it counts towards total number of spawns
  public bool bCanStop;           //!< whether it has the capacity to stop
  public bool bCanBeTouched;      //!< use this rather then canBeDestroyed()
  public bool bCanCollide;        //!< can collide with player
  public bool bCanSlowDown;       //!< whether plane slows down / pause if ship destroyed
  public bool bCanSpawnWarnings;  //!< whether spawner will create warnings for this plane
  public bool bCanBeAttached;     //!< whether the player can land on it
  public bool bCanBeEaten;        //!< whether it can be eaten by a sharkman
  public bool bCanTarget;         //!< whether can collide with tag targets
  public bool bCanLeaveScreen;    //!< if it can leave screen
  /// <summary>
  /// Filled per type, and empty on a new instance.
  /// </summary>
  public List<Vec2D> m_vSpline = new List<Vec2D>();                  //!< spline to speed things up

}; // struct PlaneType


// Class to specify spawn
  public class SpawnType {
    /// <summary>
    /// Negative so they can never collide with a real spawn point index, which is zero or more.
    /// </summary>
    public enum SpecialSpawnPoints {
      NO_SPAWN_POINT = -2,                //!< Signifies no known spawn point
      RANDOM_SPAWN_POINT = -1             //!< Spawn randomly along spline
    };

    /// <summary>
    /// A count of 0 spawns nothing, and UID -1 matches no plane.
    /// </summary>
    public SpawnType() {
      nPlaneUID = -1;
      pType = null;
      nSpawnPoint = (int)SpawnType.SpecialSpawnPoints.RANDOM_SPAWN_POINT;
      nCount = 0;
    }

    /// <summary>
    /// Defaults to one plane at a random point along the spline. pType stays null and has to be
    /// resolved from nPlaneUID before use.
    /// </summary>
    public SpawnType(int UID, int Count = 1, int nPoint = (int)SpecialSpawnPoints.RANDOM_SPAWN_POINT) {
      nPlaneUID = UID;
      pType = null;
      nSpawnPoint = nPoint;
      nCount = Count;
    }

  public int nPlaneUID;                     //!< UID of the plane
  public PlaneType pType;                   //!< Associated plane type
  public int nSpawnPoint;                   //!< Where to spawn plane
  public int nCount;                        //!< Number of these to spawn
  }


  public class SpawnInfo {
    /// <summary>
    /// nProb 0 gives this entry no probability weight.
    /// </summary>
    public SpawnInfo() {
      nProb = 0;
      nNumSpawns = 1;
      nT = 0;
      bNewCast = false;
    }

    /// <summary>
    /// One-type entry with nProb and nT of 1. Slots 1 and 2 keep their default SpawnType, whose
    /// count is 0.
    /// </summary>
    public SpawnInfo(SpawnType basic) {        // Added for initializer
      nProb = 1;
      nNumSpawns = 1;
      nT = 1;
      bNewCast = false;
      pTypes[0] = basic;
    }

  public int nProb;                                                           //!< probability out of 100 of spawning this
  /// <summary>
  /// Holds at most three types per entry.
  /// </summary>
  public SpawnType[] pTypes = helper.generateArray<SpawnType>(3);                                   //!< planes to spawn
  public int nNumSpawns;                                                      //!< number of planes comprising current set
  public int nT;                                                              //!< segment length
  public bool bNewCast;                                                       //!< whether it begins a new cast of planes
  };



  /// <summary>
  /// Each phase holds at most 12 initial and 12 repeat entries. Indexes beyond 11 are out of range.
  /// </summary>
  public class Phase {
    public int index;
    public int uid;
    public int nSpawnCount;
    public int nTotalProb;
    public int nI;
    public int nR;
    public SpawnInfo[] spnInitial = helper.generateArray<SpawnInfo>(12);
    public SpawnInfo[] spnRepeat = helper.generateArray<SpawnInfo>(12);
  }

  /// <summary>
  /// pPhaseIds, pBaseProbs and pCurProbs are parallel arrays of 24. nPhases must not exceed 24.
  /// </summary>
  public class PhaseSet {
    public int nRunCount;
    public int nTotalProb;					//!< total probabilities across phases
    public int nPhases;
    public int[] pPhaseIds = new int[24];
    public int[] pBaseProbs = new int[24];
    public int[] pCurProbs = new int[24];
  }

  /// <summary>
  /// nSets must not exceed the 25 preallocated sets.
  /// </summary>
  public class Stage {
    public int nStageLength;
    public int nSets;                             //!< number of phase sets
    public PhaseSet[] pSets = helper.generateArray<PhaseSet>(25);
  }

  public class MapVert {
    public float x;            //!< x & y coordinates
    public float y;            //!< x & y coordinates
    public int nFlags;          //!< Spline flags
    public int nPropties;       //!< such as pause etc
    public int nTags;           //!< tag
    public int nPauseTime;      //!< time to pause for
  }
    
  public class SpawnPoint {
    public Vec2D vPos = new Vec2D(0.0f, 0.0f);
    public int nTag;            //!< tag to use when spawning something along a spline (for TargetTag type usage)
    public int nMinSpawnTime;   //!< Minimum number of seconds between spawns
  }
    
  /// <summary>
  /// nTime only applies while bOpen is false.
  /// </summary>
  public class TurretPoint {
    public bool bShoot;             //! true once turret has shot
    public bool bOpen;              //!< if TRUE then currently spawned
    public int nTime;               //!< if bOpen = false then time left until spawned
    public Vec2D vPos = new Vec2D(0.0f, 0.0f);
    public int nTag;                //!< tag if launching bullets
    public Sprite sprite = new Sprite();            //!< used for weapon animation
  }

  /// <summary>
  /// Six image slots per theme.
  /// </summary>
  public class Theme {
    public int[] nImgs = new int[6];
  }

}
