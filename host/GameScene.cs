using System.Reflection;
using UnityEngine;

/// <summary>
/// Scene 2, the game: the game's screens under the UiManager, and the GameEngine with its camera, materials, sounds and prefabs
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		Transform root = Scene.UiRoot();
		GameScreen(root);

		Scene.Screen<UiState_paused>(root, "statePause", "btnHome btnShowHelp btnPlay _TL/_title SliderFx SliderMusic SliderTiltControl");

		Scene.Screen<UiState_introHelp>(root, "stateIntroHelp",
			"btnSkip sprVehicle sprBoostArrows sprArrow sprSpinCircle sprBoostStreaks _grpTitle/txtTitleA _grpTitle/txtTitleB _grpTitle/sprIcon _controlB "
			+ "_controlA/_BL/btnBreakAndTilt/spr _controlA/_BL/btnBreakAndTilt/sprGlow _controlA/_BR/btnBoostAndTilt/spr _controlA/_BR/btnBoostAndTilt/sprGlow "
			+ "_controlA/_BR/btnForwardAndTilt/spr _controlA/_BR/btnForwardAndTilt/sprGlow");

		Scene.Screen<UiState_gameOverMissions>(root, "stateGameOverMissions",
			"btnNext _TL/_title _TL/txtCoins _R/txtRank _R/sprRank fxCoinTravel "
			+ Scene.Each("A B C", "_L/check{0}/txtName _L/check{0}/txtDescription _L/check{0}/sprBkg _L/check{0}/sprIcon _L/check{0}/sprCheck"));

		Scene.Screen<UiState_gameOver>(root, "stateGameOver",
			"btnRetry btnHome _TL/_title _TL/txtCoins fxCoinTravel fxSpinner _BL/btnShareForCoins _BL/sprCoinTiny _BL/txtShareForLabel _BL/txtShareForValue "
			+ "list0_r/txt80px list0_r/txtRecordValue list0_r/sprRecordFlag list1_r/txtStunts "
			+ Scene.Each("0 1 2 3", "list{0}_l/txtLabel list{0}_l/sprLine list{0}_r/txtCoins list{0}_r/sprCoinTiny"));

		Engine();
	}

	/// <summary>
	/// the game screen and its HUD, which every scene's UiManager reads as it starts
	/// </summary>
	public static void GameScreen(Transform root)
	{
		Scene.Screen<UiState_game>(root, "stateGame",
			"btnPause _controlA/_BL/btnBreakAndTilt _controlA/_BR/btnForwardAndTilt _controlA/_BR/btnBoostAndTilt _controlB _tmpButtons sprMsgIcon _title "
			+ "_TL/barFuel _TL/barBoost _TL/txtScore _TR/txtDistance _TR/txtDistanceBest _TR/sprFlag");
	}

	// the engine's inspector: scene objects for its object fields, a sound for each clip, a prefab for each Transform
	static void Engine()
	{
		GameEngine engine = new GameObject("GameEngine").AddComponent<GameEngine>();
		Scene.Link(engine);
		engine.trackMaterial = new Material(Shader.Find("Diffuse"));
		engine.coinMaterial = new Material(Shader.Find("Diffuse"));
		engine.moonRoad = Friction(0.6f);
		engine.phys_platform = Friction(0.8f);
		engine.superFriction = Friction(1f);

		foreach (FieldInfo f in typeof(GameEngine).GetFields())
		{
			if (f.FieldType == typeof(AudioClip))
			{
				f.SetValue(engine, Scene.Clip(f.Name));
			}
			else if (f.FieldType == typeof(Transform))
			{
				f.SetValue(engine, Prefab(f.Name));
			}
		}

		// the loops are stopped and muted by name (UiManager.StopGameSfx)
		engine.sfx_engineLoop = Scene.Clip("Vehicle_Engine_Loop");
		engine.sfx_breakLoop = Scene.Clip("Vehicle_Break_Loop");
		engine.sfx_boost = Scene.Clip("Boost");
	}

	static PhysicMaterial Friction(float dynamicFriction)
	{
		PhysicMaterial m = new PhysicMaterial();
		m.dynamicFriction = dynamicFriction;
		return m;
	}

	// the prefab the engine's field stands for, with what the code finds on it
	static Transform Prefab(string name)
	{
		// referenced by no code
		if (name.StartsWith("prefab_coinContainer") || name.StartsWith("prefab_meteorShrap") || name == "prefab_arcRamp") return null;

		GameObject go = Scene.Prefab(name);

		if (name.StartsWith("prefab_tm_"))
		{
			// a slot of track: the mesh it bends, and an lsa medal where the name says so
			Scene.Make(go.transform, "mesh").AddComponent<MeshFilter>().mesh = Scene.FlatMesh();
			if (name.EndsWith("_LSA")) Coin(Scene.Make(go.transform, "lsaMedal"));
			// a piece that brings its own colliders stands on a flat top across its slot, and the random and cave pieces lie on the
			// terrain's colliders; an empty piece is a chasm: a rim that kicks up a little, a gap of 8 and a ledge on; a ramp rises
			// across its slot to a lip, as high as its name says
			if (name.Contains("empty"))
			{
				Top(go.transform, -10f, 0, -7f, 0.75f);
				Top(go.transform, 1f, 0, 10f, 0);
			}
			else if (name.ToLower().Contains("ramp"))
			{
				Top(go.transform, -10f, 0, 10f, name.Contains("mega") ? 5f : name.Contains("tiny") ? 1f : name.Contains("small") ? 2f : 3f);
			}
			else if (!name.StartsWith("prefab_tm_typeA_0") && !name.Contains("caveMid") && !name.Contains("caveExit"))
			{
				Top(go.transform, -10f, 0, 10f, 0);
			}
			// where a revived buggy is set down: at the piece's start, above its ground (a gap has none)
			if (!name.Contains("empty")) Scene.Make(go.transform, "revivalPoint").transform.localPosition = new Vector3(-8f, 1f, 0);
			go.AddComponent<TrackMesh>().revivalPoint = go.transform.Find("revivalPoint");
		}
		else if (name.StartsWith("prefab_buggy_"))
		{
			Buggy(go, name == "prefab_buggy_assault");
		}
		else if (name.StartsWith("prefab_coin"))
		{
			Coin(go);
		}
		else if (name == "prefab_LSA_zone3_caveEntrace")
		{
			Coin(Scene.Make(go.transform, "lsaMedal"));
			go.AddComponent<GEData_CoinArrangement>();
		}
		else if (name.StartsWith("prefab_zoneGate"))
		{
			go.AddComponent<GE_ZoneGate>();
		}
		else if (name.StartsWith("prefab_oxygenGate"))
		{
			Scene.Link(go.AddComponent<GE_RefuelGate>());
		}
		else if (name.StartsWith("prefab_scenery_billbaord"))
		{
			Scene.Make(go.transform, "floatingBillboardScreen").AddComponent<MeshFilter>().mesh = Scene.FlatMesh();
			Scene.Link(go.AddComponent<GE_FloatingBillboard>());
		}
		else if (name.StartsWith("prefab_scenery_"))
		{
			go.AddComponent<GE_SceneryObj>();
		}
		else if (name.StartsWith("prefab_roof"))
		{
			// the cave's ceiling, half a slot long, high over the coins below it and over a buggy where the ground under it rises
			BoxCollider roof = Scene.Make(go.transform, "collider_roof").AddComponent<BoxCollider>();
			roof.center = new Vector3(0, 16f, 0);
			roof.size = new Vector3(10f, 1f, 4f);
		}
		else if (name.StartsWith("prefab_ghostCar_"))
		{
			go.AddComponent<GE_GhostCar>();
		}
		else if (name == "prefab_meteor")
		{
			go.AddComponent<Rigidbody>();
			Scene.Make(go.transform, "meteor_collider").AddComponent<SphereCollider>();
			go.AddComponent<GE_Meteor>();
		}
		else if (name == "prefab_explodedBuggy")
		{
			Scene.Link(go.AddComponent<GE_ExplodedBuggy>());
			foreach (Transform piece in go.transform) piece.gameObject.AddComponent<Rigidbody>();
		}
		else if (name == "fx_coinCollect")
		{
			go.AddComponent<MeshFilter>().mesh = Scene.FlatMesh();
			go.AddComponent<GE_CoinCollectFX>();
		}
		else if (name == "fx_impactWarning")
		{
			Scene.Make(go.transform, "inner");
			go.AddComponent<GE_ImpactWarningRing>();
		}
		else if (name == "fx_meteorExplosion")
		{
			Scene.Link(go.AddComponent<GE_MeteorExplosion>());
		}
		else if (name == "fx_revive")
		{
			Scene.Link(go.AddComponent<GE_ReviveFX>());
		}
		else if (name == "fx_zonePass")
		{
			Scene.Link(go.AddComponent<GE_ZoneFX>());
		}
		return go.transform;
	}

	// a piece's ground: a box, its top from (x1, y1) to (x2, y2) on the piece
	static void Top(Transform piece, float x1, float y1, float x2, float y2)
	{
		Vector3 along = new Vector3(x2 - x1, y2 - y1, 0);
		GameObject go = Scene.Make(piece, "ground");
		go.transform.localPosition = new Vector3((x1 + x2) / 2, (y1 + y2) / 2, 0);
		go.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(along.y, along.x) * Mathf.Rad2Deg);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0, -0.5f, 0);
		box.size = new Vector3(along.magnitude, 1f, 4f);
	}

	// a coin: its value comes from its name, it is collected by a trigger
	static void Coin(GameObject go)
	{
		go.AddComponent<SphereCollider>().isTrigger = true;
		go.AddComponent<CollectableCoin>();
	}

	// a buggy: the body on its wheels, and the parts MoonBuggy is linked to
	static void Buggy(GameObject go, bool isAssault)
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		// the assault unit is the heavy one
		rb.mass = isAssault ? 1000f : 250f;
		Scene.Make(go.transform, "body").AddComponent<BoxCollider>().size = new Vector3(3f, 0.8f, 1.5f);

		MoonBuggy buggy;
		if (isAssault)
		{
			// the front part is a second body
			GameObject front = Scene.Make(go.transform, "front");
			front.transform.localPosition = new Vector3(1f, 0, 0);
			front.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.8f, 1.5f);
			GE_AssaultFront assaultFront = front.AddComponent<GE_AssaultFront>();
			assaultFront.rb = front.AddComponent<Rigidbody>();
			// carried by the body, as its joint would
			assaultFront.rb.isKinematic = true;
			GE_AssaultBuggy assault = go.AddComponent<GE_AssaultBuggy>();
			assault.front = assaultFront;
			assault.rbFront = assaultFront.rb;
			buggy = assault;
		}
		else
		{
			buggy = go.AddComponent<MoonBuggy>();
		}
		buggy.rb = rb;
		Scene.Link(buggy);
		buggy.go_bcol_top.AddComponent<BoxCollider>();
		buggy.go_bcol_top.transform.localPosition = new Vector3(0, 0.8f, 0);

		Wheel(buggy.go_f_wheel, 1.2f, buggy.go_mod_fl_wheel, buggy.go_mod_fr_wheel);
		Wheel(buggy.go_r_wheel, -1.2f, buggy.go_mod_rl_wheel, buggy.go_mod_rr_wheel);
		if (isAssault) Wheel(((GE_AssaultBuggy)buggy).go_m_wheel, 0, ((GE_AssaultBuggy)buggy).go_mod_ml_wheel, ((GE_AssaultBuggy)buggy).go_mod_mr_wheel);
	}

	// a wheel, and its models seen on either side; they touch the ground with a sphere a hair smaller than the wheel, which holds the body up
	static void Wheel(GameObject go, float x, GameObject left, GameObject right)
	{
		go.transform.localPosition = new Vector3(x, -0.4f, 0);
		WheelCollider wheel = go.AddComponent<WheelCollider>();
		foreach (GameObject model in new GameObject[] { left, right })
		{
			model.transform.localPosition = go.transform.localPosition;
			model.AddComponent<SphereCollider>().radius = wheel.radius - 0.005f;
		}
	}
}
