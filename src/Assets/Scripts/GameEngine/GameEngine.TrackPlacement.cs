using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main script for MoonsweeperGame - controls track rendering and deformation,
/// map generation and game events.
/// </summary>
public partial class GameEngine : CoreSystem
{
	/// <summary>
	/// Appends four floats per frame: x, y, Z rotation in degrees (0..360), and seconds since the
	/// previous recorded frame.
	/// </summary>
	public void snapshotGhostFrame() {		// 4 elements per ghost frame (x,y,rotZ,timestamp)
		// At most one snapshot is taken per snapshot ID; repeated calls with the same ID do
		// nothing.
		if(currentGhostRecordingSnapshotID == lastGhostRecordingSnapshotID) return;
		if(ghostRecord != null) {
			ghostRecord.Add(mbMoonBuggy.transform.position.x);
			ghostRecord.Add(mbMoonBuggy.transform.position.y);
			ghostRecord.Add(mbMoonBuggy.transform.rotation.eulerAngles.z);
			ghostRecord.Add(Time.time-lastRecordingTimeStamp);
			// The timestamp advances only when a frame is actually recorded, so the first delta
			// after a null record covers the whole gap.
			lastRecordingTimeStamp = Time.time;
		}
		// The ID is marked as used even when ghostRecord is null, so that frame is not recorded on
		// a later call.
		lastGhostRecordingSnapshotID = currentGhostRecordingSnapshotID;	
	}

	/// <summary>
	/// Place the track mesh prefab at a new given slot.  Deform it based on our new incremental terrain.
	/// </summary>
	/// <param name="inX">In x.</param>
	private void placeTrackMeshAtSlot(int inX) {

		// Random picks draw only from the typeA pool; other prefabs come in through manualSlots.
		List<Transform> sourcePrefabs = trackPrefabs_typeA;
		
		// select our next track mesh to spawn - random from samples
		int selectX = (int)Mathf.Floor(UnityEngine.Random.Range(0f, ((float)sourcePrefabs.Count) - 0.0001f));
		Transform trackPrefab = sourcePrefabs[selectX];	// the default

		bool overrideDeformAsInactive = false;			// by default don't have manual TMs reserve their deform
															// logic for smooth interpolation on the track with
															// their own prefab colliders - which for instance on a wide
															// prefab may only want the two exterior "feet" colliders.
															// But for a crater with a deheight depth, it might want
															// to affect smoothing world colliders, just not the jump hole.
															// MMPlatforms and other toplands may want to specifically reserve
															// the deform solutions as they may hit procedural terrain otherwise.
		bool clampTop = false;			// by default clamping the top vertices to straight values for levelness
		                                                        
		// check and see if we have a manual track definition
		if(manualSlots.ContainsKey(inX)) {
			trackPrefab = manualSlots[inX].tmPrefab;
			// clampTop is only consulted when this slot is in clampedSlots.
			clampTop = manualSlots[inX].requireDefaultClampedCollider;
			overrideDeformAsInactive = manualSlots[inX].overrideProceduralCollidersAsInactive;
		}

		// calculate our height algorithm offset - accumulative track shift for deformation
		// continue to ADD width (our positively moving direction)
		// until we reach one of our pockets of slots that are clamped, which marks the
		// spot before the pocket that starts the clamping, at this point we cannot accumulate
		// prior track width until we run out of slots, at which point we add width again in a
		// negative direction, until we hit another clamped pocket
		float hAlgOffsetX = 0;
		// Despite the name, this ends up true only when inX itself is listed in clampedSlots.
		bool prevIsClamped = false;
		// clampedSlots must be in ascending order: the loop stops at the first entry at or beyond
		// inX. Each clamped slot below inX pulls the offset back by one piece width, and -1
		// entries are skipped. Example with width 10 and clampedSlots {3,4,7}: for inX 6 the
		// offset is -20, and for inX 7 it is also -20 but prevIsClamped becomes true.
		foreach(int checkSlot in clampedSlots) {
			if(inX == checkSlot) {
				prevIsClamped = true;
			}
			if(inX <= checkSlot) { 	// we've finally reached the end of our preceeding clamped slot knowledge
				break;
			} else {
				if(checkSlot != -1) {
					hAlgOffsetX -= trackMeshPieceWidth;
				}
			}
		}
		
		// want from center of prev track macro-piece to start of current one to jump in the deform logic, so get start vertex height of the new piece
		float worldVertexHeight = getWorldHeightAtX(((inX)*trackMeshPieceWidth)-trackMeshPieceWidth/2);

		float baseVertex = getWorldAccumulatedHeightOffsetAtX(inX*trackMeshPieceWidth);	// needed to tell rel vertex shift for an individual tm

		// spawn a mesh here
		Transform sourceTM;
		TrackMesh simplyScript;
		
		// A dormant piece is reused as it stands; its transform is not moved, so it keeps the
		// position from its earlier spawn.
		if(manualSlots_dormant.ContainsKey(inX)) {		// if we have this piece, awaken it
			simplyScript = manualSlots_dormant[inX];
			simplyScript.gameObject.SetActive(true);
			manualSlots_dormant.Remove(inX);	// and of course remove it from dormancy, so we can add it again later
		} else { // else spawn our required prefab into existence
			sourceTM = Instantiate(trackPrefab,			// new spawning method to allow easy configuration of
									new Vector3((inX*trackMeshPieceWidth), worldVertexHeight, -1.0f),
			                       					// trackmesh pieces inside the editor, and carried as prefabs
									Quaternion.identity) as Transform;
			// attach static track script
			simplyScript = sourceTM.gameObject.GetComponent<TrackMesh>();
		}

		// our to-be-reached handler of script rules - we select our deformation filter here
		simplyScript.slot = inX;
		simplyScript.baseVertexOffset = baseVertex;
		simplyScript.translationOffset = worldVertexHeight;
		simplyScript.prefabRef = trackPrefab;
		// This runs before any roof or pattern coins are added, so those coins are not part of
		// this transfer.
		simplyScript.transferChildCoinsToSpawnedArray();		// prefab children placed in editor should duplicate over to the async engine array for spawning/despawning along with their TM
		// Type -1 and any unlisted type leave heightMethod untouched, so a reused dormant piece
		// keeps whatever delegate it already had.
		switch(getTerrainTypeAtSlotX(inX)) {
			case -1:
				// black of space unusable track, do nothing here, but switch tm's should take care of that
				break;
			case (int)terrainType.smoothEasy:		// default easy smaller hills
				simplyScript.heightMethod = new TrackMesh.d_getDeformationHeight(GEData_ProceduralHeight.getHeightAtX_smoothEasy);
				break;
			case (int)terrainType.mediumHills:		// wave of medium hills

				simplyScript.heightMethod = new TrackMesh.d_getDeformationHeight(GEData_ProceduralHeight.getHeightAtX_mediumHills);
				break;
			case (int)terrainType.bigHills:		// big hills single sine

				simplyScript.heightMethod = new TrackMesh.d_getDeformationHeight(GEData_ProceduralHeight.getHeightAtX_bigHills);
				break;
			case (int)terrainType.highRollers:		// high rollers sputtering fast easing out over big hills and in over time

				simplyScript.heightMethod = new TrackMesh.d_getDeformationHeight(GEData_ProceduralHeight.getHeightAtX_highRollers);
				break;
			case (int)terrainType.lowRipples:		// roller coaster low ripples, track a caving in trench sloping all gradient in a direction

				simplyScript.heightMethod = new TrackMesh.d_getDeformationHeight(GEData_ProceduralHeight.getHeightAtX_lowRipples);
				break;
			case (int)terrainType.hellaMountains:		// big mountains
				simplyScript.heightMethod = new TrackMesh.d_getDeformationHeight(GEData_ProceduralHeight.getHeightAtX_hellaMountains);
				break;
			case (int)terrainType.steepDownHill:		// sharp downhill
				simplyScript.heightMethod = new TrackMesh.d_getDeformationHeight(GEData_ProceduralHeight.getHeightAtX_steepDownhill);
				break;
		}

		// track mesh special rules
		TrackMesh scriptAdjustments = simplyScript;
		scriptAdjustments.approxHeight = getWorldHeightAtX(simplyScript.transform.position.x);
		simplyScript.segWidth = trackMeshPieceWidth;

		// specific deformation fixes
		if((trackPrefab == prefab_tm_typeA_machineWheel)
		   || (trackPrefab == prefab_tm_typeA_wideCrater_middleA_jumboWheel)
		   || (trackPrefab == prefab_tm_typeA_wideCrater_middleA_jumboWheel_vchute_LSA)) {
			// speed adjustments to the wheel, such as standard speed, slower, faster for typeA screens
			GE_MachineWheel mw = simplyScript.GetComponentInChildren<GE_MachineWheel>();
			if(mw) {
				// These adjustments come from per-slot editor tables. A flip negates the speed and
				// the adjust scales it, for example 0.5 halves it; the order of the two does not
				// matter.
				if(machineFlip.ContainsKey(inX)) {	// specific built in editor, not a ongoing main rule
					mw.speed = -mw.speed;
				}
				if(machineSpeedAdjust.ContainsKey(inX)) {	// specific built in editor, not a ongoing main rule
					mw.speed = mw.speed * machineSpeedAdjust[inX];
				}
			}
		}
		if(trackPrefab == prefab_tm_typeAB_trans_megaWheel) {
			GE_MegaWheel mw = simplyScript.GetComponentInChildren<GE_MegaWheel>();
			if(mw) {
				if(machineSpeedAdjust.ContainsKey(inX)) {	// specific built in editor, not a ongoing main rule
					mw.speed = mw.speed * machineSpeedAdjust[inX];
				}
			}
		}
		
		// specific camera adjustments
		if(trackPrefab == prefab_tm_typeA_HQ_zone1) {
			scriptAdjustments.camAdjustZ = -5.1f;
		}
		if(trackPrefab == prefab_tm_Z2_Apollo_gate) {
			scriptAdjustments.camAdjustZ = -4f;
		}
		if(trackPrefab == prefab_tm_typeA_HQ_leadout) {
			scriptAdjustments.camAdjustZ = -2.25f;
		}
		if(trackPrefab == prefab_tm_typeAB_trans_cave_coaster) {
			scriptAdjustments.camAdjustZ = -7f;
		}
		if(trackPrefab == prefab_tm_typeB_cave) {
			scriptAdjustments.camAdjustZ = -5f;
		}
		if(trackPrefab == prefab_tm_typeBA_trans_cave_coaster) {
			scriptAdjustments.camAdjustZ = -3f;
		}
		if((trackPrefab == prefab_tm_typeA_bigCraterAA)
		   ||(trackPrefab == prefab_tm_typeA_bigCraterAB)) {
			scriptAdjustments.camAdjustY = 14f;
			scriptAdjustments.camAdjustZ = -5.5f;
		}
		// Both big craters share the Y and Z offsets above, but their Y rotations are mirrored.
		if(trackPrefab == prefab_tm_typeA_bigCraterAA) {
			scriptAdjustments.camAdjustRY = -14f;
		}
		if(trackPrefab == prefab_tm_typeA_bigCraterAB) {
			scriptAdjustments.camAdjustRY = 14f;
		}
		
		// reassign death box rotations for platform style TMs, some unlevel, others levelled
		// (this allows us to give the player a few inches to land on without falling into the
		// lower brink, but still allows a smooth fall in/or-die so that its clear where to
		// land next time)
		bool checkdunRot = false;
		// Death boxes are re-tilted only on these platform prefabs, and only when their manual
		// slot marks its procedural colliders inactive.
		if((trackPrefab == prefab_tm_typeB_empty)
		   || (trackPrefab == prefab_tm_typeB_medplatform)
		   || (trackPrefab == prefab_tm_typeB_quadplatform)) {
			if(overrideDeformAsInactive) {
				checkdunRot = true;
			}
		}
			
		if(checkdunRot) {
			foreach(Transform tLook in simplyScript.transform) {
				// Only direct children named exactly "deathbox" are matched.
				if(tLook.gameObject.name == "deathbox") {
					Transform d_tLook = tLook.gameObject.transform;
					float xrot = 0f; float yrot = 0f;
					
					// select localx start and end of the deathbox
					float localVertex1 = -trackMeshPieceWidth/2;		// we assume the deathbox is fitted to the mesh itself, not vert cols
					float localVertex1Height = getWorldHeightAtX(simplyScript.transform.position.x-trackMeshPieceWidth/2);		
					float localVertex2 = trackMeshPieceWidth/2;
					
					// The Z tilt comes from the terrain heights at the piece's left edge
					// (-width/2) and right edge (+width/2).
					d_tLook.rotation = Quaternion.Euler(new Vector3(
											xrot,
											yrot,
											MathLib.radiansToDegrees(MathLib.getRadians(
														localVertex1,
														localVertex1Height,
														localVertex2,
														getWorldHeightAtX(simplyScript.transform.position.x+trackMeshPieceWidth/2)))
											));
				}
			}
		}

		if((trackPrefab == prefab_tm_typeA_deathWheelA)){
			scriptAdjustments.camAdjustX = -7f;
			scriptAdjustments.camAdjustRY = 30f;
		}

		// add any graphical touches these tracks require, such as a ceiling collideable trench to run through
		if((trackPrefab == prefab_tm_typeA_caveMidA) || (trackPrefab == prefab_tm_typeA_caveMidB)
		   || (trackPrefab == prefab_tm_typeAB_trans_cave)
		   || (trackPrefab == prefab_tm_typeAB_trans_cave_coaster)
		   || (trackPrefab == prefab_tm_typeAB_trans_cave_ramp)
		   || (trackPrefab == prefab_tm_typeB_cave)
		   || (trackPrefab == prefab_tm_typeBA_trans_cave)
		   || (trackPrefab == prefab_tm_typeBA_trans_cave_coaster)
		   || (trackPrefab == prefab_tm_typeA_caveMidB)
		   || (trackPrefab == prefab_tm_typeA_caveChasm)
		   || (trackPrefab == prefab_tm_typeA_caveMidB)) {
		   	scriptAdjustments.addRoof();
			
			// add coin ammunition to the other collectors
			if(inX > coinPlacementIndexRoof) {
				coinPlacementIndexRoof = inX;
				
				// spew coins to us upwards - the idea being to collect vertical as well
				// as given moon ammo
				if(inX%2 == 0) {
					for(int i = 0; i < 3; i++) {
						for(int j = 0; j < 3; j++) {
							Vector3 spawnPos = scriptAdjustments.roofPieceA.transform.position;		// our reference, last placed roof piece
							spawnPos.x += i*1.25f;
							spawnPos.y += 2.8f + j*1.25f;
							// A Z one unit behind the track keeps the coin hidden until it is
							// called.
							spawnPos.z = spawnPos.z+1f;		// hide it behind the level 'til called
							Transform newCoin; CollectableCoin coinScriptRef;
							if(i == 1) {
								newCoin = Instantiate(prefab_coin5, spawnPos, Quaternion.identity) as Transform;
								newCoin.gameObject.name = "coin5";
							} else { 
								newCoin = Instantiate(prefab_coin1, spawnPos, Quaternion.identity) as Transform;
								newCoin.gameObject.name = "coin1";
							}
			
							coinScriptRef = newCoin.gameObject.GetComponent<CollectableCoin>();		// we will add into the bundle directly below
			
							scriptAdjustments.addCoin(coinScriptRef, true);
						}
					}
				}
				// On slots that are multiples of 3, a row of three sits 8 above roofPieceB at x
				// -1, 0 and +1, with coin10 in the middle. A slot such as 6 gets both patterns.
				if(inX%3 == 0) {
					float coinUpDownBuffer = 3f;
					for(int i = 0; i < 3; i++) {
						Vector3 spawnPos = scriptAdjustments.roofPieceB.transform.position;		// our reference, last placed roof piece
						spawnPos.x += -1f + i*1f;
						spawnPos.y += 5f + coinUpDownBuffer;
						spawnPos.z = spawnPos.z+1f;		// hide it behind the level 'til called
						Transform newCoin; CollectableCoin coinScriptRef;
						if(i != 1) {
							newCoin = Instantiate(prefab_coin1, spawnPos, Quaternion.identity) as Transform;
							newCoin.gameObject.name = "coin1";
						} else { 
							newCoin = Instantiate(prefab_coin10, spawnPos, Quaternion.identity) as Transform;
							newCoin.gameObject.name = "coin10";
						}
		
						coinScriptRef = newCoin.gameObject.GetComponent<CollectableCoin>();		// we will add into the bundle directly below
		
						scriptAdjustments.addCoin(coinScriptRef, true);
					}
					for(int i = 0; i < 3; i++) {
						// This adds coins at 7 and 9 above, in the column through the row's
						// centre; 8 is skipped because the coin10 already occupies it.
						if(i == 1) continue;
						Vector3 spawnPos = scriptAdjustments.roofPieceB.transform.position;		// our reference, last placed roof piece
						spawnPos.y += 5f + coinUpDownBuffer-1f+i*1f;
						spawnPos.z = spawnPos.z+1f;		// hide it behind the level 'til called
						Transform newCoin; CollectableCoin coinScriptRef;
						newCoin = Instantiate(prefab_coin1, spawnPos, Quaternion.identity) as Transform;
						newCoin.gameObject.name = "coin1";
		
						coinScriptRef = newCoin.gameObject.GetComponent<CollectableCoin>();		// we will add into the bundle directly below
		
						scriptAdjustments.addCoin(coinScriptRef, true);
					}
				}
			}
			
		}
		
		// collider entrance elements - normalizes inclines for the player
		simplyScript.nextNeighborHeight = getWorldHeightAtX((inX+1)*trackMeshPieceWidth-trackMeshPieceWidth/2);
		simplyScript.prevNeighborHeight = getWorldHeightAtX((inX-1)*trackMeshPieceWidth-trackMeshPieceWidth/2);
		// These flags are only ever set to true here, never cleared.
		foreach(int checkSlot in clampedSlots) {
			if(checkSlot == inX-1) simplyScript.prevNeighborIsClamped = true;
			if(checkSlot == inX+1) simplyScript.nextNeighborIsClamped = true;
		}
		// Matching uses TMInfo.slot rather than the dictionary key.
		foreach(KeyValuePair<int, TMInfo> tmInf in manualSlots) {
			var checker = tmInf.Value;
			if(checker.slot == inX-1) simplyScript.prevNeighborColliderOverride = checker.overrideProceduralCollidersAsInactive;
			if(checker.slot == inX+1) simplyScript.nextNeighborColliderOverride = checker.overrideProceduralCollidersAsInactive;
		}
		
		// smooth out and deform triangles for the pass
		scriptAdjustments.heightAlgorithmOffsetX = hAlgOffsetX;
		// heightAlgorithmOffsetX has to be set before deformAlongTrack runs. Clamped slots skip
		// deformation entirely and instead get flat colliders at the height of their left edge.
		if(!prevIsClamped) {
			scriptAdjustments.deformAlongTrack();
		} else {
			scriptAdjustments.adjustColors();

			float jumpoffX = inX*trackMeshPieceWidth-trackMeshPieceWidth/2;
			float flatWorldHeightJumpoff = getWorldHeightAtX(jumpoffX);

			if(clampTop) {
				scriptAdjustments.setClampedStraightCollider(trackMeshPieceWidth, flatWorldHeightJumpoff);
			}
			
			scriptAdjustments.isClamped = true;		// re-indicate we are special flat track
			
			// extra needed when our track is clamped - we can't know the map / width ahead of runtime - so we should hint
			// a reasonable sized block from end of our clamped track, so as not to crash the player whilst an unknown xwidth
			// is travelled over
			
			// also very important for ensuring that the fully clamped track still comes with proper entrance and exit
			// colliders, combining both the clamped statick piece we already set and the entrance/exit window for smooth
			// collisions, the top part does not include any section of an entrance or exit
			scriptAdjustments.setBridgingColliders(trackMeshPieceWidth, flatWorldHeightJumpoff);
		}

		// track all track meshes in engine list
		trackMeshPieces.Add(scriptAdjustments);
		
		// spawn manual zone gate
		if(zoneGates.ContainsKey(inX)) {
			// The zone gate sits at the piece's left edge, at the terrain height there.
			Vector3 spawnPos = new Vector3(scriptAdjustments.transform.position.x - trackMeshPieceWidth/2, getWorldHeightAtX(scriptAdjustments.transform.position.x - trackMeshPieceWidth/2), -1);
			scriptAdjustments.addZoneGate(spawnPos.x, getWorldHeightAtX(spawnPos.x), zoneGates[inX]);
		}

		// spawn refuel stations at editor defined points
		if(inX > lastManualRefuelInput) {
			// After the last editor-placed station, a gate appears every postManualRefuelInterval
			// slots counted from that station. Example: last 40 and interval 25 give gates at 65
			// and 90. The interval must be nonzero because the int modulo would throw on zero.
			if(((inX-lastManualRefuelInput)%postManualRefuelInterval) == 0) {
				scriptAdjustments.addRefuelGate(currentPerformanceSetting);

				if(refuelStations.ContainsKey(inX)) {
					// A value of 0 marks the refuel as already given.
					if(refuelStations[inX] == 0) {		// instant refuel, BAD for game experience, dont allow to build up
						scriptAdjustments.refuelGiven = true;
					}
				}
			}		
		} else {
			// Up to and including lastManualRefuelInput, gates appear only on slots listed in
			// refuelStations.
			if(refuelStations.ContainsKey(inX)) {
				scriptAdjustments.addRefuelGate(currentPerformanceSetting);
				scriptAdjustments.refuelGiven = (refuelStations[inX] == 0);		// instant refuel, BAD for game experience, dont allow to build up
			}
		}

		// spawn wilderness billboards
		if(wildernessBillboards.ContainsKey(inX)) {
			scriptAdjustments.addBillboard(wildernessBillboards[inX]);
		}
		
		// COIN GENERATION - only generate maximum of one pattern per track piece in the area - coins can hang at the base of
		// the strip and easily be transferred above to the next piece - which may cause overlap conflicts
		if(inX > coinPlacementIndex) {
			coinPlacementIndex = inX;
			
			if(prefabCoins.ContainsKey(inX)) {
				Vector3 spawnPos = scriptAdjustments.transform.position;
				spawnPos.z = -1;
				// The children must be reparented to the track mesh before the container is
				// destroyed; otherwise they would be destroyed along with it.
				Transform prefabSrc = (Transform)Instantiate(prefabCoins[inX], spawnPos, Quaternion.identity);

				// register child collectables as objs in the engine and reparent them to the track mesh
				foreach(CollectableCoin cc in prefabSrc.gameObject.GetComponentsInChildren<CollectableCoin>()) {
					scriptAdjustments.addCoin(cc, true);
					cc.transform.parent = scriptAdjustments.transform;
				}
				// destroying the prefabSrc, but the children have been reparented, so are left alone
				Destroy(prefabSrc.gameObject);
			} else if(!manualSlots.ContainsKey(inX) || manualCoins.ContainsKey(inX)) { // spawn some random or manual sets

				// select our coin set randomly
				int coinSetType = (int)Mathf.Floor(UnityEngine.Random.Range(0f, 2.9999f));

				if(manualCoins.ContainsKey(inX)) {
					coinSetType = manualCoins[inX];
				}
				int i = 0; int j = 0; Vector3 spawnPos; Transform newCoin; CollectableCoin coinScriptRef;
				switch(coinSetType) {
				case 0:		// vertical rows
					for(i = 0; i < 5; i++) {
						spawnPos = scriptAdjustments.transform.position;		// needed for y ref for X shifting
						spawnPos.x += -2.5f + i*1;
						// For a freshly spawned piece, transform y equals translationOffset, so
						// this puts each coin 2 units above the terrain at its own x.
						spawnPos.y += 2f+getWorldHeightAtX(spawnPos.x)-scriptAdjustments.translationOffset;
						spawnPos.z = spawnPos.z+1f;		// hide it behind the level 'til called
				
						newCoin = Instantiate(prefab_coin1, spawnPos, Quaternion.identity) as Transform;
						newCoin.gameObject.name = "coin1";
			
						coinScriptRef = newCoin.gameObject.GetComponent<CollectableCoin>();		// we will add into the bundle directly below

						scriptAdjustments.addCoin(coinScriptRef, true);
					}
					break;
				case 1:		// double rows
					// The height is sampled once at the piece centre, so the whole pattern sits
					// flat rather than following the slope.
					float addHeightAlong = getWorldHeightAtX(scriptAdjustments.transform.position.x);

					for(i = 0; i < 3; i++) {
						spawnPos = scriptAdjustments.transform.position;		// needed for y ref for X shifting
						spawnPos.x += -1f + i*1;
						spawnPos.y += 5f+addHeightAlong-scriptAdjustments.translationOffset;
						spawnPos.z = spawnPos.z+1f;		// hide it behind the level 'til called

						if(i != 1) {
							newCoin = Instantiate(prefab_coin1, spawnPos, Quaternion.identity) as Transform;
							newCoin.gameObject.name = "coin1";
						} else { 
							newCoin = Instantiate(prefab_coin5, spawnPos, Quaternion.identity) as Transform;
							newCoin.gameObject.name = "coin5";
						}
			
						coinScriptRef = newCoin.gameObject.GetComponent<CollectableCoin>();		// we will add into the bundle directly below

						scriptAdjustments.addCoin(coinScriptRef, true);
					}
					// j = 0 and j = 2 place coins 1 unit below and above the centre coin of the
					// row; j = 1 is skipped because the row already fills that spot.
					for(j = 0; j < 3; j++) {
						if(j != 1) {
						spawnPos = scriptAdjustments.transform.position;		// needed for y ref for X shifting
							spawnPos.y += 5f+addHeightAlong-scriptAdjustments.translationOffset-1f+j*1f;
							spawnPos.z = spawnPos.z+1f;		// hide it behind the level 'til called
					
							newCoin = Instantiate(prefab_coin1, spawnPos, Quaternion.identity) as Transform;
							newCoin.gameObject.name = "coin1";
				
							coinScriptRef = newCoin.gameObject.GetComponent<CollectableCoin>();		// we will add into the bundle directly below			
	
							scriptAdjustments.addCoin(coinScriptRef, true);
						}
					}
					break;
				case 2:	// block of coins
					// The 3x3 block starts at the piece centre and extends right, with 1.25
					// spacing, from 6.5 above the ground.
					for(i = 0; i < 3; i++) {
						for(j = 0; j < 3; j++) {
							spawnPos = scriptAdjustments.transform.position;		// needed for y ref for X shifting
							spawnPos.x += i*1.25f;
							spawnPos.y += 6.5f+getWorldHeightAtX(spawnPos.x)-scriptAdjustments.translationOffset+j*1.25f;
							spawnPos.z = spawnPos.z+1f;		// hide it behind the level 'til called
					
							newCoin = Instantiate(prefab_coin1, spawnPos, Quaternion.identity) as Transform;
							newCoin.gameObject.name = "coin1";
				
							coinScriptRef = newCoin.gameObject.GetComponent<CollectableCoin>();		// we will add into the bundle directly below

							scriptAdjustments.addCoin(coinScriptRef, true);
						}
					}
					break;
				case 3:	// large horz line
					// Twelve coins run from x -6 to +5 relative to the centre, each 1 unit above
					// the local ground.
					for(i = 0; i < 12; i++) {
						spawnPos = scriptAdjustments.transform.position;		// needed for y ref for X shifting
						spawnPos.x += -6f + i*1;
						spawnPos.y += 1f+getWorldHeightAtX(spawnPos.x)-scriptAdjustments.translationOffset;
						spawnPos.z = spawnPos.z+1f;		// hide it behind the level 'til called
				
						newCoin = Instantiate(prefab_coin1, spawnPos, Quaternion.identity) as Transform;
						newCoin.gameObject.name = "coin1";
			
						coinScriptRef = newCoin.gameObject.GetComponent<CollectableCoin>();		// we will add into the bundle directly below

						scriptAdjustments.addCoin(coinScriptRef, true);
					}
					break;
				case 4:	// ying yang
					break;
				case 5:	// stacked up pipe
					break;
				default:
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Converts a float value to a variant used for game distance
	/// </summary>
	/// <returns>The output float.</returns>
	/// <param name="n">The float to convert</param>
	public float distConvert(float n) {
		return n*Const.distanceUnitScale;
	}
	
	/// <summary>
	/// Shakes the camera in the XY plane, dampened by a sine dependent on time
	/// </summary>
	public void shakeCamera(float n) {
		camShakeSinA = n;
	}
	
	/// <summary>
	/// Timed wave to allow explosion believabilty in gameplay
	/// </summary>
	/// <param name="inX">In x.</param>
	/// <param name="inY">In y.</param>
	/// <param name="inZ">In z.</param>
	public void genExplosionAt(float inX, float inY, float inZ) {
		Transform newExplosion = Instantiate(fx_meteorExplosion, new Vector3(inX, inY, inZ), Quaternion.identity) as Transform;
		GE_MeteorExplosion meCookie = newExplosion.GetComponent<GE_MeteorExplosion>();
		
		// condition to ensure cascading of explosion FX doesn't pile up
		meCookie.lifespan -= (rapidExplosionPreventionBuffer*0.5f);
		if(meCookie.lifespan < 30f) meCookie.lifespan = 30f;
		rapidExplosionPreventionBuffer += 90f;
	}
}
