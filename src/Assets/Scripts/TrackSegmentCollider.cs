using UnityEngine;


//a solid piece of track, laid along the slope by GameEngine; the top of its box passes through its origin
public class TrackSegmentCollider : MonoBehaviour
{
	private BoxCollider box;
	
	public void initCollider( float width )
	{
		box = gameObject.AddComponent<BoxCollider>();
		// With height 1, a center of -0.5 puts the top face at y 0.
		box.center = new Vector3( 0f , -0.5f , 0f );
		box.size = new Vector3( width , 1f , 4f );
	}
	
	/// <summary>
	/// Call only after initCollider, which creates box.
	/// </summary>
	public void resizeToLength( float length )
	{
		box.size = new Vector3( length , box.size.y , box.size.z );
	}
}
