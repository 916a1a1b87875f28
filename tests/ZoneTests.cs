using UnityEngine;
using Xunit;

// The zones GameEngine.init lays out: zone 1 from slot 0, then zones of 62, 70, 77... slots, each with a gate at its first slot
public class ZoneTests
{
	[Fact]
	public void RunStartsAtTheSelectedZoneBetweenItsGates()
	{
		GameEngine ge = GameLevel.Start(2);
		// zone 3 starts at slot 62 + 70, its left edge half a slot back
		float start = 132 * 20f;
		Assert.Equal(2, ge.getZoneForX(start - 10.5f));
		Assert.Equal(3, ge.getZoneForX(start - 9.5f));
		// The buggy starts 4.25 before the slot's centre, checked to 1 decimal.
		Assert.Equal(start - 4.25f, ge.getMoonBuggy().transform.position.x, 1);

		GameLevel.MoveBuggy(start);
		// Of the laid pieces, only slot 132 carries a gate.
		Assert.Equal(new int[] { 132 }, Slots(typeof(GE_ZoneGate)));
	}

	[Fact]
	public void RefuelGatesStandOnTheStationSlots()
	{
		GameEngine ge = GameLevel.Start(0);
		// stations at slots 12 and 22; the track is laid two slots behind the buggy to three ahead
		GameLevel.MoveBuggy(11 * 20);
		Assert.Equal(new int[] { 12 }, Slots(typeof(GE_RefuelGate)));
		GameLevel.MoveBuggy(21 * 20);
		Assert.Equal(new int[] { 22 }, Slots(typeof(GE_RefuelGate)));
	}

	// the slots of the pieces that carry such an object
	static int[] Slots(System.Type type)
	{
		System.Collections.Generic.List<int> slots = new System.Collections.Generic.List<int>();
		foreach (Component c in Object.FindObjectsOfType(type))
		{
			// Each carrier object is a direct child of its TrackMesh piece.
			slots.Add(c.transform.parent.GetComponent<TrackMesh>().slot);
		}
		return slots.ToArray();
	}
}
