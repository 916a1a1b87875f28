using UnityEngine;
using System.Collections.Generic;

public partial class GameEngine : CoreSystem
{
    // A reference to this singleton.
    private static GameEngine _instance;
    /// <summary>
    /// Being static, the value survives scene reloads, and any new GameEngine sees it.
    /// </summary>
    private static bool HAS_COLLIDERS_ALREADY = false; //shouldn't really be static, but... shrug.


    //Little time saver when doing long casting/time tests.
    private static bool USE_AUTO_FLATCOLLIDER = true;
    /// <summary>
    /// These name the true and false arguments. They are static fields, not const, so an assignment
    /// anywhere changes every later use.
    /// </summary>
    private static bool CLAMP = true;
    private static bool DO_NOT_CLAMP = false;
    private static bool OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE = true;

    // At the moment, we support 9 zones( plus some headstart slots )
    public int   startingZone = -1; // for development and testing

    /// <summary>
    /// Public fields are serialized, so a value set on the scene object replaces the -1 default
    /// written here.
    /// </summary>
    public int vehicleOverride = -1;

    public float vehicleUpgradeLevelBoostOverride  = -1;
    public float vehicleUpgradeLevelEngineOverride = -1;
    public float vehicleUpgradeLevelShocksOverride = -1;
    public float vehicleUpgradeLevelTiresOverride  = -1;

    public float headstartOverride = -1;

    public bool reviveOverride;
    public bool indestructibleBuggy;

    // Camera information
    private float camX = 8.0f;
    private float camY = 4.0f;
    private float camZ = -15.0f;
    private float camShakeSinF = 0.38f;

    private float camShakeSin  = 0.0f;
    private float camShakeSinA = 0.0f;

    private float camRY =  35.0f;
    private float camRZ = 0.0f;

    private float camVelAdjust = 0.0f;
    private float camVelAdjustProxy = 0.0f;

    private float camTrackAdjustX = 0.0f;
    private float camTrackAdjustY = 0.0f;
    private float camTrackAdjustZ = 0.0f;
    private float camTrackAdjustRY = 0.0f;

    private float postConditionalCamAdjustX = 0.0f;
    private float postConditionalCamAdjustY = 0.0f;
    private float postConditionalCamAdjustZ = 0.0f;

    private float camProxyTargetRX = 0;

    public Camera engineCam;

    public PhysicMaterial moonRoad;
    public PhysicMaterial superFriction;
    public PhysicMaterial phys_platform;

    public GameObject camTransformProxy;

    public GameObject allTheThings;
    public GameObject texturePack;
    private bool hasDestroyedBufferObjects = false;

    List<Transform> trackPrefabs_typeA = new List<Transform>();
    List<GameObject> genericRemoval    = new List<GameObject>(); //use this when we want to remove a set of objects having something in common

    // For track meshes - I could not find a way to get a mesh that is NOT tied to the *actual* object OR a non-mod asset creation utility that would work inside the game -
    // to get around this, we pull the mesh data from the prefab, store it in a dictionary, then pull it when needed.
    // For just using one prefab trimesh per piece, we can use copies of the same prefab piece. For grafting two pieces together, we need their meshes, this is a great
    // way to get those lists.

    public Transform prefab_buggy_rover;
    public Transform prefab_buggy_velocity;
    public Transform prefab_buggy_assault;
    public Transform prefab_buggy_deluxe;

    public Transform prefab_tm_typeA_01;
    public Transform prefab_tm_typeA_02;
    public Transform prefab_tm_typeA_03;
    
    public Transform prefab_tm_typeA_HQ_zone1;
    public Transform prefab_tm_typeA_HQ_zoneX;
    public Transform prefab_tm_typeA_HQ_leadout;
    
    public Transform prefab_tm_typeX_chasm_empty;
    public Transform prefab_tm_typeX_chasm_quadplatform;
    public Transform prefab_tm_typeX_chasm_longplatform;
    
    public Transform prefab_tm_typeAB_trans_empty;
    public Transform prefab_tm_typeAB_trans_jumpramp;
    public Transform prefab_tm_typeAB_trans_longplatform;
    public Transform prefab_tm_typeAB_trans_shortplatform;
    public Transform prefab_tm_typeAB_trans_smallRamp;
    public Transform prefab_tm_typeAB_trans_ledgeRamp;
    public Transform prefab_tm_typeAB_trans_tinyRamp;
    public Transform prefab_tm_typeAB_trans_machineWheel;
    public Transform prefab_tm_typeAB_trans_megaWheel;
    public Transform prefab_tm_typeAB_trans_megaWheel_LSA;
    public Transform prefab_tm_typeAB_trans_cave;
    public Transform prefab_tm_typeAB_trans_cave_coaster;
    public Transform prefab_tm_typeAB_trans_cave_ramp;
	public Transform prefab_tm_typeA_highTube_A;
	public Transform prefab_tm_typeA_longPlatform_01;
	public Transform prefab_tm_typeA_rampA;
    public Transform prefab_tm_typeA_highTube_B;
    public Transform prefab_tm_typeA_loop;
    public Transform prefab_tm_typeAB_trans_tube;
    public Transform prefab_tm_typeA_bigCraterAA;
    public Transform prefab_tm_typeA_bigCraterAB;
    public Transform prefab_tm_typeA_bigCraterBA;
    public Transform prefab_tm_typeA_bigCraterBB;
    public Transform prefab_tm_typeA_bigCraterBB_LSA;
    public Transform prefab_tm_typeA_bigCraterAB_LSA;
    public Transform prefab_tm_typeA_caveEntranceA;
    public Transform prefab_tm_typeA_caveEntranceB_blocked;
    public Transform prefab_tm_typeA_caveMidA;
    public Transform prefab_tm_typeA_caveMidB;
    public Transform prefab_tm_typeA_caveExitA;
    public Transform prefab_tm_typeA_caveChasm;
    public Transform prefab_tm_typeA_deathWheelA;
    public Transform prefab_tm_typeA_shallowPit;
    public Transform prefab_tm_typeA_machineWheel;
    public Transform prefab_tm_typeA_wideCrater_leftA;
    public Transform prefab_tm_typeA_wideCrater_leftB_rocks;
    public Transform prefab_tm_typeA_wideCrater_leftC_rocks;
    public Transform prefab_tm_typeA_wideCrater_middleA;
    public Transform prefab_tm_typeA_wideCrater_middleA_jumboWheel;
    public Transform prefab_tm_typeA_wideCrater_middleA_jumboWheel_vchute_LSA;
    public Transform prefab_tm_typeA_wideCrater_middleB_rocks;
    public Transform prefab_tm_typeA_wideCrater_middleC_rocks;
    public Transform prefab_tm_typeA_wideCrater_rightA;
    public Transform prefab_tm_typeA_wideCrater_rightB_rocks;
    public Transform prefab_tm_typeA_wideCrater_rightC_rocks;
	public Transform prefab_tm_typeA_longPlatform_02_high;
    public Transform prefab_tm_typeA_longPlatform_03_highRamp;
    
    public Transform prefab_tm_chasm_highBridge;
    
    public Transform prefab_tm_typeA_scene_facilityA;

    public Transform prefab_tm_megadish_hinge_01;
    public Transform prefab_tm_megadish_hinge_02;
    public Transform prefab_tm_megadish_hinge_03;
    public Transform prefab_tm_megadish_hinge_04;
    public Transform prefab_tm_megadish_hinge_05_LSA;

    public Transform prefab_tm_bigdish_hinge_01;
    public Transform prefab_tm_bigdish_hinge_02_LSA;
    public Transform prefab_tm_bigdish_hinge_03;
    public Transform prefab_tm_bigdish_hinge_04;
    
    public Transform prefab_tm_megaramp;
    
    public Transform prefab_tm_Z2_Apollo_gate;
    public Transform prefab_tm_Z2_Apollo_Apollo_leadout;
        
    public Transform prefab_tm_typeB_empty;
    public Transform prefab_tm_typeB_quadplatform;
    public Transform prefab_tm_typeB_quadplatform_LSA;
    public Transform prefab_tm_typeB_medplatform;
    public Transform prefab_tm_typeB_longplatform;
    public Transform prefab_tm_typeB_hookRamp;
    public Transform prefab_tm_typeBA_trans_empty;
    public Transform prefab_tm_typeBA_trans_longplatform;
    public Transform prefab_tm_typeBA_trans_tube;
    public Transform prefab_tm_typeBA_trans_machineWheel;
    public Transform prefab_tm_typeBA_trans_hookRamp;
    public Transform prefab_tm_typeBA_trans_cave;
    public Transform prefab_tm_typeBA_trans_cave_coaster;
    public Transform prefab_tm_typeB_tripleElevator;
    public Transform prefab_tm_typeB_tripleElevator_ramp;
    public Transform prefab_tm_typeB_highBridge_LSA;
    public Transform prefab_tm_typeB_tallBridge;
    public Transform prefab_tm_typeB_cave;

    public Transform prefab_coinContainer_A_tArA;
    public Transform prefab_coinContainer_B_tAhTA;
    public Transform prefab_coinContainer_B_tAhTB;
    public Transform prefab_coinContainer_B_tAlP;
    public Transform prefab_coinContainer_B_tAlPB;
    public Transform prefab_coinContainer_B_tAsPWT;
    
    public Transform prefab_LSA_zone3_caveEntrace;
    public Transform prefab_arcRamp;
    
    public Transform prefab_roofA;
    public Transform prefab_roofB;

    public Transform fx_coinCollect;
    public Transform fx_impactWarning;
    public Transform fx_meteorExplosion;
    public Transform fx_zonePass;
    public Transform fx_revive;

    public Transform prefab_scenery_distantGround;    
    public Transform prefab_scenery_bgStation_A;
    public Transform prefab_scenery_bgDome;
    public Transform prefab_scenery_womanMoutain;
    public Transform prefab_scenery_bigMoutain;
    public Transform prefab_scenery_bgBigDish;
    public Transform prefab_scenery_bgMegaDish;
    public Transform prefab_scenery_billbaordA;
    public Transform prefab_scenery_billbaordB;
    public Transform prefab_scenery_billbaordC;

    /// <summary>
    /// CollectableCoin takes its value from the GameObject name, and the assault buggy's ground ray
    /// matches on the same names. A coin named otherwise keeps its component value and is ignored
    /// by that ray.
    /// </summary>
    public Transform prefab_coin1;
    public Transform prefab_coin5;
    public Transform prefab_coin10;
    
    public Transform prefab_explodedBuggy;
    public Transform prefab_ghostCar_rover;
    public Transform prefab_ghostCar_vel;
    public Transform prefab_ghostCar_assault;
    public Transform prefab_ghostCar_del;

    public Transform prefab_meteor;
    public Transform prefab_meteorShrapA;
    public Transform prefab_meteorShrapB;
    public Transform prefab_meteorShrapC;
    
    public Transform prefab_zoneGate;
    public Transform prefab_zoneGate_01;
    public Transform prefab_zoneGate_02;
    public Transform prefab_zoneGate_03;
    public Transform prefab_zoneGate_04;
    public Transform prefab_zoneGate_05;
    public Transform prefab_zoneGate_06;
    public Transform prefab_zoneGate_07;
    public Transform prefab_zoneGate_08;
    public Transform prefab_zoneGate_09;
    public Transform prefab_oxygenGate;
    public Transform prefab_oxygenGateFlatBottom;
    
    public Material trackMaterial;
    public Material coinMaterial;
    public Light directionalLight;

    public AudioClip sfx_fuelGate;
    public AudioClip sfx_zoneGate; // zone transition
    public AudioClip sfx_boost;
    public AudioClip sfx_smallCrash;
    public AudioClip sfx_bigCrash;
    public AudioClip sfx_engineLoop;
    public AudioClip sfx_breakLoop;
    public AudioClip sfx_revive;
    public AudioClip sfx_meteorBoom;

	public Material debugMaterial;

    private float trackMeshPieceWidth = 20;
    
    //the order of these values is important.
    private List<TrackSegmentCollider> trackColliderPieces;
    private List<TrackMesh> trackMeshPieces;

    private int lastManualRefuelInput = -1; // to keep track for when we need to check after
    private int postManualRefuelInterval = 20;
    
    // Maybe I'll have to change the way I use this, or have 'zoneBoundaryIndicies' like March 3 said, since
    // the general population cave prefabs are 1.5 longer than the platforms, and I wanted to make this variable
    // so it defines a track_piece unit - a reference thing GE uses so it doesn't have to wait for unity to generate
    // something even. I could just re-work the zone tracking a bit...
    private int segnum = 16;
    private float segLen = 0.5f;
    //******************************************

    //NOTE : We can inject prefabs to fill in these slots, we can also mark these slots with specific track mesh objects - so you could get away with
    // defining a really simple unitary/slot prefab, marking all its slots, and filling in the gaps with the same object that you've marked in those slots.

    private Dictionary<int, int> zoneLengths; // How many 'slots' (pieces of track) will be in a given zone
    private Dictionary<int, int> headStartSlots; // The number of guaranteed slots at the beginning of the game

    private int currentZone = 1; // Starting zone
    
    //Just one big array with clamped and unclamed slots to signify how the construction algorithm should treat those slots.
    private int[] clampedSlots;

    //For marking custom (pseudo-obstacle) slots with a source prefab.
    private Dictionary<int, TMInfo> manualSlots;
    private Dictionary<int, TrackMesh> manualSlots_dormant;
    private Dictionary<int, float>   meteorDensity;
    private Dictionary<int, int>   manualCoins;
    private Dictionary<int, Transform> prefabCoins;
    private Dictionary<int, int>   refuelStations;

    private Dictionary<int, int>   zoneGates;

    private Dictionary<int, int>   wildernessBillboards;
    private Dictionary<int, int>   machineFlip;
    private Dictionary<int, float>   machineSpeedAdjust;

    private float cameraFollowOrientX;

    private float meteorDrop = 0;
    private bool meteorWarningIssued = false;

    //LSA check
    private bool crossedZoneThisSession = false;
    private float zoneCrossTime = 0;
    private float sessionStartTime = 0;
    private bool hasCollectedCoins = false;
    private bool usedReviverThisSession = false;

    private List<GE_Meteor> meteors;
    
    private List<GE_SceneryObj> bgGround;
    private List<GE_SceneryObj> bgMountains;
    private List<GE_SceneryObj> bgObjects;
    
    private int[]   bgSceneryGeneticLayerA;
    private float[] bgSceneryOffsetXLayerA;
    private float[] bgSceneryOffsetZLayerA;
    private GE_SceneryObj[] bgSceneryOccupiedLayerA; // We won't care about B and C - the mountain ranges - those are dynamic, would require a huge number of new instantiations
    

    // NOTE ---
    // I don't think this is as sophisticated as it needs to be -
    //
    //  Consider this:
    //
    //     slot1Pool[3]
    //     slot2Pool[3]
    //
    //  we only return the first value of each list, what we really want
    //  is to be able to swap a pair out.
    //
    //     slot1Pool[3]
    //     slot2Pool[3]
    //     slot3Pool[3]
    //     slot4Pool[3]
    //
    // we do not want to identical generation again

    //I suppose we could accept alternating segments?

    int lastSwitchSlot = 0; // for the purpose of old alternating slot swap methods
    bool scSlot1Swap = false;
    bool scSlot2Swap = false;

    //We probably don't want more than 2 switch candidates, at least for our time constraints.
    //Alternatively we could track the last few switches and not repeat the same pair. That would
    //be a more robust way to swap out terrain pieces, though I don't think it is necessary.

    //We could key that, on current headstart length vs length - just need to know if we'll be 'clamping' to the end.

    private Dictionary<int, GEData_TerrainSwitch> terrainTypeSwitches;
    
    /// <summary>
    /// GE_Elevator reads worldPhase_s1 only once, in its Start. Changing it later does not shift
    /// elevators that already exist.
    /// </summary>
    public float worldPhase_s1;
    public float worldPhase_s2;
    public float worldPhase_s3;
    public float worldPhase_s4;
    public float worldPhase_s5;

    public List<Mission> openMissions;

    // for posting to the moonlander
    private GameObject gObj_moonBuggy;
    /// <summary>
    /// The Set* input methods check this first. Unity's bool test also treats a destroyed buggy as
    /// absent.
    /// </summary>
    private MoonBuggy mbMoonBuggy;

    private int sessionZoneUnlocklevel;

    // tracking time since buggy expired

    private bool buggyHasExpired  = false;
    private bool buggyHasExploded = false;
    private float buggyExpiredTimer = 0;

    private GE_ExplodedBuggy mbExplodedBuggy;
    
    /// <summary>
    /// These are static, so ghost data outlives this GameEngine and scene reloads, and every
    /// instance shares it.
    /// </summary>
    private static List<float> ghostRecord;

	private static List<float> lastRecording; // a catch all - most recent
    /// <summary>
    /// Each zone, 1 to 9, has one recording, buggy type, time and distance. A tenth zone needs a
    /// new field in each of these groups.
    /// </summary>
    private static List<float> lastRecording_zone1;
    private static List<float> lastRecording_zone2;
    private static List<float> lastRecording_zone3;
    private static List<float> lastRecording_zone4;
    private static List<float> lastRecording_zone5;
    private static List<float> lastRecording_zone6;
    private static List<float> lastRecording_zone7;
    private static List<float> lastRecording_zone8;
    private static List<float> lastRecording_zone9;

    private static int buggyGhostTypeID_zone1;
    private static int buggyGhostTypeID_zone2;
    private static int buggyGhostTypeID_zone3;
    private static int buggyGhostTypeID_zone4;
    private static int buggyGhostTypeID_zone5;
    private static int buggyGhostTypeID_zone6;
    private static int buggyGhostTypeID_zone7;
    private static int buggyGhostTypeID_zone8;
    private static int buggyGhostTypeID_zone9;

    private static float buggyGhostTime_zone1;
    private static float buggyGhostTime_zone2;
    private static float buggyGhostTime_zone3;
    private static float buggyGhostTime_zone4;
    private static float buggyGhostTime_zone5;
    private static float buggyGhostTime_zone6;
    private static float buggyGhostTime_zone7;
    private static float buggyGhostTime_zone8;
    private static float buggyGhostTime_zone9;

    private static float buggyGhostDist_zone1;
    private static float buggyGhostDist_zone2;
    private static float buggyGhostDist_zone3;
    private static float buggyGhostDist_zone4;
    private static float buggyGhostDist_zone5;
    private static float buggyGhostDist_zone6;
    private static float buggyGhostDist_zone7;
    private static float buggyGhostDist_zone8;
    private static float buggyGhostDist_zone9;

    private static int ghostPlaybackIndex;
    private static int currentGhostRecordingSnapshotID;
    private static int lastGhostRecordingSnapshotID;

	private static float lastRecordingTimeStamp;
	private static float lastPlaybackTimeStamp;
	
	private GE_GhostCar ghostCar;

	private float playbackTimeAccumulate = 0;
	
	private float distanceStartingPoint = 0;

    private int numValsInRecSeg = 4;
    private int timeOXInRecSeg  = 3;

    private int coinPlacementIndex = 0;
    private int coinPlacementIndexRoof = 0;
    
    private int engineFrameID = 0; // Probably not the best way to shift positions around.. but it'll work for now
    
    private float rapidExplosionPreventionBuffer = 0; // if rapidExplosionPreventionBuffer > 0, buggies cannot explode, while true, buggies can explode.

    // Just noting these two of a great number of details unaddressed as of yet - if the buggy begins from a clamped position, NO coins are generated
    // in the tunnel!

    private bool revivalPointIsInNonClampedCave = false;
    private bool revivalPointIsClamped = false;

    //Music pitch shift

    private float musicPitch = 1.0f;

    private float bgScenerySpacing = 80.0f;
    private int numBackGroundSceneryPieces = 8;

    /// <summary>
    /// GE_RefuelGate compares this with LOW_PERFORMANCE in its Start, so it must be set before the
    /// gates start.
    /// </summary>
    public int currentPerformanceSetting;
    
    //Visual Only

    public GameObject bgGradient;
    public GameObject fauxSkybox;

    //Because of how GE is built, a lot of these actions may be improperly distributed among the other various
    //partially exposed systems. Still getting there.

    private void Start()
    {
        // This matches the 1/60 s base that every script divides frame time by, so at this rate
        // each per-frame step is 1.0. Unity ignores it on most platforms when
        // QualitySettings.vSyncCount is not 0.
        Application.targetFrameRate = 60;
    }

	public Material getDebugMaterial()
	{
		return debugMaterial;
	}

    /// <summary>
    /// With no buggy, or a destroyed one, the input is dropped.
    /// </summary>
    public void SetAccelerate(bool val)
    {
        if(mbMoonBuggy)
        {
            mbMoonBuggy.accelerateActive = val;
        }
    }

    /// <summary>
    /// This has the same effect as SetAccelerate: only accelerateActive is set.
    /// </summary>
    public void SetAccelerateAndTilt(bool val)
    {
        if(mbMoonBuggy)
        {
            mbMoonBuggy.accelerateActive = val;
        }
    }

    public void SetBreak(bool val)
    {
        if(mbMoonBuggy)
        {
            mbMoonBuggy.breakActive = val;
        }
    }

    /// <summary>
    /// This has the same effect as SetBreak: only breakActive is set.
    /// </summary>
    public void SetBreakAndTilt(bool val)
    {
        if(mbMoonBuggy)
        {
            mbMoonBuggy.breakActive = val;
        }
    }

    public void SetBoost(bool val)
    {
        if (mbMoonBuggy)
        {
            mbMoonBuggy.boostActive = val;
        }
    }

    public void SetTiltLeft(bool val)
    {

    }

    public void SetTiltRight(bool val)
    {

    }
}
