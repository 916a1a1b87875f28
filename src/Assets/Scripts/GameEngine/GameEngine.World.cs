using UnityEngine;
using System.Collections.Generic;

public partial class GameEngine : CoreSystem {
	
	
	
	
	//****SFX & audio
	public void playBigMeteorBoomSFX () 	{ 
		Sfx.Play(sfx_meteorBoom);
	}
	public void playSmallCrashSFX () 	{ 
		Sfx.Play(sfx_smallCrash);
	}
	public void playBigCrashSFX () 		{ 
		Sfx.Play(sfx_bigCrash);
	}
	public void playReviveSFX () 		{ 
		Sfx.Play(sfx_revive); 
	} 
	public void playRefuelSFX () 		{ 
		Sfx.Play(sfx_fuelGate);
	}
	public void startBoostLoop()
	{
		Sfx.PlayLoop(sfx_boost);
		Sfx.Volume(sfx_boost,LocalStorage.volumeFx);
	}
	public void stopBoostLoop()
	{
		Sfx.Stop(sfx_boost);
	}
	public void setBoostVolume( float p )
	{
		// The boost meter only fades the loop over its lowest 0.3. A meter of 0.15 gives half
		// volume, and anything from 0.3 up gives full volume.
		float baseMeterVol = Mathf.Clamp(  UiManager.game.GetBoostMeterValue(),0f,0.3f ) / 0.3f;
		
		Sfx.Volume(sfx_boost,p * LocalStorage.volumeFx * baseMeterVol);
	}
	public void startEngineLoop () 		
	{ 	
		Sfx.PlayLoop(sfx_engineLoop);
	}
	public void stopEngineLoop()			
	{
		Sfx.Stop(sfx_engineLoop);
	}
	public void startBreakLoop () 		
	{ 
	}
	public void stopBreakLoop()			
	{
		Sfx.Stop(sfx_breakLoop);
	}
	
	public void setEnginePitch( float inPitch )
	{								
		Sfx.Pitch(sfx_engineLoop,inPitch);
	}
	public void setBreakPitch( float inPitch )
	{								
	}
	public void setEngineVol( float inVol )
	{	
		float clamp = 0.4f;							
		// Maps inVol 0..1 onto 0.4..1, so the engine is never silent unless the effects volume is
		// 0. For example, inVol 0.5 gives 0.7.
		Sfx.Volume(sfx_engineLoop,(inVol * (1f-clamp)+ clamp) * LocalStorage.volumeFx);
	}
	public void setBreakVol( float inVol )
	{										
		float clamp = 0.25f;					
		// Maps inVol 0..1 onto 0.25..1. For example, inVol 0.5 gives 0.625.
		Sfx.Volume(sfx_breakLoop,(inVol * (1f-clamp)+ clamp) * LocalStorage.volumeFx );
	}
	
	
	
	
	//*** INIT and MAKE methods
	
			
	//-- track pieces and scenery will get generated with the help of assemblies of data here
	public void addTerrainTypeSwitch( int slotX , terrainType tType )
	{
		GEData_TerrainSwitch newSwitch = new GEData_TerrainSwitch();
		newSwitch.slotX = slotX;
		newSwitch.terrainType = (int)tType;
		
		//check if item already exists - if it does we are doing something wrong!
		if ( terrainTypeSwitches.ContainsKey(slotX) )
		{
			Debug.Log("###");
			Debug.Log("###");
			Debug.Log("### ERROR -- TERRAIN SWITCH DOUBLE UP - THIS WILL TEAR THE FABRIC OF THE SPACE TIME CONTINIUM (slot "+slotX+")");
			Debug.Log("###");
			Debug.Log("###");
			return;
		}
		//also check if we are going backwards in slot index
		if ( slotX < lastSwitchSlot )
		{
			Debug.Log("###");
			Debug.Log("###");
			Debug.Log("### ERROR -- TERRAIN SWITCH ADDED OUT OF ORDER - ABORTED (slot "+slotX+")");
			Debug.Log("###");
			Debug.Log("###");
			return;
		}
		
		
		lastSwitchSlot = slotX;
		
		terrainTypeSwitches[slotX] = newSwitch;
	}
	private void setMeteorDensityAtSlot( int i , float val )
	{
		if ( meteorDensity.ContainsKey(i) )
		{
			Debug.Log("###");
			Debug.Log("###");
			Debug.Log("### ERROR -- METEOR DENSITY ATTEMPT ON A SLOT ALREADY FILLED - ABORTED (slot "+i+")");
			Debug.Log("###");
			Debug.Log("###");
			return;
		}
		meteorDensity.Add (i, val);
	}
	private void addManualTrackSlot( int slot , Transform prefabID , bool requiresDefaultCollider , bool clamped , bool overrideProceduralCollidersAsInactive=false )
	{
		// The first entry for a slot is kept, and later ones are dropped.
		if ( manualSlots.ContainsKey(slot) )
		{
			Debug.Log("###");
			Debug.Log("###");
			Debug.Log("### ERROR -- MANUAL TRACK SLOT ATTEMPT ON A SLOT ALREADY FILLED - ABORTED (slot "+slot+")");
			Debug.Log("###");
			Debug.Log("###");
			return;
		}
		TMInfo data = new TMInfo();
		data.slot = slot;
		data.clamped = clamped;
		data.tmPrefab = prefabID;
		data.requireDefaultClampedCollider = requiresDefaultCollider;
		
		if ( overrideProceduralCollidersAsInactive )
		data.overrideProceduralCollidersAsInactive = true;
		
		manualSlots.Add (slot, data);
	}		
	private void addCoinArragementAtTrackSlot ( int slot , Transform arrangementPrefab )
	{
		prefabCoins.Add(slot,arrangementPrefab);
	}
	
	
	
	
	//*** Engine specific stuff from here on down
	//-- stuff that retrieves or creates helper objects like buggy etc
	public MoonBuggy getMoonBuggy()
	{
		return mbMoonBuggy;
	}
	
	

	
	
	
	//-- ASSIGN THE COIN TO THE COINS UI & OTHER
	public void collectCoin( CollectableCoin coin )
	{
		// This guard makes a coin count once even if several triggers report it.
		if (coin.isCollected) return;
		hasCollectedCoins = true;
		
		coin.isCollected = true;
		
		switch ((int)coin.coinVal )
		{
			case 1: 
				// With the doubler, a value-1 coin adds 5 and then 10, so 15 in total. A value of
				// 5 gives 20+40, and a value of 10 gives 50+100. Unlisted values award nothing but
				// still mark the coin, spawn the effect and run the mission checks.
				UiManager.game.addCoin(5); 
				//add double coin upgrade
				if (mbMoonBuggy.upgradeActive_coinDoubler) UiManager.game.addCoin(10);
				break;
			case 5: 
				UiManager.game.addCoin(20); 
				//add double coin upgrade
				if (mbMoonBuggy.upgradeActive_coinDoubler) UiManager.game.addCoin(40);
				break;
			case 10: 
				UiManager.game.addCoin(50); 
				//add double coin upgrade
				if (mbMoonBuggy.upgradeActive_coinDoubler) UiManager.game.addCoin(100);
				break;
			case 1000:
				UiManager.game.addCoinSpecial(currentZone-1);
				break;
			default: break;
		}				
		
		instance.makeCoinFX(coin);
		
		//check if coins collected count towards a mission
		foreach (Mission m in openMissions)
		{
			if ((int)m.type == (int)Mission.eType.collectCoins )
				m.CheckConditionCollectedCoins();
		}
	}
	public void makeCoinFX( CollectableCoin coin )
	{
		Instantiate(
			fx_coinCollect,
			coin.transform.position,
			Quaternion.Euler(-90f,0f,0f) );
	}
	
	
	
	
	
	
	//*** Outside entities talk to GameEngine using these references
	public static GameEngine instance { get { return _instance; } }
	
	private float getZoneStartX( int zoneNum )
	{
		int n = 0;
		// Sums the lengths of all zones keyed below zoneNum, so zone 0 starts at 0. With lengths
		// {0:20, 1:30} and width 10, zone 1 starts at 200, the centre of slot 20. The break
		// assumes keys are enumerated in ascending order.
		foreach( KeyValuePair<int, int> item in zoneLengths )
		{
			if ( item.Key < zoneNum )
			{
				n += item.Value;
			}
			else
			{
				break;
			}
		}
	
		return n * trackMeshPieceWidth;		
	}
	private MoonBuggy spawnBuggy( Vector3 spawnPos )
	{
		//if sandbox is set to override then apply the buggy type here
		if ( vehicleOverride > -1 && Const.DO_ENGINE_VARS_OVERRIDE)
		{
			// This changes the shop's selected vehicle before the config is read.
			Shop.SetVehicle(vehicleOverride);			
		}
		Transform t;
		switch (Shop.vehicleConfig.type)
		{
			case ShopVehicleConfig.eType.rover: 
				t = (Transform)Instantiate(prefab_buggy_rover, spawnPos, Quaternion.identity) ;
				break;
			case ShopVehicleConfig.eType.velocity: 
				t = (Transform)Instantiate(prefab_buggy_velocity, spawnPos, Quaternion.identity) ;
				break;
			case ShopVehicleConfig.eType.assault: 
				t = (Transform)Instantiate(prefab_buggy_assault, spawnPos, Quaternion.identity) ;
				break;
			case ShopVehicleConfig.eType.deluxe: 
				t = (Transform)Instantiate(prefab_buggy_deluxe, spawnPos, Quaternion.identity) ;
				break;
			// An unrecognised type still spawns a rover.
			default: 
				t = (Transform)Instantiate(prefab_buggy_rover, spawnPos, Quaternion.identity) ;
				Debug.Log("### ERROR: vehicle type (ShopVehicleConfig.eType) unrecognized");
				break;
		}
		
		
		// resetGame later reads gObj_moonBuggy for the collider panning, so it must be set here.
		gObj_moonBuggy = t.gameObject;
		return gObj_moonBuggy.GetComponent<MoonBuggy>();		
	}
	public void resetGame()
	{
		usedReviverThisSession = false;
		sessionStartTime = Time.time;
		
		//##CAMERA
		//stuff I can tweak to make minor adjustments to the camera in-game with sliders
		postConditionalCamAdjustX = 0f;
		postConditionalCamAdjustY = 0f;
		postConditionalCamAdjustZ = 0f;
		camTrackAdjustRY = 0f;
		camTrackAdjustX = 0f; 
		camTrackAdjustY = 0f;
		camTrackAdjustZ = 0f;
		
		
		//NOTE: MissionsCurrent array is only loaded once per game session, so to show all missions open we need to manually bring them back to life here
		//      if you forget to do this you will have some "open" missions that will not register as valid for other triggers.
		for (int j=0; j < 3; j++)
		{
			if( Missions.missionsCurrent[j].typeCompleteState == Mission.eSetCompleteType.open )	openMissions.Add( Missions.missionsCurrent[j] );
		}
		
		
		//Reset the Spawn Indexing
		coinPlacementIndex = 0;
		coinPlacementIndexRoof = 0;
		
		
		
		//Camera Reset - see also  endscreen-- 
		camX = 8f;
		camY = 4f;
		camZ = -15f;
		camRY = 35f;
		camRZ = 0f;
		
		
		
		//The start zone can either be a random one, or if debug ignore etc it is in LocalStorage
		int inStartZone = LocalStorage.zoneSelected;
		
		//if startZone & override is set then OVERRIDE IT
		if (startingZone > -1 && Const.DO_ENGINE_VARS_OVERRIDE)
		{
			inStartZone = startingZone-1;
		}
		sessionZoneUnlocklevel = inStartZone;
		
		Debug.Log ("-------  Starting From Zone -- "+inStartZone);
			
		//determine the starting x
		float startX = getZoneStartX(inStartZone);

		
		//reset the TrackSegmentColliders back to the right spot , ready to start using them
		int i=0;
		// Colliders are laid left to right from the zone start, segLen apart.
		foreach ( TrackSegmentCollider _tCol in trackColliderPieces )
		{
			float newX = i * segLen + startX ;
			_tCol.transform.position = new Vector3( newX , _tCol.transform.position.y , _tCol.transform.position.z);
			setTrackSegTransformsAtX( _tCol.transform.position.x , _tCol);
			i++;
		}
				
		
		//##BUGGY Spawn
		//spawn the buggy slightly in
		Vector3 spawnPos = new Vector3(startX + -4.25f  , getWorldHeightAtX(startX+-4.25f)+2.75f + 1.0f , 0f);
		distanceStartingPoint = startX;
		
		//unless we are overwriting this then clear the behaviour enabling you to destory the buggy completely
		if (Const.DO_ENGINE_VARS_OVERRIDE == false)
			indestructibleBuggy = false;
		
		//if gObj_moonBuggy already exists then destroy it first
		if (mbMoonBuggy != null)
			Destroy(mbMoonBuggy.gameObject);
		
		//make a new buggy
		mbMoonBuggy = spawnBuggy ( spawnPos ) ;
		mbMoonBuggy.initBuggy();
		mbMoonBuggy.distanceStartingPoint = distanceStartingPoint;
		
		
		if ( mbMoonBuggy.upgradeActive_headStart )
		{
			// Both branches index headStartSlots by the 1-based zone, since zoneSelected+1 equals
			// startingZone when startingZone-1 was used for inStartZone. The offset is counted in
			// track pieces from the spawn point.
			int slotPlacement = headStartSlots[ LocalStorage.zoneSelected+1 ];
			if ( startingZone > -1 && Const.DO_ENGINE_VARS_OVERRIDE )
			{
				slotPlacement = headStartSlots[ startingZone ];
			}
			
			float newX = (startX + -4.25f) + slotPlacement*trackMeshPieceWidth;
			mbMoonBuggy.transform.position = new Vector3(newX , 2.75f + getWorldHeightAtX(newX) + 1.0f , 0f);
		}
		
		
		if ( Const.DO_ENGINE_VARS_OVERRIDE && reviveOverride )
		{
			mbMoonBuggy.upgradeActive_driverReviver = true;
		}
		
		
		// This comes after the head-start upgrade, so the override position wins.
		if ( headstartOverride > -1f && Const.DO_ENGINE_VARS_OVERRIDE  )
		{
			float headstartPositionX = headstartOverride * trackMeshPieceWidth;
			headstartPositionX = (startX+-4.25f) + headstartPositionX;
			mbMoonBuggy.transform.position = new Vector3(headstartPositionX , 2.75f + getWorldHeightAtX(headstartPositionX) + 1.0f , 0f);
		}
		
		
		//setting a revivers first deathpoint
		mbMoonBuggy.setRevivalPoint ( mbMoonBuggy.transform.position );
		
		
		//init the camera
		camVelAdjust = 0f;
		camX = startX;
		camY = getWorldHeightAtX(camX);
		
		//pan the tracksegcolliders back into the buggies camera range here if they are to the right somewhere
		//this is only really applicable in the start zone debug
		float totalZoneWidth = segnum* segLen;
		foreach ( TrackSegmentCollider _tCol in trackColliderPieces )
		{
			int trackC=0;
			// Colliders are wrapped by a whole zone width until they sit near the buggy. This must
			// run after the buggy is spawned and moved, because it reads gObj_moonBuggy. One
			// counter capped at 500 covers both loops of each collider.
			while (_tCol.transform.position.x > gObj_moonBuggy.transform.position.x + totalZoneWidth/4+2f )
			{
				_tCol.transform.position = new Vector3( _tCol.transform.position.x-totalZoneWidth , _tCol.transform.position.y , _tCol.transform.position.z);
				setTrackSegTransformsAtX( _tCol.transform.position.x ,_tCol);
				
				trackC ++;
				if (trackC > 500)
				{
					break;
				}
			}
			
			while (_tCol.transform.position.x < gObj_moonBuggy.transform.position.x - totalZoneWidth/4 -2f)
			{
				_tCol.transform.position = new Vector3( _tCol.transform.position.x+totalZoneWidth , _tCol.transform.position.y , _tCol.transform.position.z);
				setTrackSegTransformsAtX( _tCol.transform.position.x ,_tCol);
				
				trackC ++;
				if (trackC > 500)
				{
					break;
				}
			}
		}
		
		
		//Kill off any previous level stuff
		//trackmeshpieces
		foreach( TrackMesh _tmp in trackMeshPieces)
		{
			// Coins are cleared before the mesh is destroyed.
			_tmp.clearCoins();
			Destroy(_tmp.gameObject);
		}
		trackMeshPieces.Clear();
		//meteors
		foreach(GE_Meteor _m in meteors)
		{
			Destroy(_m.gameObject);
		}
		meteors.Clear();
		//scenery
		foreach(GE_SceneryObj _s in bgObjects)
		{
			Destroy(_s.gameObject);
		}
		bgObjects.Clear();
		//ground back
		foreach(GE_SceneryObj _s in bgGround)
		{
			Destroy(_s.gameObject);
		}
		bgGround.Clear();
		//mountains back
		foreach(GE_SceneryObj _s in bgMountains)
		{
			Destroy(_s.gameObject);
		}
		bgMountains.Clear();
		
		
		//reset ghosts
		ghostRecord = new List<float>();
		lastPlaybackTimeStamp = Time.time;
		ghostPlaybackIndex = 0;
		playbackTimeAccumulate = 0f;
		
		
	}			

	public void expireBuggy()
	{
		if ( buggyHasExpired ) return;
		buggyHasExpired = true;
		buggyExpiredTimer = 0f;
	}
	public void explodeBuggy()
	{
		// Exploding also marks the buggy expired and restarts the expiry timer, so a later
		// expireBuggy call does nothing.
		if ( buggyHasExploded ) return;
		
		mbMoonBuggy.gameObject.SetActive(false);
		buggyHasExploded = true;
		buggyHasExpired = true;
		buggyExpiredTimer = 0f;
		
		//create the exploded parts
		Transform explodedTrans = (Transform)Instantiate(prefab_explodedBuggy, mbMoonBuggy.transform.position, mbMoonBuggy.transform.rotation);
		mbExplodedBuggy = explodedTrans.gameObject.GetComponent<GE_ExplodedBuggy>();
		
		//give the exploded buggy parts a push in current 
		mbExplodedBuggy.applyForce( mbMoonBuggy.rb.velocity );
	}
	
	public int getTerrainTypeAtSlotX( int inX )
	{
		GEData_TerrainSwitch newSwitch = new GEData_TerrainSwitch();
		// If inX lies before every switch, the terrainType of this freshly constructed switch is
		// returned.
		foreach( KeyValuePair<int, GEData_TerrainSwitch> kvp in terrainTypeSwitches )
		{
			//looking for the TerrainSwitch with the highest slotX that is also the lowest BUT to the right - got that?
			//go up to the point where it bounces to the right - then we stop and return the last value of tsKVP
			if ( inX >= kvp.Key )
			{
				newSwitch = kvp.Value;
			}
			else
			{
				return newSwitch.terrainType;
			}
		}
		return newSwitch.terrainType;
	}
	public float getWorldAccumulatedHeightOffsetAtSlotX( int slotX ) 
	{
		//find out how much the hill heights have been shifted at this point in time
		if ( slotX < 0 ) return 0;
		Debug.Log("getWorldAccumulatedHeightOffsetAtSlotX" );
		
		float newOffset = 0f;
		
		foreach( KeyValuePair<int, GEData_TerrainSwitch> ttKVP in terrainTypeSwitches )
		{
			//looking for the TerrainSwitch with the highest slotX that is also the lowest BUT to the right - got that?
			//go up to the point where it bounces to the right - then we stop and return the last value of tsKVP
			//if you are here, then the last ttKVP value is our piece (i think)
			if ( slotX >= ttKVP.Key )
			{
				Debug.Log("ttKVP.Value.heightOffset: " + ttKVP.Value.heightOffset);
				newOffset = ttKVP.Value.heightOffset;
			}
			else
			{
				return newOffset;
			}
		}
		
		return newOffset;
	}
	public float getWorldAccumulatedHeightOffsetAtX( float inX ) 
	{
		//find out how much the hill heights have been shifted at this point in time
		int inSlotCalc = (int)Mathf.Floor((inX+trackMeshPieceWidth/2)/trackMeshPieceWidth);
		if ( inSlotCalc < 0 ) return 0;
		
		float newOffset = 0f;
		
		// The first key above the slot ends the loop, so this relies on the switches being
		// enumerated in ascending slot order. A slot before every switch gets offset 0.
		foreach( KeyValuePair<int, GEData_TerrainSwitch> ttKVP in terrainTypeSwitches )
		{
			//looking for the TerrainSwitch with the highest slotX that is also the lowest BUT to the right - got that?
			//go up to the point where it bounces to the right - then we stop and return the last value of tsKVP
			//if you are here, then the last ttKVP value is our piece (i think)
			if ( inSlotCalc >= ttKVP.Key )
				newOffset = ttKVP.Value.heightOffset;
			else
				break;
		}
		
		return newOffset;
	}
	
	public int getZoneForX( float inX )
	{
		int o = 1;
		int sl = 0;
		
		// Zone boundaries sit half a piece before each cumulative slot count, on the left edge of
		// the next zone's first slot. With zoneLengths[0] = 20 and width 10, x above 195 is zone
		// 2. The result is 1-based, runs from 1 to 9, and needs at least eight zoneLengths
		// entries.
		if (inX > zoneLengths[0]*trackMeshPieceWidth-trackMeshPieceWidth/2) o=2;
		
		sl += zoneLengths[0];
		if (inX > ( zoneLengths[1] + sl ) *trackMeshPieceWidth-trackMeshPieceWidth/2) o=3;
		sl += zoneLengths[1];
		if (inX > ( zoneLengths[2] + sl ) *trackMeshPieceWidth-trackMeshPieceWidth/2) o=4;
		sl += zoneLengths[2];
		if (inX > ( zoneLengths[3] + sl ) *trackMeshPieceWidth-trackMeshPieceWidth/2) o=5;
		sl += zoneLengths[3];
		if (inX > ( zoneLengths[4] + sl ) *trackMeshPieceWidth-trackMeshPieceWidth/2) o=6;
		sl += zoneLengths[4];
		if (inX > ( zoneLengths[5] + sl ) *trackMeshPieceWidth-trackMeshPieceWidth/2) o=7;
		sl += zoneLengths[5];
		if (inX > ( zoneLengths[6] + sl ) *trackMeshPieceWidth-trackMeshPieceWidth/2) o=8;
		sl += zoneLengths[6];
		if (inX > ( zoneLengths[7] + sl ) *trackMeshPieceWidth-trackMeshPieceWidth/2) o=9;
		
		return o;
	}
	
	//choose the amount to increment your degrees by based on the worldHeight - this is faster than getting the world height 2x to get degrees1 and 2 dude
	public float getWorldHeightAtX( float inX )
	{
		//----THIS SECTION IS AN EXACT REPEAT OF getWorldAccumulatedHeightOffsetAtX()
		int inSlotCalc = (int)Mathf.Floor((inX+trackMeshPieceWidth/2)/trackMeshPieceWidth);
		// Left of slot 0 only the smoothEasy curve is used, with no height offset and no
		// clamped-slot shift.
		if (inSlotCalc < 0) return GEData_ProceduralHeight.getHeightAtX_smoothEasy(inX);
		
		float yOffset = 0f;
		int terrainType = 0;
		
		foreach( KeyValuePair<int, GEData_TerrainSwitch> ttKVP in terrainTypeSwitches )
		{
			if ( inSlotCalc >= ttKVP.Key )
			{
				//update type for this effect
				yOffset = ttKVP.Value.heightOffset;
				terrainType = ttKVP.Value.terrainType;
			}
			else
				break;
		}
		//----
		
		
		//NOW CHECK IF WE NEED TO DO THIS MANUALLY ON A PER SEG/SLOT LEVEL
		float xAccumulator = 0f;
		foreach (int _slot in clampedSlots)
		{
			if (inSlotCalc <= _slot)
			{
				float slotMinX = _slot * trackMeshPieceWidth - trackMeshPieceWidth/2;
				float slotMaxX = (_slot+1)* trackMeshPieceWidth - trackMeshPieceWidth/2;
				
				// Inside a clamped slot the height is always read at the slot's left edge (_slot*w
				// - w/2 + xAccumulator), so the slot is flat. At both edges the procedural result
				// gives the same value, so the ground stays continuous. With width 10 and slot 3,
				// every x between 25 and 35 reads the curve at 25.
				if ( inX > slotMinX && inX < slotMaxX )
				{
					//the xAccumulator is how many trackPiece's over you need to get to update the y by...ill check if you think this works
					// that means all calculations must be shifted by a trackpiece width for 'getHeightAtX()' for only the clampedSlot pieces
					switch(terrainType)
					{
						case (int)GameEngine.terrainType.smoothEasy: 		return GEData_ProceduralHeight.getHeightAtX_smoothEasy(		_slot*trackMeshPieceWidth + xAccumulator  	- trackMeshPieceWidth/2) + yOffset;
						case (int)GameEngine.terrainType.mediumHills: 		return GEData_ProceduralHeight.getHeightAtX_mediumHills(	_slot*trackMeshPieceWidth + xAccumulator	- trackMeshPieceWidth/2) + yOffset;
						case (int)GameEngine.terrainType.bigHills: 			return GEData_ProceduralHeight.getHeightAtX_bigHills(		_slot*trackMeshPieceWidth + xAccumulator	- trackMeshPieceWidth/2) + yOffset;
						case (int)GameEngine.terrainType.highRollers: 		return GEData_ProceduralHeight.getHeightAtX_highRollers(	_slot*trackMeshPieceWidth + xAccumulator	- trackMeshPieceWidth/2) + yOffset;
						case (int)GameEngine.terrainType.lowRipples: 		return GEData_ProceduralHeight.getHeightAtX_lowRipples(		_slot*trackMeshPieceWidth + xAccumulator 	- trackMeshPieceWidth/2) + yOffset;
						case (int)GameEngine.terrainType.hellaMountains: 	return GEData_ProceduralHeight.getHeightAtX_hellaMountains(	_slot*trackMeshPieceWidth + xAccumulator 	- trackMeshPieceWidth/2) + yOffset;
						case (int)GameEngine.terrainType.steepDownHill:    	return GEData_ProceduralHeight.getHeightAtX_steepDownhill(	_slot*trackMeshPieceWidth + xAccumulator	- trackMeshPieceWidth/2) + yOffset;
					}
					
				}
				
				break;
			}
			else
			{
				//offset the xAccumulator to account for the extra width that the clampedSlots are taking up in the final count
				if (_slot != -1) xAccumulator -=trackMeshPieceWidth;
			}
		}
		
		switch(terrainType)
		{
			case (int)GameEngine.terrainType.smoothEasy: 		return GEData_ProceduralHeight.getHeightAtX_smoothEasy(		inX + xAccumulator) 	+ yOffset;
			case (int)GameEngine.terrainType.mediumHills: 		return GEData_ProceduralHeight.getHeightAtX_mediumHills(	inX + xAccumulator) 	+ yOffset;
			case (int)GameEngine.terrainType.bigHills: 			return GEData_ProceduralHeight.getHeightAtX_bigHills(		inX + xAccumulator) 	+ yOffset;
			case (int)GameEngine.terrainType.highRollers: 		return GEData_ProceduralHeight.getHeightAtX_highRollers(	inX + xAccumulator) 	+ yOffset;
			case (int)GameEngine.terrainType.lowRipples: 		return GEData_ProceduralHeight.getHeightAtX_lowRipples(		inX + xAccumulator) 	+ yOffset;
			case (int)GameEngine.terrainType.hellaMountains: 	return GEData_ProceduralHeight.getHeightAtX_hellaMountains(	inX + xAccumulator) 	+ yOffset;
			case (int)GameEngine.terrainType.steepDownHill:    	return GEData_ProceduralHeight.getHeightAtX_steepDownhill(	inX + xAccumulator) 	+ yOffset;
		}
		
		return GEData_ProceduralHeight.getHeightAtX_smoothEasy( inX + xAccumulator ) + yOffset;
	}
	
	
	
	
	private void setTrackSegTransformsAtX( float inX , TrackSegmentCollider tcol )
	{
		//check if we are clamped - if we are then hide these colliders and then pull down the manual slot ones when we land on a clamped slot
		bool doClamped = false;
		int trackCalc = (int)Mathf.Floor((inX+trackMeshPieceWidth/2)/trackMeshPieceWidth);
		// A segment counts as clamped when its centre plus half a width falls in a clamped slot,
		// with both edges inclusive. The check runs before the break, so the slot equal to
		// trackCalc is still tested.
		foreach (int _slot in clampedSlots)
		{
			if ( (inX + trackMeshPieceWidth/2) >= (_slot * trackMeshPieceWidth) && 
				 (inX + trackMeshPieceWidth/2) <= ((_slot+1) * trackMeshPieceWidth) )
			{
				doClamped = true;
			}
			
			if (trackCalc <= _slot)
				break;
		}
		foreach ( KeyValuePair<int, TMInfo> kvp in manualSlots)
		{
			TMInfo _d = kvp.Value;
			
			
			//all colliders near us need to be shut down
			if ( _d.overrideProceduralCollidersAsInactive == true &&
				(inX + trackMeshPieceWidth/2) >= (_d.slot * trackMeshPieceWidth) && 
				(inX + trackMeshPieceWidth/2) <= ((_d.slot+1) * trackMeshPieceWidth) )
			{
				doClamped = true;
			}
			
			if (trackCalc <= _d.slot)
				break;			
		}
		

		
		
		
		float pieceYStart = getWorldHeightAtX( inX -  segLen / 2 );
		float pieceYEnd = getWorldHeightAtX( inX + segLen / 2 );	
		float inRads = MathLib.getRadians( inX, pieceYStart, inX + segLen , pieceYEnd);
		
		//decide whether or not to disable this hit box
		if (doClamped == true)
		{
			//KILL OFF THIS SEGMENT BECAUSE WE HAVE TO OVERWRITE IT
			tcol.gameObject.SetActive(false);
		}
		else
		{
			tcol.gameObject.SetActive(true);
		}
		
		//set transforms as per previous qorks
		tcol.transform.position = new Vector3 ( inX , pieceYStart + (pieceYEnd-pieceYStart)/2 , 0f );
		tcol.transform.rotation = Quaternion.Euler(0f,0f,MathLib.radiansToDegrees(inRads * 1f));
		
		
		//resize the trackSeg to fit - we have already factored in smoothSubsegLen/2 in the height readings by using segLen-segLen
		//autosize - calling this automatically updates the mesh (i think - something about the 'size' setter)
		float distanceBetweenEnds = MathLib.getDistance( inX - segLen/2 , pieceYStart , inX + segLen/2 , pieceYEnd );
		tcol.resizeToLength ( distanceBetweenEnds );
	}
	
	//function to perform initial population of free track segs (that wrap the player as they move forward, into new slots)
	public TrackSegmentCollider createTrackSegAtX( float xOffset )
	{
		GameObject go = new GameObject("trackSeg");
		TrackSegmentCollider theTrackSeg = go.AddComponent<TrackSegmentCollider>();
		theTrackSeg.initCollider(segLen);	//<- 5 is a good geometry segment size, but there are speed holes on transitions between these particular seg types
		
		setTrackSegTransformsAtX(xOffset,theTrackSeg);
		return theTrackSeg;
	}
	/// <summary>
	/// No tilt, resizing or enabling is applied, so the segment stays level at inHeight.
	/// </summary>
	public TrackSegmentCollider createStaticClampedTrackSegAtX( float xOffset , float inWidth , float inHeight)
	{
		GameObject go = new GameObject("trackSeg");
		TrackSegmentCollider theTrackSeg = go.AddComponent<TrackSegmentCollider>();
		theTrackSeg.initCollider(inWidth);	
		theTrackSeg.transform.position = new Vector3( xOffset , inHeight , 0f );
		
		return theTrackSeg;
	}
		
	public GE_SceneryObj createGroundSlabAtLocation( float inX ) 
	{		
		Vector3 loc = new Vector3( inX , getWorldHeightAtX(inX)-10f , 200f );
		Transform groundTrans = (Transform)Instantiate(prefab_scenery_distantGround, loc, Quaternion.identity);

		GE_SceneryObj tgc = groundTrans.gameObject.GetComponent<GE_SceneryObj>();
		bgGround.Add(tgc);
		return tgc;
	}
	public GE_SceneryObj createBGMountainAtLocation( float inX ) 
	{		
		// The jitter depends only on inX, so the same x always gives the same mountain: x shifts
		// by 0..50, z lies in 420..1170, and the scale in 1..1.44.
		Vector3 loc = new Vector3( inX + Mathf.Abs(Mathf.Sin(inX*0.35f))*50 , getWorldHeightAtX(inX)-10f , 420f + Mathf.Abs(Mathf.Sin(inX*0.77f))*750f );
		Transform mountainTrans = (Transform)Instantiate(prefab_scenery_bigMoutain, loc, Quaternion.identity);
		GE_SceneryObj tgm = mountainTrans.gameObject.GetComponent<GE_SceneryObj>();
		
		float val = 1f + Mathf.Abs(Mathf.Sin(inX*0.21f)*0.44f);
		tgm.transform.localScale = new Vector3(val,val,val);
		bgMountains.Add(tgm);
		return tgm;
	}
	
			
	public GE_Meteor createMeteor( float baseMeteorX )
	{
		//where the hit will actually be at (accuracy) in relation to buggy location
		Vector3 offset = new Vector3(UnityEngine.Random.Range(-40f,40f) , 180f  , 1f);
		


		Transform meteorTrans = (Transform)Instantiate(
							prefab_meteor,
							new Vector3( baseMeteorX , getWorldHeightAtX( baseMeteorX ) , 0f)+offset,
							Quaternion.identity);
					
		
		GE_Meteor theStone = meteorTrans.GetComponent<GE_Meteor>();
		

		//randomize the start + target position
		float inRads = MathLib.getRadians( 
			baseMeteorX + offset.x,
			getWorldHeightAtX(baseMeteorX + offset.x) + offset.y,
			baseMeteorX,
			getWorldHeightAtX(baseMeteorX));
		float spd = 0.90f;
		
		Vector2 vec = MathLib.radiansToVector( inRads , spd );
		
		theStone.trajectoryVec = vec;
		theStone.trajectoryVec3 = new Vector3 ( vec.x , vec.y , 0 );
		theStone.speed = spd;
		
		//is it targeting the terrain, or the fov?
		if (checkTMClampedAtX(baseMeteorX))
			theStone.isTargetingProceduralTM = false;
		else
			theStone.isTargetingProceduralTM = true;
			
		//just set it up near the camera at first for now for test though 
		theStone.x =  baseMeteorX + offset.x;
		theStone.y = getWorldHeightAtX( baseMeteorX) + offset.y;
		theStone.groundTargetX = baseMeteorX;
		theStone.groundTargetY = getWorldHeightAtX( baseMeteorX) + 1f;
		
		// The meteor is reachable only through meteors, since the return value is always null.
		meteors.Add(theStone);
		return null;
	}
	
	public void debug_travelToNextZone()
	{
		int i=0;
		int xAccumulator=0;
		for( i=0; i<20; i++ )
		{
			xAccumulator += zoneLengths[i];
			
			// This moves the buggy 5 units before the end of the zone it is in, checking at most
			// 20 zones. zoneLengths needs an entry for each zone checked.
			if ( xAccumulator*trackMeshPieceWidth > mbMoonBuggy.transform.position.x)
			{
				float newSpawnX = xAccumulator*trackMeshPieceWidth - 5f;
				mbMoonBuggy.transform.position = new Vector3( newSpawnX,  getWorldHeightAtX( newSpawnX ) + 2f , 0f );
				break;
			}
		}
		
		
		//reset the TrackSegmentColliders back to the right spot ready to start using them
		i=0;
		foreach ( TrackSegmentCollider _tCol in trackColliderPieces )
		{
			float newX = i * segLen + xAccumulator*trackMeshPieceWidth;
			_tCol.transform.position = new Vector3( newX , _tCol.transform.position.y , _tCol.transform.position.z);
			setTrackSegTransformsAtX( _tCol.transform.position.x , _tCol);
			i++;
		}
		
	}
	
	public bool checkTMClampedAtX( float inX )
	{
		//loop through our trackpieces, check if we are beside one of them, and then if we are matched it to see if it has that thing on manual overwrite mode
		foreach( TrackMesh tm in trackMeshPieces)
		{
			// Both edges are inclusive, so a point on a shared edge is checked against both
			// pieces.
			if (inX >= tm.transform.position.x - trackMeshPieceWidth/2 &&  
				inX <= tm.transform.position.x + trackMeshPieceWidth/2)
			{
				if (tm.isClamped)
					return true;
			}
		}
		return false;
	}
	
	
	//---- spawn scenery-------------------
	public GE_SceneryObj createBGSceneryAtLocation( float inX , float inZ , int inType ) 
	{		
		float yOffset = 0f;
		float zOffset = 0f;
		float zFactor = 1f;
		float percentChanceToSwap = 0f;
		
		int zone = getZoneForX( inX );
		
		Transform newTrans;
		//SELECT THE PREFAB BASED ON TYPE + AREA
		switch (inType)
		{			
			case 0: //selected from main loader station alpha
				
				//units in zone 1-2, zone 2 turns us into a dishAnimal
				newTrans = prefab_scenery_bgStation_A;
				// In zone 2 the dish is pulled forward. With inZ 400, z becomes 400*0.25+100 =
				// 200.
				if ( zone == 2 && scSlot1Swap == false )
				{
					newTrans = prefab_scenery_bgMegaDish;
					yOffset = 10f;
					zOffset = 100f;
					zFactor = 0.25f;
				}
				
				break;
				
				
			case 1: //selected from main loader dome test
				newTrans = prefab_scenery_bgDome;
				break;
				
			case 2: //selected from main loader station beta
				
				//we turn into a space animal for the 2nd zone only
				newTrans = prefab_scenery_womanMoutain;
				yOffset = 21f; //because mtn is a bit pointy at bottom
				if ( zone == 2 && scSlot2Swap == false )
				{
					newTrans = prefab_scenery_bgBigDish;	
					yOffset = 10f;
					zOffset = 100f;
					zFactor = 0.25f;
				}
				break;
				
			default: 
				newTrans = prefab_scenery_bgStation_A; 
				break;
		}
		
		//instantiate the new object
		Vector3 loc = new Vector3( inX , getWorldHeightAtX(inX)-yOffset , inZ*zFactor + zOffset);
		Transform sceneryTrans = (Transform)Instantiate(newTrans, loc, Quaternion.identity);
		
		//add it to our scenery array
		GE_SceneryObj tbo = sceneryTrans.gameObject.GetComponent<GE_SceneryObj>();
		tbo.transform.Rotate( new Vector3( 0f , percentChanceToSwap * Random.Range(-40f,40f) ,0f ) );
		bgObjects.Add(tbo);
		return tbo;
	}
}
