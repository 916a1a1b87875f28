using System;

/// <summary>
/// Hero coins paid for distance and stunts
/// No amounts are given in the texts: these are plain round ones
/// </summary>
public class GameEconomy
{
	// paid for airtime, big airtime and suborbital (gStuntAirTime0..2)
	private static int[] airTimeCoins = new int[] { 25, 50, 100 };

	public static int getCoinsForDistance(float metres)
	{
		// Distance is floored: 12.9 m pays 12, and a negative distance pays a negative amount.
		return (int)Math.Floor(metres);
	}

	public static int getCoinsForWheelie()
	{
		return 50;
	}

	/// <summary>
	/// 0: airtime, 1: big airtime (2 s), 2: suborbital (4 s)
	/// </summary>
	public static int getIndexForAirTime(float seconds)
	{
		// The bounds are inclusive. 2.0 s and 3.99 s pay 50 and 4.0 s pays 100; anything under 2
		// s, including 0 or a negative time, pays 25.
		if (seconds >= 4f) return 2;
		if (seconds >= 2f) return 1;
		return 0;
	}

	public static int getCoinsForAirTime(float seconds)
	{
		return airTimeCoins[getIndexForAirTime(seconds)];
	}

	/// <summary>
	/// flips: the flips in a row in this jump
	/// </summary>
	public static int getCoinsForFlip(int flips)
	{
		// Pay is linear: 3 flips pay 300 and 0 pays nothing. A negative count pays a negative
		// amount.
		return flips * 100;
	}

	public static int getCoinsForBackflip(int flips)
	{
		return flips * 100;
	}
}
