using System.Collections;
using UnityEngine;

/// <summary>
/// Waits for coroutines that go on while the game is paused (Time.timeScale = 0)
/// </summary>
public class CoroutineTools
{
	/// <summary>
	/// waits so many seconds of real time
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float seconds)
	{
		float tEnd = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < tEnd)
		{
			yield return null;
		}
	}
}
