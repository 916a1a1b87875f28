/*
 * Holds a plain data class, TMInfo, and the coin pickup component. Start first renames
 * gObj_-prefixed coins, then sets the value from the name (coin5 → 5, coin10 → 10, lsaMedal →
 * 1000), and marks a medal as collected when the stored flag for its zone is set. Update spins the
 * coin and moves it by vx/vy, which MathLib.deltaDecay reduces each frame.
 */
using System.Xml.Serialization;
using UnityEngine;



public class TMInfo{
	
	public int slot;
	
	public bool clamped;
	
	public Transform tmPrefab;
	
	public bool requireDefaultClampedCollider;
	
	public bool overrideProceduralCollidersAsInactive;

}


public class CollectableCoin : MonoBehaviour
{
	public float coinVal = 1;
	
	private float ry;
	
	public bool isCollected;
	
	public float vx;
	public float vy;

	void Start (){
		// Must run before the name checks below, which only match the short names.
		doNameFix ();

		if (gameObject.name == "coin5"){
			coinVal = 5;
		}
		
		if (gameObject.name == "coin10"){
			coinVal = 10;
		}

		if (gameObject.name == "lsaMedal"){
            coinVal = 1000;

			int currZone = 1;

			if (GameEngine.instance){
				currZone = GameEngine.instance.getZoneForX (transform.position.x);
			}

			bool[] collectedMedals = LocalStorage.coinsSpecial;

			// Zones are 1-based, so zone 1 reads flag index 0; without a GameEngine the zone stays
			// 1.
			if (collectedMedals[currZone-1]){
				isCollected = true;
			}

        }

		gameObject.layer = LayerMask.NameToLayer ("Ignore Raycast");
	}

	public void doNameFix(){
		if (gameObject.name == "gObj_coin1"){
			gameObject.name = "coin1";
		}
		
		if (gameObject.name == "gObj_coin5"){
			gameObject.name = "coin5";
		}
		
		if (gameObject.name == "gObj_coin10"){
			gameObject.name = "coin10";
		}
	}

	void Update ()
	{

		if(Time.timeScale == 0f) {
			return;
		}

		
		// spd counts 60 fps frames: 1 at 60 fps and about 2 at 30 fps, so the spin stays near 2
		// degrees per 1/60 s.
		float spd = Time.unscaledDeltaTime / 0.016666668f;
		spd *= Time.timeScale;

		
		//SPIN
		ry += 2.0f * spd;
		
		if (ry > 360){
			ry = 0;
		}
		
		transform.rotation = Quaternion.Euler (0,ry,0);

		if (vx != 0 || vy != 0){
			transform.position = new Vector3 (transform.position.x + vx,transform.position.y + vy,transform.position.z);
		}

		vx = MathLib.deltaDecay (vx,(0.9f),spd);
		vy = MathLib.deltaDecay (vy,(0.9f),spd);

	}
}
