using UnityEngine;
using Xunit;

// A run in scene 2 as the host builds it, from the start of a zone
static class GameLevel
{
	// the first frame, in which UiManager starts the engine (GameEngine.init)
	public static GameEngine Start(int zone)
	{
		GameStart.NewPrefsFile();
		Player.Reset();
		LocalStorage.zoneSelected = zone;
		LocalStorage.showedIntroHelp = true;
		Player.RegisterScene(2, GameScene.Build);
		Application.LoadLevel(2);
		Player.Frame();
		return GameEngine.instance;
	}

	// the buggy put at x, then the frame in which the engine lays the track around it
	public static void MoveBuggy(float x)
	{
		// The buggy goes one unit above the ground at x.
		GameEngine.instance.getMoonBuggy().transform.position = new Vector3(x, GameEngine.instance.getWorldHeightAtX(x) + 1f, 0f);
		Player.Frame();
	}
}

// The terrain height functions against the track pieces GameEngine lays, and the coins on them
public class TrackTests
{
	// around slot 16: a clamped slot (15), then a switch to low ripples (16) and back to smooth (19)
	[Fact]
	public void DeformedPiecesFollowTheWorldHeight()
	{
		GameEngine ge = GameLevel.Start(0);
		// Slots are 20 wide, so x 320 is the middle of slot 16.
		GameLevel.MoveBuggy(16 * 20);
		int deformed = 0;
		foreach (TrackMesh tm in Object.FindObjectsOfType(typeof(TrackMesh)))
		{
			// A piece's position is its centre, so its left edge is 10 back.
			float left = tm.transform.position.x - 10f;
			if (tm.isClamped)
			{
				// flat, at the height of its left edge
				Assert.Equal(ge.getWorldHeightAtX(left), ge.getWorldHeightAtX(left + 15f));
				continue;
			}
			MeshFilter mf = tm.GetComponentInChildren<MeshFilter>();
			// The prefab's shared mesh keeps the undeformed vertices in the same order, so
			// flat[i].y is each vertex's offset above the ground.
			Vector3[] flat = tm.prefabRef.GetComponentInChildren<MeshFilter>().sharedMesh.vertices;
			Vector3[] bent = mf.mesh.vertices;
			for (int i = 0; i < bent.Length; i++)
			{
				Vector3 p = mf.transform.TransformPoint(bent[i]);
				// Compared to 3 decimal places.
				Assert.Equal(ge.getWorldHeightAtX(p.x) + flat[i].y, p.y, 3);
			}
			deformed++;
		}
		// Slots 14 to 19 are laid, which is six pieces. Slot 15 is clamped, which leaves five.
		Assert.Equal(5, deformed);
	}

	[Fact]
	public void CollectedCoinAwardsByItsValueOnce()
	{
		GameEngine ge = GameLevel.Start(0);
		CollectableCoin[] coins = { Coin(ge.prefab_coin1, "coin1"), Coin(ge.prefab_coin5, "coin5"), Coin(ge.prefab_coin10, "coin10") };
		Player.Frame();
		// These are the coin counts each coin adds, by name. They are not the number in the name.
		int[] awards = { 5, 20, 50 };
		for (int i = 0; i < coins.Length; i++)
		{
			int before = UiManager.game.GetCoinCount();
			ge.collectCoin(coins[i]);
			// Collecting the same coin a second time must add nothing.
			ge.collectCoin(coins[i]);
			Assert.Equal(before + awards[i], UiManager.game.GetCoinCount());
		}
	}

	// a coin as the engine spawns it, named for its value, out of the buggy's way
	static CollectableCoin Coin(Transform prefab, string name)
	{
		// The coins are placed at x 500, away from where the buggy starts.
		Transform coin = (Transform)Object.Instantiate(prefab, new Vector3(500f, 50f, 0f), Quaternion.identity);
		coin.gameObject.name = name;
		return coin.GetComponent<CollectableCoin>();
	}
}
