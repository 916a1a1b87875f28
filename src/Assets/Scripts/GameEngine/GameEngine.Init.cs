/*
 * Builds the whole course and scene state before the first run. It applies the rendering and
 * material settings for the chosen performance level, seeds the procedural height profiles and the
 * background scenery arrays, and then lays out nine zones of track by hand into slot-keyed tables.
 * Each zone starts at an absolute slot held in spawnIndex. Gates, billboards, refuel stations,
 * meteor densities, machine tweaks, terrain switches and fixed track prefabs are placed at offsets
 * from that slot through addManualTrackSlot, addTerrainTypeSwitch and setMeteorDensityAtSlot.
 * After the zones are laid out, it collects the clamped slots, finds the last refuel slot and
 * chains the terrain switches into cumulative height offsets. It then builds the collider segments
 * and calls resetGame, so every table must be complete before that call.
 */
using UnityEngine;
using System.Collections.Generic;

using Pathfinding.Serialization.JsonFx;
using P31RestKit;

public partial class GameEngine : CoreSystem
{
	/// <summary>
	/// Runs in one pass with no early exit: it creates the collections, fills them zone by zone,
	/// post-processes them and then hands over to resetGame. Refuel stations, gates, billboards,
	/// machine flips, speed adjusts and zone lengths are filled with Dictionary.Add, which throws
	/// ArgumentException on a repeated key, so each slot can take only one entry in each of those
	/// tables. trackPrefabs_typeA is appended to here and never recreated, so a second call would
	/// list its three base prefabs twice.
	/// </summary>
	public void init()
	{
		// _instance is set before any other setup, so anything reached from the calls below that
		// reads the shared instance already sees this object.
		_instance = this;
		
		// Zone-crossing state is cleared, so a new session starts with no zone crossed and the
		// crossing timer at zero.
		crossedZoneThisSession = false;
		zoneCrossTime = 0f;
		
		//check platform for performance related settings
		if (Application.platform == RuntimePlatform.Android)
		{
			// Android is forced to the medium setting before the switch below reads
			// currentPerformanceSetting; on every other platform the value the field already holds
			// is kept.
			currentPerformanceSetting = MED_PERFORMANCE;
		}
		
		//make sure the coin material color is correct
		coinMaterial.SetColor("_Color", new Color(1f,132f/255f,0f,1f));
		
		//make sure the track material color is correct
		trackMaterial.SetColor("_Color", new Color(183f/255f,170f/255f,147f/255f,1f));
		// These defaults are written first because the medium case below overwrites the same
		// _Color and _Emission properties, while the low and high cases leave them in place.
		trackMaterial.SetColor("_Emission", new Color(14f/255f,52f/255f,53f/255f,1f));
		// Only MED_PERFORMANCE changes anything; LOW_PERFORMANCE, HIGH_PERFORMANCE and any other
		// value reach empty cases and keep the defaults set above.
		switch (currentPerformanceSetting)
		{
		case LOW_PERFORMANCE:
			break;
		case MED_PERFORMANCE:
			// The medium tier switches off the background gradient object here and the directional
			// light a few lines down, and sets ambient light to full white.
			bgGradient.SetActive(false);
			// The scenery count is quartered and the spacing is quadrupled together, so the same
			// stretch is still covered by fewer pieces. For example, 40 pieces at spacing 5 and 10
			// pieces at spacing 20 both span about 200 units. If the count is an integer, the
			// division truncates, so 6 becomes 1.
			numBackGroundSceneryPieces /= 4;
			bgScenerySpacing *= 4f;
			RenderSettings.ambientLight = new Color(1f,1f,1f,1f);
			// Track and coin colours are set again for the medium tier. These calls must stay
			// after the defaults above, or the defaults would win.
			trackMaterial.SetColor("_Color", new Color(225f/255f,208f/255f,172f/255f,1f));
			trackMaterial.SetColor("_Emission", new Color(20f/255f,53f/255f,59f/255f,1f));
			coinMaterial.SetColor("_Color", new Color(1f,90f/255f,0f,1f));
			// Deactivating the GameObject turns the directional light off, and nothing in this
			// method turns it back on.
			directionalLight.gameObject.SetActive(false);
			break;
		case HIGH_PERFORMANCE:
			break;
		default:
			break;
		}
		//populate track piece arrays
		trackPrefabs_typeA.Add(prefab_tm_typeA_01);
		// The three base typeA prefabs are appended in order 01, 02, 03, unlike the collections
		// further down, which are created new on each call.
		trackPrefabs_typeA.Add(prefab_tm_typeA_02);
		trackPrefabs_typeA.Add(prefab_tm_typeA_03);
		
		//initialize the seed values for proceduraly generated heights
		GEData_ProceduralHeight.init_smoothEasy();
		// Each terrain profile is initialised before any height lookup. The offset pass near the
		// end of this method calls getHeightAtX for these same seven profiles, steepDownhill
		// included.
		GEData_ProceduralHeight.init_bigHills();
		GEData_ProceduralHeight.init_mediumHills();
		GEData_ProceduralHeight.init_highRollers();
		GEData_ProceduralHeight.init_lowRipples();
		GEData_ProceduralHeight.init_hellaMountains();
		GEData_ProceduralHeight.init_steepDownhill();
		
		// A fixed seed makes the scenery draws below repeat exactly on every launch. All four
		// loops share one random stream, so their order matters: adding, removing or moving a draw
		// ahead of them shifts every later value.
		Random.seed = 404;
		
		// The open mission list starts empty on each init.
		openMissions = new List<Mission>();
		
		//randomize our scenery
		//genetic layer A
		bgSceneryGeneticLayerA = new int[256];
		// Each of the 256 entries gets a variant index of 0, 1 or 2. Random.Range(0f, 2.999f)
		// stays below 3, and Floor maps, for example, 2.4 to 2 and 0.7 to 0.
		for(int i = 0; i < 256; i++)
		{
			int rand = (int)Mathf.Floor(Random.Range(0f,2.999f));
			bgSceneryGeneticLayerA[i] = rand;
		}
		//randomized x offsets
		bgSceneryOffsetXLayerA = new float[256];
		for(int i = 0; i < 256; i++)
		{
			// X offsets are uniform floats in [-8, 8]. All four layer-A arrays have 256 entries
			// and are filled by the same index i.
			bgSceneryOffsetXLayerA[i] = Random.Range(-8f,8f);
		}
		//random z offsets
		bgSceneryOffsetZLayerA = new float[256];
		for(int i = 0; i < 256; i++)
		{
			// Z offsets run from 0 to 250 and are never negative, unlike the X offsets, which are
			// centred on zero.
			bgSceneryOffsetZLayerA[i] = Random.Range(0f,250f);
		}
		// The occupancy array has the same 256 length, so any index valid for the variant and
		// offset arrays is valid here too.
		bgSceneryOccupiedLayerA = new GE_SceneryObj[256];
		for(int i = 0; i < 256; i++)
		{
			// Every occupancy entry starts null, so no index begins with a GE_SceneryObj assigned.
			bgSceneryOccupiedLayerA[i] = null;
		}
		
		// The slot-keyed tables are rebuilt from empty on each init. manualSlots maps an absolute
		// track slot to its TMInfo, and it is the source for the clampedSlots pass after the
		// zones.
		manualSlots = new Dictionary<int, TMInfo>();
		manualSlots_dormant = new Dictionary<int, TrackMesh>();
		prefabCoins = new Dictionary<int, Transform>();
		manualCoins = new Dictionary<int, int>();
		// meteorDensity maps an absolute slot to a float density, and terrainTypeSwitches collects
		// the GEData_TerrainSwitch entries that the offset pass later walks.
		meteorDensity = new Dictionary<int, float>();
		terrainTypeSwitches = new Dictionary<int, GEData_TerrainSwitch>();
		
		// spawnIndex is the absolute slot where the current zone begins. Every placement below is
		// written as spawnIndex plus an offset, so a zone's contents move together if an earlier
		// zone's length changes. Zones 1 to 9 start at slots 0, 62, 132, 209, 289, 352, 415, 485
		// and 565.
		int spawnIndex = 0;
		
		//index of the zone currently being laid out
		int zone = 0;
		
		//intialize meteors
		meteors = new List<GE_Meteor>();
		// The background ground, mountain and object lists start empty.
		bgGround = new List<GE_SceneryObj>();
		bgMountains = new List<GE_SceneryObj>();
		bgObjects = new List<GE_SceneryObj>();
		
		// The track mesh list starts empty. The collider list is filled only by the segment loop
		// at the end of this method.
		trackMeshPieces = new List<TrackMesh>();
		trackColliderPieces = new List<TrackSegmentCollider>();
		
		// Refuel stations, zone gates and billboards each map an absolute slot to a small integer.
		// Refuel values are always 1 here, gate values are the 1-based zone number, and billboard
		// values range from 0 to 7.
		refuelStations = new Dictionary<int,int>();
		zoneGates = new Dictionary<int,int>();
		wildernessBillboards = new Dictionary<int,int>();
		
		// machineFlip and machineSpeedAdjust are keyed by the slot of a machine piece. zoneLengths
		// is keyed by the 0-based zone counter, not by slot.
		machineFlip = new Dictionary<int,int>();
		machineSpeedAdjust = new Dictionary<int,float>();
		zoneLengths = new Dictionary<int, int>();
		
		// headStartSlots is keyed by the 1-based zone number (1 to 9), the same numbers the gates
		// store, while zoneLengths uses 0 to 8. It is filled by indexer assignment, so a repeated
		// key overwrites instead of throwing.
		headStartSlots = new Dictionary<int, int>();
		
		
		
		/// ZONE 1
		
		zoneLengths.Add(0,62);
		
		// Logs the zone's absolute slot range, here 0 - 62. The upper bound is the next zone's
		// start, one past this zone's last slot.
		Debug.Log("ZONE 1 slots "+(spawnIndex)+" - "+(spawnIndex+zoneLengths[0]));
		
		// The gate sits on the zone's first slot and records zone number 1.
		zoneGates.Add(spawnIndex,1);
		
		// This is the first terrain switch added, so the offset pass later uses it only as a
		// previous switch and never writes a heightOffset for it.
		addTerrainTypeSwitch(spawnIndex,terrainType.smoothEasy);
		
		// Billboards for zone 1 sit at absolute slots 23 and 39 and carry values 5 and 3.
		wildernessBillboards.Add(spawnIndex+23,5);
		wildernessBillboards.Add(spawnIndex+39,3);
		
		// Zone 1's head-start value is 34.
		headStartSlots[1] = 34;
		
		
		// Every zone begins with a headquarters or gate prefab at offset 0. Zones 1, 3, 4, 6, 7
		// and 9 follow it with HQ_leadout at offset 1, zone 2 uses its own gate and leadout pair,
		// and zones 5 and 8 have no leadout.
		addManualTrackSlot(spawnIndex, prefab_tm_typeA_HQ_zone1, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+1, prefab_tm_typeA_HQ_leadout, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		//refuel stations
		refuelStations.Add(spawnIndex+12,1);
		// Zone 1 has six stations spread over its 62 slots, at 12, 22, 32, 41, 52 and 60. A
		// repeated slot in any of these Adds would throw.
		refuelStations.Add(spawnIndex+22,1);
		refuelStations.Add(spawnIndex+32,1);
		refuelStations.Add(spawnIndex+41,1);
		refuelStations.Add(spawnIndex+52,1);
		refuelStations.Add(spawnIndex+60,1);
		
		// addManualTrackSlot takes the absolute slot, the prefab, a collider mode, a clamp flag
		// and a final bool. In zone 1, the chasm, crater and cave entrance prefabs pass
		// HAS_COLLIDERS_ALREADY, and the plain, ramp and cave mid or exit pieces pass
		// USE_AUTO_FLATCOLLIDER. Slot 14 gets no manual prefab between the chasm at 13 and the
		// piece at 15.
		addManualTrackSlot(spawnIndex+12, prefab_tm_typeA_02, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+13, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+15, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		// Terrain switches mark where the procedural profile changes. From slot 16 on, zone 1
		// moves between smoothEasy and lowRipples, mediumHills or bigHills every one to six slots.
		addTerrainTypeSwitch(spawnIndex+16,terrainType.lowRipples);
		
		addTerrainTypeSwitch(spawnIndex+19,terrainType.smoothEasy);
		
		addTerrainTypeSwitch(spawnIndex+20,terrainType.mediumHills);
		
		addTerrainTypeSwitch(spawnIndex+22,terrainType.smoothEasy);
		
		addTerrainTypeSwitch(spawnIndex+24,terrainType.mediumHills);
		
		addTerrainTypeSwitch(spawnIndex+25,terrainType.smoothEasy);
		
		addManualTrackSlot(spawnIndex+26, prefab_tm_typeA_02, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+27, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+28,terrainType.mediumHills);
		
		addTerrainTypeSwitch(spawnIndex+29,terrainType.smoothEasy);
		
		addTerrainTypeSwitch(spawnIndex+30,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+31, prefab_tm_typeA_02, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		// The ramp at 32 is followed directly by an empty chasm at 33, and slot 32 also carries a
		// refuel station. The manual table and refuelStations are separate, so one slot can hold
		// both.
		addManualTrackSlot(spawnIndex+32, prefab_tm_typeA_rampA, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+33, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+36,terrainType.smoothEasy);
		
		// The two big-crater halves take consecutive slots 37 and 38, and both bring their own
		// colliders.
		addManualTrackSlot(spawnIndex+37, prefab_tm_typeA_bigCraterBA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+38, prefab_tm_typeA_bigCraterBB_LSA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+39,terrainType.mediumHills);
		
		// A cave run: the entrance at 41 passes CLAMP, and the mid and exit pieces from 42 to 51
		// pass DO_NOT_CLAMP. The offset pass counts only slots whose TMInfo reports clamped, and
		// moves each later switch's sample point back one piece width per counted slot.
		addManualTrackSlot(spawnIndex+41, prefab_tm_typeA_caveEntranceA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+42, prefab_tm_typeA_caveMidA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+43, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+44, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		// The terrain switches at 45, 47 and 49 fall inside the cave run, so the ground profile
		// changes while the cave prefabs continue.
		addTerrainTypeSwitch(spawnIndex+45,terrainType.bigHills);
		
		addManualTrackSlot(spawnIndex+45, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+46, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+47, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+47,terrainType.smoothEasy);
		
		addManualTrackSlot(spawnIndex+48, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+49, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+49,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+50, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+51, prefab_tm_typeA_caveExitA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+52,terrainType.smoothEasy);
		
		addTerrainTypeSwitch(spawnIndex+58,terrainType.mediumHills);
		
		// Adding zoneLengths[zone] before zone++ moves spawnIndex from 0 to 62, the first slot of
		// zone 2. The same two steps close every zone.
		spawnIndex += zoneLengths[zone];
		zone++;
		
		/// ZONE 2
		
		zoneLengths.Add(1,70);
		
		// Zone 2 covers slots 62 - 132.
		Debug.Log("ZONE 2 slots "+(spawnIndex)+" - "+(spawnIndex+zoneLengths[1]));
		
		// Gate 2 sits at absolute slot 62.
		zoneGates.Add(spawnIndex,2);
		
		wildernessBillboards.Add(spawnIndex+25,4);
		wildernessBillboards.Add(spawnIndex+50,5);
		

		headStartSlots[2] = 32;
		
		// Zone 2 starts with its own gate prefab and leadout instead of an HQ piece, and switches
		// to mediumHills on the leadout slot.
		addManualTrackSlot(spawnIndex, prefab_tm_Z2_Apollo_gate, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+1, prefab_tm_Z2_Apollo_Apollo_leadout, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addTerrainTypeSwitch(spawnIndex+1,terrainType.mediumHills);
		
		// A raised run: a ramp at +2, high platforms at +3 and +4, a high bridge over a chasm at
		// +5, another high platform, a highRamp platform at +7 and a dish hinge at +8.
		addManualTrackSlot(spawnIndex+2, prefab_tm_typeA_rampA, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+3, prefab_tm_typeA_longPlatform_02_high, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+4, prefab_tm_typeA_longPlatform_02_high, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+5, prefab_tm_chasm_highBridge, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+6, prefab_tm_typeA_longPlatform_02_high, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+7, prefab_tm_typeA_longPlatform_03_highRamp, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+8, prefab_tm_bigdish_hinge_02_LSA, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		
		refuelStations.Add(spawnIndex+12,1);
		
		// The smoothEasy switch at +15 is written before the manual slot at +14. The two tables
		// are separate, so only the slot numbers matter, not the call order between them.
		addTerrainTypeSwitch(spawnIndex+15,terrainType.smoothEasy);
		addManualTrackSlot(spawnIndex+14, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		// The tube AB transition at +15, typeB_empty at +16 and the tube BA transition at +17 form
		// the first bracket of an AB piece, typeB pieces and a BA piece. The same bracket pattern
		// recurs in later zones.
		addManualTrackSlot(spawnIndex+15, prefab_tm_typeAB_trans_tube, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+16, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+17, prefab_tm_typeBA_trans_tube, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		

		
		addManualTrackSlot(spawnIndex+21, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addTerrainTypeSwitch(spawnIndex+22,terrainType.mediumHills);
		refuelStations.Add(spawnIndex+22,1);
		
		addTerrainTypeSwitch(spawnIndex+25,terrainType.smoothEasy);
		addManualTrackSlot(spawnIndex+25, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+26, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		// At +27 a megaramp is followed by an empty chasm at +28 and a megadish hinge at +29.
		addManualTrackSlot(spawnIndex+27, prefab_tm_megaramp, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+28, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+29, prefab_tm_megadish_hinge_02, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+29,terrainType.mediumHills);
		
		// Adjacent stations at +32 and +33 are two different keys, 94 and 95, so Add accepts both.
		refuelStations.Add(spawnIndex+32,1);
		refuelStations.Add(spawnIndex+33,1);
		addManualTrackSlot(spawnIndex+33, prefab_tm_megadish_hinge_03, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+37, prefab_tm_megadish_hinge_04, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+40, prefab_tm_bigdish_hinge_03, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+40,terrainType.highRollers);
		
		refuelStations.Add(spawnIndex+41,1);
		
		addTerrainTypeSwitch(spawnIndex+50,terrainType.mediumHills);
		refuelStations.Add(spawnIndex+52,1);
		addManualTrackSlot(spawnIndex+52, prefab_tm_typeA_02, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+53, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		// prefab_tm_typeA_loop is placed here with an auto flat collider. It appears again in the
		// repeating pattern at the end of zone 9.
		addManualTrackSlot(spawnIndex+54, prefab_tm_typeA_loop, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+55, prefab_tm_typeA_longPlatform_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+56, prefab_tm_typeA_longPlatform_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
	
		refuelStations.Add(spawnIndex+58,1);
		
		// Switches at +60, +62 and +63 give bigHills, then hellaMountains for one slot, then
		// mediumHills.
		addTerrainTypeSwitch(spawnIndex+60,terrainType.bigHills);
			
		addTerrainTypeSwitch(spawnIndex+62,terrainType.hellaMountains);
		
		addTerrainTypeSwitch(spawnIndex+63,terrainType.mediumHills);
		addManualTrackSlot(spawnIndex+64, prefab_tm_typeA_02, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+65, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+66, prefab_tm_megaramp, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+67, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+68, prefab_tm_typeBA_trans_tube, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		// This station at +66 (absolute 128) is added after the manual slots around it;
		// refuelStations is keyed only by slot.
		refuelStations.Add(spawnIndex+66,1);
		
		addTerrainTypeSwitch(spawnIndex+68,terrainType.highRollers);
		
		// spawnIndex becomes 62 + 70 = 132 for zone 3.
		spawnIndex += zoneLengths[zone];
		zone++;
		
		/// ZONE 3
		
		zoneLengths.Add(2,77);
		
		// Zone 3 covers slots 132 - 209.
		Debug.Log("ZONE 3 slots "+(spawnIndex)+" - "+(spawnIndex+zoneLengths[2]));
		
		zoneGates.Add(spawnIndex,3);
		
		wildernessBillboards.Add(spawnIndex+25,6);
		wildernessBillboards.Add(spawnIndex+50,7);
		// Billboard values run on from zone to zone: zone 3 uses 6, 7 and then 0.
		wildernessBillboards.Add(spawnIndex+75,0);
		
		addManualTrackSlot(spawnIndex, prefab_tm_typeA_HQ_zoneX, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+1, prefab_tm_typeA_HQ_leadout, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		// Zone 3's head-start value is 33.
		headStartSlots[3] = 33;
		
		addTerrainTypeSwitch(spawnIndex+2,terrainType.smoothEasy);
		
		
		
		// setMeteorDensityAtSlot takes an absolute slot (136 for +4) and a density. Density rises
		// from 0.005 to 0.01 at +6, falls to 0.003 at +10, then holds at 0.0075 through the caves
		// that follow.
		setMeteorDensityAtSlot(spawnIndex+4,0.005f);
		setMeteorDensityAtSlot(spawnIndex+5,0.0075f);
		setMeteorDensityAtSlot(spawnIndex+6,0.01f);
		setMeteorDensityAtSlot(spawnIndex+7,0.0075f);
		setMeteorDensityAtSlot(spawnIndex+8,0.005f);
		setMeteorDensityAtSlot(spawnIndex+9,0.004f);
		setMeteorDensityAtSlot(spawnIndex+10,0.003f);
		setMeteorDensityAtSlot(spawnIndex+11,0.0075f);
		setMeteorDensityAtSlot(spawnIndex+12,0.0075f);
		setMeteorDensityAtSlot(spawnIndex+13,0.0075f);
		
		addTerrainTypeSwitch(spawnIndex+11,terrainType.mediumHills);
		// Three short caves in a row, at +11 to +14, +15 to +18 and +19 to +22. Each entrance
		// passes CLAMP and each mid or exit piece passes DO_NOT_CLAMP, and most of these slots
		// also get a terrain switch.
		addManualTrackSlot(spawnIndex+11, prefab_tm_typeA_caveEntranceA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+12,terrainType.highRollers);
		refuelStations.Add(spawnIndex+12,1);
		addManualTrackSlot(spawnIndex+12, prefab_tm_typeA_caveMidA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+13, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+14, prefab_tm_typeA_caveExitA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		setMeteorDensityAtSlot(spawnIndex+14,0.0075f);
		setMeteorDensityAtSlot(spawnIndex+15,0.0075f);
		
		addTerrainTypeSwitch(spawnIndex+15,terrainType.highRollers);
		// addCoinArragementAtTrackSlot is called only here in init. It attaches the zone 3
		// cave-entrance coin prefab to absolute slot 147, the same slot as the cave entrance
		// placed next.
		addCoinArragementAtTrackSlot(spawnIndex+15,prefab_LSA_zone3_caveEntrace);
		addManualTrackSlot(spawnIndex+15, prefab_tm_typeA_caveEntranceA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+16, prefab_tm_typeA_caveMidA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+17,terrainType.lowRipples);
		addManualTrackSlot(spawnIndex+17, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+18, prefab_tm_typeA_caveExitA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		setMeteorDensityAtSlot(spawnIndex+18,0.0075f);
		setMeteorDensityAtSlot(spawnIndex+19,0.0075f);
		
		addTerrainTypeSwitch(spawnIndex+19,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+19, prefab_tm_typeA_caveEntranceA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+20, prefab_tm_typeA_caveMidA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+21, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+22, prefab_tm_typeA_caveExitA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+22,terrainType.smoothEasy);
		
		// The quad-platform chasm at +23 also gets a refuel station and a mediumHills switch on
		// the same slot.
		addManualTrackSlot(spawnIndex+23, prefab_tm_typeX_chasm_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+23,1);
		
		addTerrainTypeSwitch(spawnIndex+23,terrainType.mediumHills);
		
		addTerrainTypeSwitch(spawnIndex+28,terrainType.highRollers);
		
		addTerrainTypeSwitch(spawnIndex+33,terrainType.hellaMountains);
		
		addTerrainTypeSwitch(spawnIndex+37,terrainType.highRollers);
		
		// The station at +35 is written between the switches at +37 and +39. Its slot key, not its
		// call position, decides where it is, and the later maximum search does not depend on
		// order.
		refuelStations.Add(spawnIndex+35,1);

		addTerrainTypeSwitch(spawnIndex+39,terrainType.mediumHills);
		addManualTrackSlot(spawnIndex+39, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+40, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		// A jump-ramp transition into B at +41 goes straight into a long-platform transition back
		// to A at +42, with no typeB piece between them, and is followed by a shallow pit at +43.
		addManualTrackSlot(spawnIndex+41, prefab_tm_typeAB_trans_jumpramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+42, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+43, prefab_tm_typeA_shallowPit, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+43,1);
		
		addManualTrackSlot(spawnIndex+47, prefab_tm_bigdish_hinge_04, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+47,terrainType.highRollers);
		
		addTerrainTypeSwitch(spawnIndex+49,terrainType.smoothEasy);
		
		addTerrainTypeSwitch(spawnIndex+53,terrainType.mediumHills);
	

		
		refuelStations.Add(spawnIndex+56,1);
		addTerrainTypeSwitch(spawnIndex+56,terrainType.highRollers);
		
		
		addTerrainTypeSwitch(spawnIndex+63,terrainType.mediumHills);
		refuelStations.Add(spawnIndex+63,1);
				
		// A second density bump rises from 0.005 to 0.01 at +63 (absolute 195) and falls back to
		// 0.005 at +65.
		setMeteorDensityAtSlot(spawnIndex+61,0.005f);
		setMeteorDensityAtSlot(spawnIndex+62,0.0075f);
		setMeteorDensityAtSlot(spawnIndex+63,0.01f);
		setMeteorDensityAtSlot(spawnIndex+64,0.0075f);
		setMeteorDensityAtSlot(spawnIndex+65,0.005f);
		
		addTerrainTypeSwitch(spawnIndex+65,terrainType.lowRipples);
		
		addTerrainTypeSwitch(spawnIndex+67,terrainType.highRollers);
		addTerrainTypeSwitch(spawnIndex+71,terrainType.hellaMountains);
		
		addTerrainTypeSwitch(spawnIndex+75,terrainType.smoothEasy);
		
		// spawnIndex becomes 132 + 77 = 209.
		spawnIndex += zoneLengths[zone];
		zone++;
		
		/// ZONE 4
		
		zoneLengths.Add(3,80);
		
		// Zone 4 covers slots 209 - 289.
		Debug.Log("ZONE 4 slots "+(spawnIndex)+" - "+(spawnIndex+zoneLengths[3]));
		
		zoneGates.Add(spawnIndex,4);
		
		addManualTrackSlot(spawnIndex, prefab_tm_typeA_HQ_zoneX, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+1, prefab_tm_typeA_HQ_leadout, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		wildernessBillboards.Add(spawnIndex+25,1);
		wildernessBillboards.Add(spawnIndex+50,2);
		wildernessBillboards.Add(spawnIndex+75,3);
		
		addTerrainTypeSwitch(spawnIndex+2,terrainType.highRollers);
		
		// Zone 4's head-start value is 43.
		headStartSlots[4] = 43;
		
		// This is the first steepDownHill switch in the file, at +5 (absolute 214).
		addTerrainTypeSwitch(spawnIndex+5,terrainType.steepDownHill);
		
		
		addTerrainTypeSwitch(spawnIndex+9,terrainType.lowRipples);
		
		refuelStations.Add(spawnIndex+11,1);
		// Zone 4 is mostly one long cave from +11 to +34, broken by caveChasm pieces at +20 and
		// +30. The terrain switches beneath it change every few slots.
		addManualTrackSlot(spawnIndex+11, prefab_tm_typeA_caveEntranceA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+12, prefab_tm_typeA_caveMidA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+13, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+14,terrainType.highRollers);
		
		addManualTrackSlot(spawnIndex+14, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+15, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+16, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+16,terrainType.hellaMountains);
		
		addManualTrackSlot(spawnIndex+17, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+18, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+19, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		// caveChasm passes CLAMP, unlike the mid pieces around it, so inside the cave it is one of
		// the slots the offset pass can count.
		addManualTrackSlot(spawnIndex+20, prefab_tm_typeA_caveChasm, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+20,1);
		
		addTerrainTypeSwitch(spawnIndex+20,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+21, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+22, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+23,terrainType.bigHills);
		
		addManualTrackSlot(spawnIndex+23, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+24, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+24,terrainType.highRollers);
		
		addManualTrackSlot(spawnIndex+25, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+26, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+27, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+28, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+29, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+29,terrainType.lowRipples);
		
		refuelStations.Add(spawnIndex+30,1);
		
		addManualTrackSlot(spawnIndex+30, prefab_tm_typeA_caveChasm, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+31, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+32, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+32,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+33, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+34, prefab_tm_typeA_caveExitA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+34,terrainType.highRollers);
		
		refuelStations.Add(spawnIndex+37,1);
		
		// Three chasm long platforms in a row at +38 to +40, with a station on the last one.
		addManualTrackSlot(spawnIndex+38, prefab_tm_typeX_chasm_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+39, prefab_tm_typeX_chasm_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+40, prefab_tm_typeX_chasm_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+40,1);
		
		addTerrainTypeSwitch(spawnIndex+45,terrainType.steepDownHill);
		
		addManualTrackSlot(spawnIndex+45, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// Every call in this file that passes OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE as its last
		// argument also passes HAS_COLLIDERS_ALREADY and DO_NOT_CLAMP. All other calls pass false
		// there.
		addManualTrackSlot(spawnIndex+46, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+47, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+48, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+49, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		// The station at +55 (absolute 264) is written before the switch at +52. The slot keys,
		// not the call order, place them.
		refuelStations.Add(spawnIndex+55,1);
		
		addTerrainTypeSwitch(spawnIndex+52,terrainType.hellaMountains);
		
		addManualTrackSlot(spawnIndex+55, prefab_tm_typeA_caveEntranceA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+56, prefab_tm_typeA_caveMidA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+57, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+58, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+59,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+59, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+60,terrainType.steepDownHill);
		
		refuelStations.Add(spawnIndex+60,1);
		
		// The cave that starts at +55 is broken by a cave-ramp transition into B at +60 and a cave
		// transition back at +61, then resumes at +62. The coaster transitions at +70 to +72 break
		// it again before its exit.
		addManualTrackSlot(spawnIndex+60, prefab_tm_typeAB_trans_cave_ramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+61, prefab_tm_typeBA_trans_cave, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+62,terrainType.hellaMountains);
		
		addManualTrackSlot(spawnIndex+62, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+63, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+63,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+64, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+64,terrainType.lowRipples);
		
		addManualTrackSlot(spawnIndex+65, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+66, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+66,terrainType.hellaMountains);
		
		addManualTrackSlot(spawnIndex+67, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+68, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+69, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+70,terrainType.steepDownHill);
		
		
		refuelStations.Add(spawnIndex+70,1);
		
		addManualTrackSlot(spawnIndex+70, prefab_tm_typeAB_trans_cave_coaster, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// typeB_cave at +71 sits between the coaster transitions at +70 and +72, passes the
		// override flag and is not clamped.
		addManualTrackSlot(spawnIndex+71, prefab_tm_typeB_cave, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+72, prefab_tm_typeBA_trans_cave_coaster, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+73, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+74,terrainType.hellaMountains);
		
		addManualTrackSlot(spawnIndex+74, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+75, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+76, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+77, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+78, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		// The cave exit lands on +79 (absolute 288), the last of zone 4's 80 slots.
		addManualTrackSlot(spawnIndex+79, prefab_tm_typeA_caveExitA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		// spawnIndex becomes 209 + 80 = 289.
		spawnIndex += zoneLengths[zone];
		zone++;
		
		/// ZONE 5
		
		zoneLengths.Add(4,63);

		// Zone 5 covers slots 289 - 352.
		Debug.Log("ZONE 5 slots "+(spawnIndex)+" - "+(spawnIndex+zoneLengths[4]));
		
		zoneGates.Add(spawnIndex,5);
		
		wildernessBillboards.Add(spawnIndex+25,4);
		wildernessBillboards.Add(spawnIndex+45,5);
		wildernessBillboards.Add(spawnIndex+60,6);
		
		// Zone 5's head-start value is 30.
		headStartSlots[5] = 30;
		
		// Zone 5 has only the HQ prefab at offset 0, with no leadout, and its first switch is
		// hellaMountains at +2.
		addManualTrackSlot(spawnIndex, prefab_tm_typeA_HQ_zoneX, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+2,terrainType.hellaMountains);
		
		addTerrainTypeSwitch(spawnIndex+7,terrainType.highRollers);
		
		addManualTrackSlot(spawnIndex+8, prefab_tm_typeX_chasm_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+10,terrainType.smoothEasy);
		
		refuelStations.Add(spawnIndex+12,1);
		
		addTerrainTypeSwitch(spawnIndex+13,terrainType.hellaMountains);
		

		// A chasm run: after typeA_02 at +20, quad platforms at +21, +23 and +25 alternate with
		// empty chasms at +22, +24 and +26, all passing CLAMP.
		addManualTrackSlot(spawnIndex+20, prefab_tm_typeA_02, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+21, prefab_tm_typeX_chasm_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+22, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+23, prefab_tm_typeX_chasm_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+24, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+25, prefab_tm_typeX_chasm_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+26, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);

		// The station at +24 (absolute 313) shares its slot with an empty chasm.
		refuelStations.Add(spawnIndex+24,1);
		
		addTerrainTypeSwitch(spawnIndex+31,terrainType.steepDownHill);
		
		// Three similar groups start at +31, +37 and +41: a small-ramp transition into B, a long
		// platform with the override flag, and an empty BA transition. The first and third groups
		// put steepDownHill on their entry slot, the second puts it at +35, two slots early, and
		// each group ends with smoothEasy on its exit slot.
		addManualTrackSlot(spawnIndex+31, prefab_tm_typeAB_trans_smallRamp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+32, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+33, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+33,terrainType.smoothEasy);
		
		addTerrainTypeSwitch(spawnIndex+35,terrainType.steepDownHill);
		refuelStations.Add(spawnIndex+37,1);
		
		
		addManualTrackSlot(spawnIndex+37, prefab_tm_typeAB_trans_smallRamp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+38, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+39, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+39,terrainType.smoothEasy);
		
		addTerrainTypeSwitch(spawnIndex+41,terrainType.steepDownHill);
		
		addManualTrackSlot(spawnIndex+41, prefab_tm_typeAB_trans_smallRamp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+42, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+43, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+43,terrainType.smoothEasy);
		
		refuelStations.Add(spawnIndex+49,1);
		
		addTerrainTypeSwitch(spawnIndex+45,terrainType.mediumHills);
		
		addTerrainTypeSwitch(spawnIndex+48,terrainType.highRollers);
		
		// The facility scene at +49 leads into a ledge-ramp transition at +50 and an elevator
		// section from +51 to +55.
		addManualTrackSlot(spawnIndex+49, prefab_tm_typeA_scene_facilityA, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+50, prefab_tm_typeAB_trans_ledgeRamp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+51, prefab_tm_typeB_tripleElevator, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+52, prefab_tm_typeB_highBridge_LSA, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+53, prefab_tm_typeB_tripleElevator_ramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+51,terrainType.steepDownHill);
		
		addManualTrackSlot(spawnIndex+54, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+55, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+56,1);
		
		addTerrainTypeSwitch(spawnIndex+57,terrainType.highRollers);
		
		// spawnIndex becomes 289 + 63 = 352.
		spawnIndex += zoneLengths[zone];
		zone++;
		
		/// ZONE 6
		
		zoneLengths.Add(5,63);
		
		// Zone 6 covers slots 352 - 415.
		Debug.Log("ZONE 6 slots "+(spawnIndex)+" - "+(spawnIndex+zoneLengths[5]));
		
		zoneGates.Add(spawnIndex,6);
		
		wildernessBillboards.Add(spawnIndex+20,7);
		wildernessBillboards.Add(spawnIndex+40,0);
		wildernessBillboards.Add(spawnIndex+60,1);
		
		headStartSlots[6] = 33;
		
		// The smoothEasy switch shares slot 352 with gate 6 and the HQ piece.
		addTerrainTypeSwitch(spawnIndex,terrainType.smoothEasy);
		
		addManualTrackSlot(spawnIndex, prefab_tm_typeA_HQ_zoneX, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+1, prefab_tm_typeA_HQ_leadout, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+2, prefab_tm_typeA_rampA, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+3, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// machineFlip stores 1 for the wheel at +3 (absolute 355), and the wheel at +6 gets the
		// same. Add throws if a slot already has an entry, so each wheel slot can be flipped only
		// once.
		machineFlip.Add(spawnIndex+3,1);
		addManualTrackSlot(spawnIndex+4, prefab_tm_typeA_rampA, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+5, prefab_tm_typeA_longPlatform_03_highRamp, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+6, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineFlip.Add(spawnIndex+6,1);

		refuelStations.Add(spawnIndex+8,1);
		
		addTerrainTypeSwitch(spawnIndex+8,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+10, prefab_tm_typeA_wideCrater_leftA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+11, prefab_tm_typeA_wideCrater_middleA_jumboWheel_vchute_LSA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// Speed adjustments are floats keyed by slot; this one is -0.75 for the crater jumbo wheel
		// at +11 (absolute 363). The values in this file range from -1 to 3.
		machineSpeedAdjust.Add(spawnIndex+11,-0.75f);
		addManualTrackSlot(spawnIndex+12, prefab_tm_typeA_wideCrater_rightA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+15,1);
		
		addTerrainTypeSwitch(spawnIndex+16,terrainType.hellaMountains);
		
		addTerrainTypeSwitch(spawnIndex+30,terrainType.steepDownHill);
		
		// Death wheels at +30, +32 and +36 alternate with machine wheels at +34 and +38, and each
		// machine wheel gets -1.
		addManualTrackSlot(spawnIndex+30, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+30,1);
		
		addManualTrackSlot(spawnIndex+32, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+34, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+34,-1f);
		refuelStations.Add(spawnIndex+35,1);
		
		addManualTrackSlot(spawnIndex+36, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+38, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+38,-1f);
		refuelStations.Add(spawnIndex+40,1);
		
		
		addTerrainTypeSwitch(spawnIndex+41,terrainType.steepDownHill);
		
		addManualTrackSlot(spawnIndex+43, prefab_tm_typeA_rampA, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+45, prefab_tm_typeAB_trans_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+46, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+47, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+48, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+48,-0.8f);
		refuelStations.Add(spawnIndex+50,1);
		
		addManualTrackSlot(spawnIndex+50, prefab_tm_megaramp, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addTerrainTypeSwitch(spawnIndex+50,terrainType.steepDownHill);
		
		// Dish hinges and high bridges alternate from +52 to +59. The hinges pass DO_NOT_CLAMP and
		// the bridges pass CLAMP.
		addManualTrackSlot(spawnIndex+52, prefab_tm_bigdish_hinge_04, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+53,terrainType.smoothEasy);
		
		addManualTrackSlot(spawnIndex+53, prefab_tm_chasm_highBridge, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+54, prefab_tm_bigdish_hinge_04, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+55, prefab_tm_chasm_highBridge, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+56,terrainType.steepDownHill);
		
		addManualTrackSlot(spawnIndex+56, prefab_tm_bigdish_hinge_04, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		refuelStations.Add(spawnIndex+56,1);
		refuelStations.Add(spawnIndex+57,1);
		addManualTrackSlot(spawnIndex+57, prefab_tm_chasm_highBridge, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+58, prefab_tm_bigdish_hinge_04, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+59, prefab_tm_chasm_highBridge, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+60,terrainType.smoothEasy);
		
		addTerrainTypeSwitch(spawnIndex+62,terrainType.lowRipples);
		
		// spawnIndex becomes 352 + 63 = 415.
		spawnIndex += zoneLengths[zone];
		zone++;
		
		/// ZONE 7
		
		zoneLengths.Add(6,70);

		// Zone 7 covers slots 415 - 485.
		Debug.Log("ZONE 7 slots "+(spawnIndex)+" - "+(spawnIndex+zoneLengths[6]));
		
		zoneGates.Add(spawnIndex,7);
		
		wildernessBillboards.Add(spawnIndex+25,2);
		wildernessBillboards.Add(spawnIndex+48,3);
		wildernessBillboards.Add(spawnIndex+66,4);
		
		headStartSlots[7] = 34;
		
		addManualTrackSlot(spawnIndex, prefab_tm_typeA_HQ_zoneX, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+1, prefab_tm_typeA_HQ_leadout, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+2,terrainType.highRollers);
		
		addManualTrackSlot(spawnIndex+2, prefab_tm_typeA_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+3, prefab_tm_typeA_02, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+4, prefab_tm_megaramp, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		// Five repeating units start at +5, +10, +15, +20 and +25: an AB transition, a typeB long
		// platform, a BA long-platform transition and then a dish hinge. Unlike zone 5's long
		// platforms, these typeB pieces pass CLAMP and no override flag.
		addManualTrackSlot(spawnIndex+5, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+6, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+7, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+8, prefab_tm_megadish_hinge_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		refuelStations.Add(spawnIndex+8,1);
		refuelStations.Add(spawnIndex+10,1);
		
		addManualTrackSlot(spawnIndex+10, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+11, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+12, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+13, prefab_tm_bigdish_hinge_01, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+12,terrainType.smoothEasy);
		
		
		addManualTrackSlot(spawnIndex+15, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+16, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+17, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+18, prefab_tm_megadish_hinge_03, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+20, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+21, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+22, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+23, prefab_tm_bigdish_hinge_03, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		refuelStations.Add(spawnIndex+23,1);
		// The station at +21 is added after the one at +23; they are different keys, 436 and 438.
		refuelStations.Add(spawnIndex+21,1);
		
		addManualTrackSlot(spawnIndex+25, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+26, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+27, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+28, prefab_tm_megadish_hinge_04, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+24,terrainType.mediumHills);
		refuelStations.Add(spawnIndex+31,1);
		
		// From +31 to +39, pit, crater and chasm prefabs follow one another with no plain track
		// between them. All of them bring their own colliders and pass CLAMP.
		addManualTrackSlot(spawnIndex+31, prefab_tm_typeA_shallowPit, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+32, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+33, prefab_tm_typeA_bigCraterAA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+34, prefab_tm_typeA_bigCraterAB, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+35, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+36, prefab_tm_typeA_wideCrater_leftB_rocks, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+37, prefab_tm_typeA_wideCrater_middleB_rocks, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+38, prefab_tm_typeA_wideCrater_rightB_rocks, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+39, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+40,terrainType.smoothEasy);
		
		addTerrainTypeSwitch(spawnIndex+41,terrainType.steepDownHill);
		
		refuelStations.Add(spawnIndex+40,1);
		
		// A cave runs from +41 to +55, with caveChasm pieces at +43, +45, +48 and +50.
		addManualTrackSlot(spawnIndex+41, prefab_tm_typeA_caveEntranceA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+42, prefab_tm_typeA_caveMidA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+43, prefab_tm_typeA_caveChasm, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+43,terrainType.bigHills);

		addManualTrackSlot(spawnIndex+44, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+45, prefab_tm_typeA_caveChasm, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+46, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+46,terrainType.hellaMountains);
		
		addManualTrackSlot(spawnIndex+47, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+48, prefab_tm_typeA_caveChasm, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+49, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+49,terrainType.smoothEasy);
		
		addManualTrackSlot(spawnIndex+50, prefab_tm_typeA_caveChasm, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+50,1);
		
		addTerrainTypeSwitch(spawnIndex+51,terrainType.bigHills);
		
		addManualTrackSlot(spawnIndex+51, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+52, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+53, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+53,terrainType.hellaMountains);
		
		addManualTrackSlot(spawnIndex+54, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+55, prefab_tm_typeA_caveExitA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+55,terrainType.mediumHills);
		refuelStations.Add(spawnIndex+56,1);
		
		addManualTrackSlot(spawnIndex+56, prefab_tm_typeA_wideCrater_leftC_rocks, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+57, prefab_tm_typeA_wideCrater_middleC_rocks, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+58, prefab_tm_typeA_wideCrater_rightC_rocks, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+59, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// A hook ramp on B at +60 sits between an empty AB transition at +59 and a hook-ramp BA
		// transition at +61.
		addManualTrackSlot(spawnIndex+60, prefab_tm_typeB_hookRamp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+61, prefab_tm_typeBA_trans_hookRamp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+60,terrainType.hellaMountains);
		
		refuelStations.Add(spawnIndex+65,1);
		
		// spawnIndex becomes 415 + 70 = 485.
		spawnIndex += zoneLengths[zone];
		zone++;
		
		/// ZONE 8
		
		zoneLengths.Add(7,80);
		
		// Zone 8 covers slots 485 - 565.
		Debug.Log("ZONE 8 slots "+(spawnIndex)+" - "+(spawnIndex+zoneLengths[7]));
		
		zoneGates.Add(spawnIndex,8);
	
		wildernessBillboards.Add(spawnIndex+25,5);
		wildernessBillboards.Add(spawnIndex+49,6);
		wildernessBillboards.Add(spawnIndex+75,7);
		
		headStartSlots[8] = 39;
		
		// Zone 8 has only the HQ prefab, followed by two switches on the next two slots:
		// mediumHills at +1 and smoothEasy at +2.
		addManualTrackSlot(spawnIndex, prefab_tm_typeA_HQ_zoneX, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+1,terrainType.mediumHills);
		addTerrainTypeSwitch(spawnIndex+2,terrainType.smoothEasy);
		
	
		addManualTrackSlot(spawnIndex+5, prefab_tm_typeAB_trans_megaWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+6, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		// -1 is stored for the mega-wheel transition at +5 (absolute 490), after the pieces are
		// placed; the lookup is by slot alone.
		machineSpeedAdjust.Add(spawnIndex+5,-1f);
		
		refuelStations.Add(spawnIndex+11,1);
		
		addManualTrackSlot(spawnIndex+15, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+15,1);
		addManualTrackSlot(spawnIndex+16, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+17, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);

		
		addManualTrackSlot(spawnIndex+20, prefab_tm_typeAB_trans_megaWheel_LSA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+21, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+22, prefab_tm_typeA_wideCrater_leftA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// Two wide craters hold jumbo wheels. Only the second, at +28, gets a speed adjustment,
		// and it is positive, 0.75.
		addManualTrackSlot(spawnIndex+23, prefab_tm_typeA_wideCrater_middleA_jumboWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+24, prefab_tm_typeA_wideCrater_rightA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+26,1);
		
		addManualTrackSlot(spawnIndex+27, prefab_tm_typeA_wideCrater_leftA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+28, prefab_tm_typeA_wideCrater_middleA_jumboWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+28,0.75f);
		addManualTrackSlot(spawnIndex+29, prefab_tm_typeA_wideCrater_rightA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		

		addManualTrackSlot(spawnIndex+33, prefab_tm_typeAB_trans_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+33,-1f);
		addManualTrackSlot(spawnIndex+34, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+35, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+37,1);
		
		addTerrainTypeSwitch(spawnIndex+38,terrainType.bigHills);
		// Density is held at 0.005 from +41 to +47, and again from +58 to +60.
		setMeteorDensityAtSlot(spawnIndex+41,0.005f);
		setMeteorDensityAtSlot(spawnIndex+42,0.005f);
		setMeteorDensityAtSlot(spawnIndex+43,0.005f);
		setMeteorDensityAtSlot(spawnIndex+44,0.005f);
		setMeteorDensityAtSlot(spawnIndex+45,0.005f);
		setMeteorDensityAtSlot(spawnIndex+46,0.005f);
		setMeteorDensityAtSlot(spawnIndex+47,0.005f);
		
		addTerrainTypeSwitch(spawnIndex+51,terrainType.steepDownHill);
		
		addManualTrackSlot(spawnIndex+51, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// From +52 to +63 a long typeB stretch runs. Slots +52 to +57 and +61 to +63 carry the
		// override flag and are not clamped, while +58 to +60 pass CLAMP without it.
		addManualTrackSlot(spawnIndex+52, prefab_tm_typeB_medplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+53, prefab_tm_typeB_medplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+54, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		
		refuelStations.Add(spawnIndex+55,1);
		
		addManualTrackSlot(spawnIndex+55, prefab_tm_typeB_medplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+56, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+57, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		
		setMeteorDensityAtSlot(spawnIndex+58,0.005f);
		setMeteorDensityAtSlot(spawnIndex+59,0.005f);
		setMeteorDensityAtSlot(spawnIndex+60,0.005f);
		addManualTrackSlot(spawnIndex+58, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+59, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+60, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+61, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+62, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+63, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+64, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+64,terrainType.smoothEasy);
		refuelStations.Add(spawnIndex+64,1);
				
		addTerrainTypeSwitch(spawnIndex+66,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+68, prefab_tm_megaramp, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addManualTrackSlot(spawnIndex+69, prefab_tm_typeA_02, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		// Dish hinges and empty chasms alternate four times from +70 to +77, with the ground
		// profile switching every two slots beneath them.
		addManualTrackSlot(spawnIndex+70, prefab_tm_bigdish_hinge_01, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+71, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+71,terrainType.steepDownHill);
		
		addManualTrackSlot(spawnIndex+72, prefab_tm_bigdish_hinge_01, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+73, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+72,1);
		
		addTerrainTypeSwitch(spawnIndex+73,terrainType.bigHills);
		
		refuelStations.Add(spawnIndex+73,1);
		
		addManualTrackSlot(spawnIndex+74, prefab_tm_bigdish_hinge_01, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+75, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+75,terrainType.mediumHills);
		
		addManualTrackSlot(spawnIndex+76, prefab_tm_bigdish_hinge_01, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
		addManualTrackSlot(spawnIndex+77, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		
		// spawnIndex becomes 485 + 80 = 565, zone 9's first slot.
		spawnIndex += zoneLengths[zone];
		zone++;
		
		
		
		/// ZONE 9
		
		zoneLengths.Add(8,125);
		
		// Logs 565 - 690, but the zone 9 placements below run far past offset 125, up to absolute
		// slot 1639. The tables are keyed by slot and are not bounded by zoneLengths.
		Debug.Log("ZONE 9 slots "+(spawnIndex)+" - "+(spawnIndex+zoneLengths[8]));
		
		zoneGates.Add(spawnIndex,9);
		
		wildernessBillboards.Add(spawnIndex+29,0);
		wildernessBillboards.Add(spawnIndex+49,1);
		wildernessBillboards.Add(spawnIndex+75,2);
		
		addTerrainTypeSwitch(spawnIndex,terrainType.hellaMountains);
		
		// Zone 9 has the largest head-start value in the file, 50.
		headStartSlots[9] = 50;
		
		addManualTrackSlot(spawnIndex, prefab_tm_typeA_HQ_zoneX, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+1, prefab_tm_typeA_HQ_leadout, USE_AUTO_FLATCOLLIDER, CLAMP, false);
		addTerrainTypeSwitch(spawnIndex+1,terrainType.bigHills);
		
		
		setMeteorDensityAtSlot(spawnIndex+8,0.005f);
		setMeteorDensityAtSlot(spawnIndex+9,0.005f);
		setMeteorDensityAtSlot(spawnIndex+10,0.005f);
		refuelStations.Add(spawnIndex+10,1);
		
		addTerrainTypeSwitch(spawnIndex+19,terrainType.steepDownHill);
		
		// Five death wheels sit at the odd offsets 19 to 27, with one free slot between each pair.
		addManualTrackSlot(spawnIndex+19, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+21, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+21,1);
		
		addManualTrackSlot(spawnIndex+23, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+25, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+27, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);

		addTerrainTypeSwitch(spawnIndex+27,terrainType.bigHills);
		
		setMeteorDensityAtSlot(spawnIndex+30,0.005f);
		setMeteorDensityAtSlot(spawnIndex+31,0.005f);
		setMeteorDensityAtSlot(spawnIndex+32,0.005f);
		refuelStations.Add(spawnIndex+29,1);
		
		// Three machine wheels stand back to back at +30 to +32, inside a 0.005 density bump.
		addManualTrackSlot(spawnIndex+30, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+31, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+32, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+41,1);
		
		addManualTrackSlot(spawnIndex+43, prefab_tm_typeAB_trans_jumpramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// Inside one AB/BA bracket from +43 to +49, three elevator ramps alternate with empty
		// typeB slots.
		addManualTrackSlot(spawnIndex+44, prefab_tm_typeB_tripleElevator_ramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+45, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+46, prefab_tm_typeB_tripleElevator_ramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+47, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+48, prefab_tm_typeB_tripleElevator_ramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+49, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+50,1);
		
		// Three mega-wheel transitions at +54, +56 and +58 are each followed at once by an empty
		// BA transition.
		addManualTrackSlot(spawnIndex+54, prefab_tm_typeAB_trans_megaWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+55, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+56, prefab_tm_typeAB_trans_megaWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+57, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+58, prefab_tm_typeAB_trans_megaWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+59, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+60,1);
		
		addManualTrackSlot(spawnIndex+62, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// Six quad platforms on B, from +63 to +68, all pass CLAMP and are bracketed by
		// long-platform transitions.
		addManualTrackSlot(spawnIndex+63, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+64, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+65, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+66, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+67, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+68, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+69, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addTerrainTypeSwitch(spawnIndex+70,terrainType.mediumHills);
		
		refuelStations.Add(spawnIndex+70,1);
		
		// sensor barrier
		setMeteorDensityAtSlot(spawnIndex+75,0.005f);
		// The density ramp is symmetric: 0.005, 0.01 and 0.015 rising to 0.02 at +78 (absolute
		// 643), then falling back to 0.005 at +81.
		setMeteorDensityAtSlot(spawnIndex+76,0.01f);
		setMeteorDensityAtSlot(spawnIndex+77,0.015f);
		setMeteorDensityAtSlot(spawnIndex+78,0.02f);
		setMeteorDensityAtSlot(spawnIndex+79,0.015f);
		setMeteorDensityAtSlot(spawnIndex+80,0.01f);
		setMeteorDensityAtSlot(spawnIndex+81,0.005f);
		
		refuelStations.Add(spawnIndex+81,1);
		
		addTerrainTypeSwitch(spawnIndex+82,terrainType.hellaMountains);
		
		//dramatic pause
		addTerrainTypeSwitch(spawnIndex+90,terrainType.smoothEasy);
		refuelStations.Add(spawnIndex+90,1);
		
		// The same six-slot block repeats at +90, +96 and +102: a machine wheel, a mega-wheel
		// transition into B, an empty B piece, an elevator ramp, another empty B piece and a
		// machine-wheel transition back. The empty B pieces use the override flag.
		addManualTrackSlot(spawnIndex+90, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+91, prefab_tm_typeAB_trans_megaWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+92, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+93, prefab_tm_typeB_tripleElevator_ramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+94, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+95, prefab_tm_typeBA_trans_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);

		addManualTrackSlot(spawnIndex+96, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+97, prefab_tm_typeAB_trans_megaWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+98, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+99, prefab_tm_typeB_tripleElevator_ramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+100, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+101, prefab_tm_typeBA_trans_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+101,1);
		addManualTrackSlot(spawnIndex+102, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+103, prefab_tm_typeAB_trans_megaWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+104, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+105, prefab_tm_typeB_tripleElevator_ramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+106, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, OVERRIDE_PROCEDURAL_COLLIDERS_INACTIVE);
		addManualTrackSlot(spawnIndex+107, prefab_tm_typeBA_trans_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		//dramatic pause 2
		refuelStations.Add(spawnIndex+110,1);
		
		// From +115 to +130 runs one long B section of quad platforms, long platforms and empty
		// pieces, with a quad_LSA at +123, closed by a long-platform BA transition at +130.
		addManualTrackSlot(spawnIndex+115, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+116, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+117, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+118, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+119, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+120, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+120,1);
		addManualTrackSlot(spawnIndex+121, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+122, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+123, prefab_tm_typeB_quadplatform_LSA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+124, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+125, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+126, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+127, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+128, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+129, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+130, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		// This switch at +135 (absolute 700) is the last terrain switch added, so the offset pass
		// ends with it.
		addTerrainTypeSwitch(spawnIndex+135,terrainType.bigHills);
		
		//declare slot being used to position deathwheel
		int pos = 135, shpos;
		
		// Builds 50 cave slots, absolute 700 to 749, chosen by i % 25, so the second 25 repeat the
		// first. Within each 25: 0 entrance, 1 caveMidA, 2-4 caveMidB, 5 exit, then
		// entrance-midA-chasm-midB-exit at 6-10 and 11-15, entrance-midA-chasm-midB at 16-19, a
		// chasm at 20, caveMidB at 21-23 and an exit at 24. For example, i = 33 gives 8, a
		// caveChasm.
		for (int i = 0; i < 50; i++)
		{
			if(i % 25 == 5 || i % 25 == 10 || i % 25 == 15 || i % 25 == 24)
			{
				// Here caveExitA passes HAS_COLLIDERS_ALREADY, whereas the hand-placed exits in
				// zones 1 to 7 pass USE_AUTO_FLATCOLLIDER.
				addManualTrackSlot(spawnIndex+pos+i, prefab_tm_typeA_caveExitA, HAS_COLLIDERS_ALREADY, DO_NOT_CLAMP, false);
			} else if(i % 25 == 0 || i % 25 == 6 || i % 25 == 11 || i % 25 == 16)
			{
				addManualTrackSlot(spawnIndex+pos+i, prefab_tm_typeA_caveEntranceA, HAS_COLLIDERS_ALREADY, CLAMP, false);
			} else if(i % 25 == 1 || i % 25 == 7 || i % 25 == 12 || i % 25 == 17)
			{
				addManualTrackSlot(spawnIndex+pos+i, prefab_tm_typeA_caveMidA, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
			} else if(i % 25 == 8 || i % 25 == 13 || i % 25 == 18 || i % 25 == 20)
			{
				addManualTrackSlot(spawnIndex+pos+i, prefab_tm_typeA_caveChasm, HAS_COLLIDERS_ALREADY, CLAMP, false);
			} else
			{
				addManualTrackSlot(spawnIndex+pos+i, prefab_tm_typeA_caveMidB, USE_AUTO_FLATCOLLIDER, DO_NOT_CLAMP, false);
			}
			// i % 15 == 0 holds at i = 0, 15, 30 and 45, which puts stations at absolute 700, 715,
			// 730 and 745.
			if(i % 15 == 0)
			{
				refuelStations.Add(spawnIndex+pos+i, 1);
			}
			
			// All 50 slots get density 0.008, and the line after the loop extends it to pos + 50.
			setMeteorDensityAtSlot(spawnIndex+pos+i,0.008f);
		}
		
		setMeteorDensityAtSlot(spawnIndex+pos+50,0.008f);
		// pos + 55 is absolute 755, inside the high-platform run placed next.
		refuelStations.Add(spawnIndex+pos+55,1);
		
		// shpos = 186, so the 13 high platforms cover absolute 751 to 763, and pos + 50 (750) gets
		// no manual piece.
		shpos = pos+51;
		
		for (int i = 0; i < 13; i++)
		{
			addManualTrackSlot(spawnIndex+shpos+i, prefab_tm_typeA_longPlatform_02_high, USE_AUTO_FLATCOLLIDER, CLAMP, false);
			// Only i < 11 gets the heavy 0.05 density, so slots 751 to 761 are covered and 762 and
			// 763 are not.
			if ( i < 11 )
			{
				setMeteorDensityAtSlot(spawnIndex+shpos+i,0.05f);
			}
		}
		// pos + 65 is absolute 765, the first of ten empty chasms running to 774.
		refuelStations.Add(spawnIndex+pos+65,1);
		
		//final deathwheel pause
		addManualTrackSlot(spawnIndex+pos+65, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+66, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+67, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+68, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+69, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+70, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+71, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+72, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+73, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+74, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+pos+75,1);
		
		addManualTrackSlot(spawnIndex+pos+75, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// Death wheels on the even offsets pos + 76 to pos + 84 alternate with empty chasms.
		addManualTrackSlot(spawnIndex+pos+76, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+77, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+78, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+79, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+80, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+81, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+82, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+83, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+84, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+pos+85,1);
		
		// Paired AB/BA transitions run from pos + 86 to pos + 108 with no typeB piece between
		// them. pos + 88, 93 and 96 get no manual piece.
		addManualTrackSlot(spawnIndex+pos+86, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+87, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+89, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+90, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+91, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+92, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+94, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+95, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+pos+95,1);
		
		addManualTrackSlot(spawnIndex+pos+97, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+98, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+pos+99, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+100, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+pos+101, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+102, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+pos+103, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+104, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+pos+105, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+106, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+pos+107, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+108, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+pos+108,1);
		
		addManualTrackSlot(spawnIndex+pos+110, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// Ten machine wheels sit on the odd offsets pos + 111 to pos + 129, each between empty
		// chasms.
		addManualTrackSlot(spawnIndex+pos+111, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+112, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+113, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+114, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+115, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+116, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+117, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+pos+117,1);
		addManualTrackSlot(spawnIndex+pos+118, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+119, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+120, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+121, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+122, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+123, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+124, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+125, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+126, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+pos+126,1);
		
		addManualTrackSlot(spawnIndex+pos+127, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+128, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+129, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+130, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		
		// A B section runs from pos + 132 to pos + 147, with empty pieces alternating with quad or
		// long platforms.
		addManualTrackSlot(spawnIndex+pos+132, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+133, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+134, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+135, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+136, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+137, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+138, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+pos+138,1);
		addManualTrackSlot(spawnIndex+pos+139, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+140, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+141, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+142, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+143, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+144, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		addManualTrackSlot(spawnIndex+pos+145, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+146, prefab_tm_typeB_quadplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+147, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+pos+150,1);
		
		addManualTrackSlot(spawnIndex+pos+150, prefab_tm_typeA_wideCrater_leftA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+151, prefab_tm_typeA_wideCrater_middleA_jumboWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		// Jumbo-wheel speeds rise every three slots: 1.25, 1.5, 1.75, 2, 2.5 and 3 at pos + 151
		// through pos + 166 (absolute 851 to 866).
		machineSpeedAdjust.Add(spawnIndex+pos+151,1.25f);
		addManualTrackSlot(spawnIndex+pos+152, prefab_tm_typeA_wideCrater_rightA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+153, prefab_tm_typeA_wideCrater_leftA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+154, prefab_tm_typeA_wideCrater_middleA_jumboWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+pos+154,1.5f);
		addManualTrackSlot(spawnIndex+pos+155, prefab_tm_typeA_wideCrater_rightA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+156, prefab_tm_typeA_wideCrater_leftA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+157, prefab_tm_typeA_wideCrater_middleA_jumboWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+pos+157,1.75f);
		addManualTrackSlot(spawnIndex+pos+158, prefab_tm_typeA_wideCrater_rightA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+159, prefab_tm_typeA_wideCrater_leftA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+160, prefab_tm_typeA_wideCrater_middleA_jumboWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+pos+160,2f);
		addManualTrackSlot(spawnIndex+pos+161, prefab_tm_typeA_wideCrater_rightA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		refuelStations.Add(spawnIndex+pos+161,1);
		addManualTrackSlot(spawnIndex+pos+162, prefab_tm_typeA_wideCrater_leftA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+163, prefab_tm_typeA_wideCrater_middleA_jumboWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+pos+163,2.5f);
		addManualTrackSlot(spawnIndex+pos+164, prefab_tm_typeA_wideCrater_rightA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+165, prefab_tm_typeA_wideCrater_leftA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+166, prefab_tm_typeA_wideCrater_middleA_jumboWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
		machineSpeedAdjust.Add(spawnIndex+pos+166,3f);
		addManualTrackSlot(spawnIndex+pos+167, prefab_tm_typeA_wideCrater_rightA, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		// More AB/B/BA brackets run up to pos + 189 (absolute 889), the last hand-placed slot.
		addManualTrackSlot(spawnIndex+pos+170, prefab_tm_typeAB_trans_jumpramp, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+171, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+172, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+pos+172,1);
		
		addManualTrackSlot(spawnIndex+pos+174, prefab_tm_typeAB_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+175, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+176, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+178, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+179, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+180, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		refuelStations.Add(spawnIndex+pos+182,1);
		
		addManualTrackSlot(spawnIndex+pos+182, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+183, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+184, prefab_tm_typeBA_trans_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+186, prefab_tm_typeAB_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+187, prefab_tm_typeB_longplatform, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+188, prefab_tm_typeB_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		addManualTrackSlot(spawnIndex+pos+189, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
		
		
		
		// shpos is set to 325 directly, not from pos. Since 325 equals pos + 190, the repeating
		// run starts at absolute 890, right after the last hand-placed slot at 889.
		shpos = 325;
		
		// Fills 750 slots, absolute 890 to 1639, with a 12-slot cycle chosen by i % 12: 0 machine
		// wheel plus station, 2 loop, 3 empty chasm, 5 death wheel, 7 ledge-ramp AB, 8 empty BA,
		// 10 empty chasm. Residues 1, 4, 6, 9 and 11 get no manual slot. The 750 slots hold 62
		// full cycles and a partial one for i = 744 to 749.
		for (int i = 0; i < 750; i++)
		{
			// Every one of the 750 slots gets density 0.02.
			setMeteorDensityAtSlot(spawnIndex+shpos+i,0.02f);
			
			if(i % 12 == 0)
			{
				// Residue 0 occurs 63 times (i = 0, 12, ..., 744), giving 63 stations. The last,
				// at 565 + 325 + 744 = 1634, is the largest refuel slot in the file.
				refuelStations.Add(spawnIndex+shpos+i,1);
				addManualTrackSlot(spawnIndex+shpos+i, prefab_tm_typeA_machineWheel, HAS_COLLIDERS_ALREADY, CLAMP, false);
			}
			if (i % 12 == 2)
			{
				addManualTrackSlot(spawnIndex+shpos+i, prefab_tm_typeA_loop, USE_AUTO_FLATCOLLIDER, CLAMP, false);
			}
			if (i % 12 == 3)
			{
				addManualTrackSlot(spawnIndex+shpos+i, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
			}
			if (i % 12 == 5)
			{
				addManualTrackSlot(spawnIndex+shpos+i, prefab_tm_typeA_deathWheelA, HAS_COLLIDERS_ALREADY, CLAMP, false);
			}
			if (i % 12 == 7)
			{
				addManualTrackSlot(spawnIndex+shpos+i, prefab_tm_typeAB_trans_ledgeRamp, HAS_COLLIDERS_ALREADY, CLAMP, false);
			}
			if (i % 12 == 8)
			{
				addManualTrackSlot(spawnIndex+shpos+i, prefab_tm_typeBA_trans_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
			}
			if (i % 12 == 10)
			{
				addManualTrackSlot(spawnIndex+shpos+i, prefab_tm_typeX_chasm_empty, HAS_COLLIDERS_ALREADY, CLAMP, false);
			}
		}
		
		// spawnIndex becomes 565 + 125 = 690 and zone becomes 9; this method reads neither again.
		spawnIndex += zoneLengths[zone];
		zone++;
		
		
		
		//initialize array of clamped slots so when clamping during loop
		//we won't be seeing clamped slots if they are not counted at this time
		clampedSlots = new int[manualSlots.Count];
		// clampedSlots has one entry per manualSlots entry: the slot number when TMInfo.clamped is
		// true, otherwise -1. Its length therefore equals manualSlots.Count, and -1 marks entries
		// to skip.
		int index = 0;
		
		foreach (KeyValuePair<int, TMInfo> slot in manualSlots)
		{
			if(slot.Value.clamped == true)
			{
				clampedSlots[index] = slot.Key;
			} else
			{
				// No slot in the layout is negative, so -1 can never be confused with a real
				// clamped slot.
				clampedSlots[index] = -1;
			}
			index++;
		}
		
		//determine lastmanual input
		foreach(KeyValuePair<int,int> rS in refuelStations)
		{
			// lastManualRefuelInput is only ever raised here, so after the loop it holds the
			// largest refuel slot (1634 with the layout above), unless it already held a larger
			// value.
			if(lastManualRefuelInput < rS.Key)
			{
				lastManualRefuelInput = rS.Key;
			}
		}
		

		
		// accumulatedOffset carries the running total of height differences, so each switch's
		// offset includes every seam before it.
		float accumulatedOffset = 0;
		
		GEData_TerrainSwitch tsPrev = null;
		GEData_TerrainSwitch tsCurr = null;
		
		// Walks the switches in enumeration order, pairing each with the one before it; every
		// switch above was added in ascending slot order. The first switch only becomes tsPrev,
		// and this loop gives it no heightOffset.
		foreach( KeyValuePair<int, GEData_TerrainSwitch> ts in terrainTypeSwitches)
		{
			tsCurr = ts.Value;
			
			if(tsPrev != null)
			{
				
				//some of the slots we're moving between might have been clamped
				//this vertical offset wrench has to move all of them
				float o = 0;
				
				
				// Counts clamped slots to the left of the switch, each subtracting
				// trackMeshPieceWidth from o. With a piece width of 10 and three clamped slots
				// below slotX, o = -30.
				foreach(int slot in clampedSlots)
				{
					if(slot != -1)
					{
						// The comparison is strict, so a clamped slot equal to slotX is not
						// counted.
						if(tsCurr.slotX > slot) {
							o -= trackMeshPieceWidth;
						}
					}
				}
				
				
				float terrainHeightPrev = 0;
				float terrainHeightCurr = 0;
				// The seam x is half a piece width before slotX times the width. With slotX 16 and
				// width 10 that is 160 - 5 = 155, and the o of -30 from the example above moves
				// the sample to 125.
				float xPos = (float)tsCurr.slotX*trackMeshPieceWidth-trackMeshPieceWidth/2;
				
				//first determine the base height that we shuold be an 
				switch((terrainType)tsPrev.terrainType)
				{
				case GameEngine.terrainType.smoothEasy:
					terrainHeightPrev = GEData_ProceduralHeight.getHeightAtX_smoothEasy(xPos+o);
					break;
				case GameEngine.terrainType.mediumHills:
					terrainHeightPrev = GEData_ProceduralHeight.getHeightAtX_mediumHills(xPos+o);
					break;
				case GameEngine.terrainType.bigHills:
					terrainHeightPrev = GEData_ProceduralHeight.getHeightAtX_bigHills(xPos+o);
					break;
				case GameEngine.terrainType.highRollers:
					terrainHeightPrev = GEData_ProceduralHeight.getHeightAtX_highRollers(xPos+o);
					break;
				case GameEngine.terrainType.lowRipples:
					terrainHeightPrev = GEData_ProceduralHeight.getHeightAtX_lowRipples(xPos+o);
					break;
				case GameEngine.terrainType.hellaMountains:
					terrainHeightPrev = GEData_ProceduralHeight.getHeightAtX_hellaMountains(xPos+o);
					break;
				case GameEngine.terrainType.steepDownHill:
					terrainHeightPrev = GEData_ProceduralHeight.getHeightAtX_steepDownhill(xPos+o);
					break;
				}
				// matchHeight is prev - curr at the seam and is added to the running total, so
				// curr plus its new offset equals prev plus the previous total. Example: a total
				// of -2, prev 4 and curr 1 give a new offset of -2 + 3 = 1, and 1 + 1 = 4 + (-2) =
				// 2.
				switch((terrainType)tsCurr.terrainType)
				{
				case GameEngine.terrainType.smoothEasy:
					terrainHeightCurr = GEData_ProceduralHeight.getHeightAtX_smoothEasy(xPos+o);
					break;
				case GameEngine.terrainType.mediumHills:
					terrainHeightCurr = GEData_ProceduralHeight.getHeightAtX_mediumHills(xPos+o);
					break;
				case GameEngine.terrainType.bigHills:
					terrainHeightCurr = GEData_ProceduralHeight.getHeightAtX_bigHills(xPos+o);
					break;
				case GameEngine.terrainType.highRollers:
					terrainHeightCurr = GEData_ProceduralHeight.getHeightAtX_highRollers(xPos+o);
					break;
				case GameEngine.terrainType.lowRipples:
					terrainHeightCurr = GEData_ProceduralHeight.getHeightAtX_lowRipples(xPos+o);
					break;
				case GameEngine.terrainType.hellaMountains:
					terrainHeightCurr = GEData_ProceduralHeight.getHeightAtX_hellaMountains(xPos+o);
					break;
				case GameEngine.terrainType.steepDownHill:
					terrainHeightCurr = GEData_ProceduralHeight.getHeightAtX_steepDownhill(xPos+o);
					break;
				}
				
				//what is the difference in height?
				float matchHeight = terrainHeightPrev - terrainHeightCurr;
				
				//update how far off we are
				accumulatedOffset += matchHeight;
				
				//update the object in the dictionary, so the track matches up
				tsCurr.heightOffset = accumulatedOffset;
			}
			// tsPrev moves to the current switch on every pass, including the first, so the next
			// seam compares against it.
			tsPrev = tsCurr;
		}
		
		float xPs = 0f;
		
		// Builds segnum collider segments at x = 0, segLen, 2 * segLen and so on, after all
		// offsets are set. With segLen 5, for example, the fourth segment starts at 15.
		for (int i = 0; i < segnum; i++)
		{
			xPs = (float)i*segLen;
			TrackSegmentCollider tTSC = createTrackSegAtX( xPs );
			trackColliderPieces.Add(tTSC);
		}

		
		// resetGame runs last, once every table, offset and collider built above exists.
		resetGame();
	}
}
