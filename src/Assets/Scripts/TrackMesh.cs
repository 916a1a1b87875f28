using System.Collections.Generic;
using UnityEngine;


//one slot of track: sits on the root of every track prefab, GameEngine places it and tells it its terrain
public class TrackMesh : MonoBehaviour
{
	public delegate float d_getDeformationHeight( float x );
	
	//set by GameEngine when the piece is placed at its slot
	public d_getDeformationHeight heightMethod;
	public int slot;
	public float baseVertexOffset;
	public float translationOffset;
	public float heightAlgorithmOffsetX;
	public float approxHeight;
	public float segWidth = 20f;
	public Transform prefabRef;
	
	//neighbour info for the entrance and exit of the piece
	public float prevNeighborHeight;
	public float nextNeighborHeight;
	public bool prevNeighborIsClamped;
	public bool nextNeighborIsClamped;
	public bool prevNeighborColliderOverride;
	public bool nextNeighborColliderOverride;
	
	public bool isClamped;
	public bool hasZoneGate;
	public bool hasRoof;
	public bool refuelGiven;
	
	//set on the prefab
	public bool hasMegaDish;
	public bool hasBigDish;
	public Transform revivalPoint;
	
	//camera adjustments while the buggy is over this piece
	public float camAdjustX;
	public float camAdjustY;
	public float camAdjustZ;
	public float camAdjustRY;
	
	public Transform roofPieceA;
	public Transform roofPieceB;
	
	//length of the entrance and exit colliders of a clamped piece
	private float bridgeWidth = 2f;
	
	private Vector3[] baseVertices;
	private List<CollectableCoin> coins = new List<CollectableCoin>();
	private List<GameObject> subObjects = new List<GameObject>();
	
	
	//bend the mesh so its top follows the terrain of this slot (the same height as getWorldHeightAtX)
	public void deformAlongTrack()
	{
		MeshFilter mf = GetComponentInChildren<MeshFilter>();
		Mesh mesh = mf.mesh;
		// Cached only once, so every later call bends the undeformed shape again instead of
		// stacking heights on top of an earlier deform.
		if (baseVertices == null) baseVertices = mesh.vertices;
		
		float left = transform.position.x - segWidth/2;
		float right = transform.position.x + segWidth/2;
		Vector3[] verts = new Vector3[baseVertices.Length];
		for (int i = 0; i < verts.Length; i++)
		{
			// Heights are sampled at the vertex's world x, so the mesh child's own offset and
			// scale are included.
			float worldX = mf.transform.TransformPoint( baseVertices[i] ).x;
			
			//past an edge next to a flat piece or one with its own colliders, hold the height of that edge
			if (worldX < left && (prevNeighborIsClamped || prevNeighborColliderOverride)) worldX = left;
			if (worldX > right && (nextNeighborIsClamped || nextNeighborColliderOverride)) worldX = right;
			
			verts[i] = baseVertices[i];
			// Example: a height of 3, baseVertexOffset 1 and translationOffset 2 raise the vertex
			// by 2.
			verts[i].y += heightMethod( worldX + heightAlgorithmOffsetX ) + baseVertexOffset - translationOffset;
		}
		mesh.vertices = verts;
	}
	public void adjustColors()
	{
		//clamped pieces are not deformed, they keep the look of their prefab
	}
	
	
	//-- colliders of clamped pieces
	public void setClampedStraightCollider( float width , float height )
	{
		keep( GameEngine.instance.createStaticClampedTrackSegAtX( transform.position.x , width , height ).gameObject );
	}
	//short entrance and exit colliders at the edges, from the flat top down (or up) to the ground where they start
	public void setBridgingColliders( float width , float height )
	{
		GameEngine ge = GameEngine.instance;
		float left = transform.position.x - width/2;
		float right = transform.position.x + width/2;
		// Example: at x 100 with width 20, the entrance runs from the ground at 88 up to the flat
		// top at 90.
		addBridge( left - bridgeWidth , ge.getWorldHeightAtX( left - bridgeWidth ) , left , height );
		addBridge( right , height , right + bridgeWidth , ge.getWorldHeightAtX( right + bridgeWidth ) );
	}
	private void addBridge( float x1 , float y1 , float x2 , float y2 )
	{
		// Starts centred between the two ends with zero width, then is tilted to their slope and
		// stretched to their distance. For (88,5) to (90,7) that gives a centre of (89,6), 45
		// degrees and about 2.83 long.
		TrackSegmentCollider seg = GameEngine.instance.createStaticClampedTrackSegAtX( (x1+x2)/2 , 0f , (y1+y2)/2 );
		seg.transform.rotation = Quaternion.Euler( 0f , 0f , MathLib.radiansToDegrees( MathLib.getRadians( x1 , y1 , x2 , y2 ) ) );
		seg.resizeToLength( MathLib.getDistance( x1 , y1 , x2 , y2 ) );
		keep( seg.gameObject );
	}
	
	
	//-- coins, they despawn with the piece
	public void addCoin( CollectableCoin coin , bool spawned )
	{
		coins.Add( coin );
	}
	public void transferChildCoinsToSpawnedArray()
	{
		foreach (CollectableCoin coin in GetComponentsInChildren<CollectableCoin>())
		{
			addCoin( coin , true );
		}
	}
	public void clearCoins()
	{
		foreach (CollectableCoin coin in coins)
		{
			// Skips coins that are already destroyed, for example ones that were collected.
			if (coin) Destroy( coin.gameObject );
		}
		coins.Clear();
	}
	public void destroySubObjects()
	{
		clearCoins();
		foreach (GameObject g in subObjects)
		{
			if (g) Destroy( g );
		}
		subObjects.Clear();
	}
	
	
	//-- gates, billboards, roofs and effects from the engine's prefabs
	public void addZoneGate( float x , float y , int zone )
	{
		GameEngine ge = GameEngine.instance;
		Transform[] gates = { ge.prefab_zoneGate , ge.prefab_zoneGate_01 , ge.prefab_zoneGate_02 , ge.prefab_zoneGate_03 , ge.prefab_zoneGate_04 ,
			ge.prefab_zoneGate_05 , ge.prefab_zoneGate_06 , ge.prefab_zoneGate_07 , ge.prefab_zoneGate_08 , ge.prefab_zoneGate_09 };
		// zone must be 0 to 9; any other value throws.
		spawn( gates[zone] , new Vector3( x , y , transform.position.z ) );
		hasZoneGate = true;
	}
	public void doZoneFX()
	{
		spawn( GameEngine.instance.fx_zonePass , new Vector3( transform.position.x - segWidth/2 , transform.position.y , transform.position.z ) );
	}
	public void addRefuelGate( int performance )
	{
		GameEngine ge = GameEngine.instance;
		Transform gate = ge.prefab_oxygenGateFlatBottom;
		// Any value other than HIGH_PERFORMANCE gets the flat-bottom gate.
		if (performance == GameEngine.HIGH_PERFORMANCE) gate = ge.prefab_oxygenGate;
		spawn( gate , new Vector3( transform.position.x , ge.getWorldHeightAtX( transform.position.x ) , transform.position.z ) );
	}
	public void addBillboard( int id )
	{
		GameEngine ge = GameEngine.instance;
		Transform[] boards = { ge.prefab_scenery_billbaordA , ge.prefab_scenery_billbaordB , ge.prefab_scenery_billbaordC };
		float x = transform.position.x;
		//floating above the ground, behind the track
		GameObject board = spawn( boards[id % 3] , new Vector3( x , ge.getWorldHeightAtX( x ) + 12f , 30f ) );
		board.GetComponent<GE_FloatingBillboard>().boardID = id;
	}
	public void addRoof()
	{
		GameEngine ge = GameEngine.instance;
		// The two roof halves sit at the quarter points, so with segWidth 20 at x 100 they stand
		// at 95 and 105, each on its own ground height.
		float xA = transform.position.x - segWidth/4;
		float xB = transform.position.x + segWidth/4;
		roofPieceA = spawn( ge.prefab_roofA , new Vector3( xA , ge.getWorldHeightAtX( xA ) , transform.position.z ) ).transform;
		roofPieceB = spawn( ge.prefab_roofB , new Vector3( xB , ge.getWorldHeightAtX( xB ) , transform.position.z ) ).transform;
		hasRoof = true;
	}
	
	private GameObject spawn( Transform prefab , Vector3 pos )
	{
		Transform t = (Transform)Instantiate( prefab , pos , Quaternion.identity );
		keep( t.gameObject );
		return t.gameObject;
	}
	//sub objects go with the piece, and are removed by destroySubObjects
	private void keep( GameObject g )
	{
		// Parented so the object moves with the piece. The list lets destroySubObjects remove it
		// while the piece itself is kept.
		g.transform.parent = transform;
		subObjects.Add( g );
	}
}
