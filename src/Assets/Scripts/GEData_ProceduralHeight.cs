/*
 * Builds one-dimensional terrain height profiles, one per terrain style, each a sum of sine waves.
 * Each style keeps three static parallel arrays (phase offset, frequency, amplitude). Its init
 * method fills them, and its getHeightAtX method returns the sum of amplitude × sin((x + offset) ×
 * frequency). An init must run before the matching getHeightAtX, which otherwise indexes null
 * arrays and throws. Each init first sets UnityEngine.Random.seed to a fixed value, so rerunning
 * it rebuilds the same profile.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class GEData_ProceduralHeight
{


	//TerrainHeight Functions
	private static float[] trackSin_smoothEasy;
	/// <summary>
	/// Frequencies; together with trackSin (phase offsets) and trackSinA (amplitudes) these form
	/// smoothEasy's parallel arrays, where index i describes one wave.
	/// </summary>
	private static float[] trackSinF_smoothEasy;
	private static float[] trackSinA_smoothEasy;
	/// <summary>
	/// Sets the length of all three smoothEasy arrays and the loop bound in both init and
	/// getHeightAtX.
	/// </summary>
	private static int numRandomizers_smoothEasy = 24;
	

	/// <summary>
	/// Every member is static, so an instance carries no state.
	/// </summary>
	public GEData_ProceduralHeight ()
	{


	}


	public static void init_smoothEasy () { 
	
	

		// The fixed seed makes the draws below repeat on every call. They come in loop order from
		// one shared stream, so adding or reordering a Range call shifts every later value.
		// Setting the seed also resets the sequence that other users of Unity's Random get
		// afterward.
		UnityEngine.Random.seed = 401;
		trackSin_smoothEasy = new float[numRandomizers_smoothEasy];
		trackSinF_smoothEasy = new float[numRandomizers_smoothEasy];
		trackSinA_smoothEasy = new float[numRandomizers_smoothEasy];
		// Top of the high-frequency range and divisor of highFadeFactor.
		float maxF = 0.61f;
		
		// Waves 0 and 1 have opposite, equal amplitudes and close frequencies. Their sum equals
		// 0.12·cos(0.825x)·sin(0.025x), a small ripple whose size swells and fades along x.
		trackSin_smoothEasy[0] = 0.0f;
		trackSinF_smoothEasy[0] = 0.85f;
		trackSinA_smoothEasy[0] = 0.06f;
		
		trackSin_smoothEasy[1] = 0.0f;
		trackSinF_smoothEasy[1] = 0.8f;
		trackSinA_smoothEasy[1] = -0.06f;
		
		
		// Wave 2 is the main long swell: random phase, frequency 0.18, amplitude 1.4.
		trackSin_smoothEasy[2] = UnityEngine.Random.Range(-100f,100f);
		trackSinF_smoothEasy[2] = 0.18f;
		trackSinA_smoothEasy[2] = 1.4f;


		for (int i = 3; i < numRandomizers_smoothEasy; i ++){
			trackSin_smoothEasy[i] = UnityEngine.Random.Range(-100f,100f);
			// Waves 3–10 get low frequencies, 0.01–0.04, which gives wavelengths of about 157–628
			// units. Waves 11–23 get frequencies from 0.15 to maxF.
			if (i < 11){
				trackSinF_smoothEasy[i] = UnityEngine.Random.Range (0.01f,0.04f);
			} else {
				trackSinF_smoothEasy[i] = UnityEngine.Random.Range (0.15f,maxF);
			}
			
			
			// The fade shrinks as frequency nears maxF: f = 0.305 gives 0.5, and its fourth power,
			// 0.0625, later scales the amplitude.
			float highFadeFactor = 1 - (trackSinF_smoothEasy[i]/maxF);
			
			
			if (highFadeFactor > 1.0f){
				highFadeFactor = 1.0f;
			}
			
			// Keeps the fade at 0.1 or more; with f ≥ 0.15 the fade is at most about 0.75.
			if (highFadeFactor < 0.1f){
				highFadeFactor = 0.1f;
			}
			
			// Wave 3 takes a positive amplitude between 0.5 and 1.77; waves 4–10 are given the
			// negated bounds.
			if (i < 11){
				if (i < 4){
					trackSinA_smoothEasy[i] = UnityEngine.Random.Range (0.5f,1.77f);
				} else {
					trackSinA_smoothEasy[i] = UnityEngine.Random.Range (-0.5f,-1.77f);
				}
			} else {
				// High-frequency waves get a random sign and a size scaled by fade⁴, so faster
				// waves are weaker. At f = 0.15 the scale is about 0.32, so |amplitude| ≤ 0.32.
				trackSinA_smoothEasy[i] = UnityEngine.Random.Range(-1.0f,1.0f) * ( (highFadeFactor*highFadeFactor*highFadeFactor*highFadeFactor) );
				
				// A magnitude under 0.25, negative or not, becomes +0.1. Since the scaled draw is
				// at most about 0.32, only draws between 0.25 and 0.32 in magnitude keep their own
				// value and sign.
				if ( Mathf.Abs(trackSinA_smoothEasy[i]) < 0.25f){
					trackSinA_smoothEasy[i] = 0.1f;
				}
			}
		}

	}



	/// <summary>
	/// Sums every smoothEasy wave at inX. Nothing clamps the result, which lies within ± the sum of
	/// |amplitudes|.
	/// </summary>
	public static float getHeightAtX_smoothEasy(float inX){
		float rVal = 0f;
		
		for (int i = 0; i < numRandomizers_smoothEasy; i ++){
			rVal += ( Mathf.Sin((inX + trackSin_smoothEasy[i]) * trackSinF_smoothEasy[i]) ) * trackSinA_smoothEasy[i];
		}
		
		return rVal;
	}
	
	
	
	

	/// <summary>
	/// mediumHills wave parameters, in the same offset/frequency/amplitude layout.
	/// </summary>
	private static float[] trackSin_mediumHills;
	private static float[] trackSinF_mediumHills;
	private static float[] trackSinA_mediumHills;
	private static int numRandomizers_mediumHills = 10;
	
	
	/// <summary>
	/// Waves 0–1 form a fixed pair like smoothEasy's, with 0.35 and −0.35. Waves 2–9 take a random
	/// phase, with frequency and amplitude set by index.
	/// </summary>
	public static void init_mediumHills () { 
		
		
		// Only the phase draw of each loop pass uses this seed, one draw per wave in index order.
		UnityEngine.Random.seed = 159;
		trackSin_mediumHills = new float[numRandomizers_mediumHills];
		trackSinF_mediumHills = new float[numRandomizers_mediumHills];
		trackSinA_mediumHills = new float[numRandomizers_mediumHills];
		
		trackSin_mediumHills[0] = 0.0f;
		trackSinF_mediumHills[0] = 0.45f;
		trackSinA_mediumHills[0] = 0.35f;
		
		trackSin_mediumHills[1] = 0.0f;
		trackSinF_mediumHills[1] = 0.48f;
		trackSinA_mediumHills[1] = -0.35f;
		
		
		
		for (int i = 2; i < numRandomizers_mediumHills; i ++){
			trackSin_mediumHills[i] = UnityEngine.Random.Range(-100f,100f);
			// Frequency rises linearly with index: i = 2 → 0.062, i = 9 → 0.251.
			trackSinF_mediumHills[i] = 0.008f + ( (float)i/(float)numRandomizers_mediumHills )*0.27f;
			// Amplitude falls linearly and turns negative after i ≈ 6.8: i = 2 → 1.34, i = 6 →
			// 0.22, i = 7 → −0.06, i = 9 → −0.62.
			trackSinA_mediumHills[i] = 1.9f - ( (float)i/(float)numRandomizers_mediumHills )*2.8f;
		}
		
	}
	
	/// <summary>
	/// The same summation as smoothEasy, over the ten mediumHills waves.
	/// </summary>
	public static float getHeightAtX_mediumHills(float inX){
		float rVal = 0f;
		
		for (int i = 0; i < numRandomizers_mediumHills; i ++){
			rVal += ( Mathf.Sin((inX + trackSin_mediumHills[i]) * trackSinF_mediumHills[i]) ) * trackSinA_mediumHills[i];
		}
		
		return rVal;
	}
	
	
	/// <summary>
	/// bigHills wave parameters, in the same layout.
	/// </summary>
	private static float[] trackSin_bigHills;
	private static float[] trackSinF_bigHills;
	private static float[] trackSinA_bigHills;
	private static int numRandomizers_bigHills = 10;
	
	
	/// <summary>
	/// Built like mediumHills, with a closer fixed pair (0.4/−0.4) and much larger amplitudes for
	/// the indexed waves.
	/// </summary>
	public static void init_bigHills () { 
		
		
		UnityEngine.Random.seed = 404;
		trackSin_bigHills = new float[numRandomizers_bigHills];
		trackSinF_bigHills = new float[numRandomizers_bigHills];
		trackSinA_bigHills = new float[numRandomizers_bigHills];
		
		trackSin_bigHills[0] = 0.0f;
		trackSinF_bigHills[0] = 0.75f;
		trackSinA_bigHills[0] = 0.4f;
		
		trackSin_bigHills[1] = 0.0f;
		trackSinF_bigHills[1] = 0.78f;
		trackSinA_bigHills[1] = -0.4f;
		
		
		
		for (int i = 2; i < numRandomizers_bigHills; i ++){
			trackSin_bigHills[i] = UnityEngine.Random.Range(-100f,100f);
			// i = 2 → 0.069 and i = 9 → 0.258, a little faster than mediumHills at each index.
			trackSinF_bigHills[i] = 0.015f + ( (float)i/(float)numRandomizers_bigHills )*0.27f;
			// Amplitudes stay positive: i = 2 → 4.16, i = 9 → 1.22.
			trackSinA_bigHills[i] = 5.0f - ( (float)i/(float)numRandomizers_bigHills )*4.2f;
		}
		
	}
	
	/// <summary>
	/// Sums the ten bigHills waves the same way.
	/// </summary>
	public static float getHeightAtX_bigHills(float inX){
		float rVal = 0f;
		
		for (int i = 0; i < numRandomizers_bigHills; i ++){
			rVal += ( Mathf.Sin((inX + trackSin_bigHills[i]) * trackSinF_bigHills[i]) ) * trackSinA_bigHills[i];
		}
		
		return rVal;
	}
	
	
	
	
	//trackupdate_highRollers
	
	private static float[] trackSin_highRollers;
	/// <summary>
	/// highRollers parameters. Every value is a literal, and two loops in init rescale them.
	/// </summary>
	private static float[] trackSinF_highRollers;
	private static float[] trackSinA_highRollers;
	/// <summary>
	/// The fixed assignments fill indices 0–11, so this count must stay at least 12.
	/// </summary>
	private static int numRandomizers_highRollers = 12;
	
	public static void init_highRollers () { 
		
		
		UnityEngine.Random.seed = 151;
		trackSin_highRollers = new float[numRandomizers_highRollers];
		trackSinF_highRollers = new float[numRandomizers_highRollers];
		trackSinA_highRollers = new float[numRandomizers_highRollers];
		
		// Waves come in pairs that share a phase offset and have opposite-sign amplitudes; the
		// literals are not the final values.
		trackSin_highRollers[0] = 0.0f;
		trackSinF_highRollers[0] = 0.15f;
		trackSinA_highRollers[0] = 1.0f;
		
		trackSin_highRollers[1] = 0.0f;
		trackSinF_highRollers[1] = 0.1f;
		trackSinA_highRollers[1] = -1.3f;

		
		trackSin_highRollers[2] = 2.0f;
		trackSinF_highRollers[2] = 0.14f;
		trackSinA_highRollers[2] = 2.0f;
		
		trackSin_highRollers[3] = 2.0f;
		trackSinF_highRollers[3] = 0.11f;
		trackSinA_highRollers[3] = -2.5f;
		
		
		trackSin_highRollers[4] = 4.0f;
		trackSinF_highRollers[4] = 0.13f;
		trackSinA_highRollers[4] = 2.7f;
		
		trackSin_highRollers[5] = 4.0f;
		trackSinF_highRollers[5] = 0.12f;
		trackSinA_highRollers[5] = -3.1f;
		
		
		trackSin_highRollers[6] = 6.0f;
		trackSinF_highRollers[6] = 0.12f;
		trackSinA_highRollers[6] = 3.3f;
		
		trackSin_highRollers[7] = 6.0f;
		trackSinF_highRollers[7] = 0.13f;
		trackSinA_highRollers[7] = -2.8f;
		
		
		trackSin_highRollers[8] = 8.0f;
		trackSinF_highRollers[8] = 0.11f;
		trackSinA_highRollers[8] = 5.0f;
		
		trackSin_highRollers[9] = 8.0f;
		trackSinF_highRollers[9] = 0.14f;
		trackSinA_highRollers[9] = -2.3f;		
		
		trackSin_highRollers[10] = 0.0f;
		trackSinF_highRollers[10] = 0.8f;
		trackSinA_highRollers[10] = 0.25f;
		
		trackSin_highRollers[11] = 0.0f;
		trackSinF_highRollers[11] = 0.99f;
		trackSinA_highRollers[11] = -0.25f;
		
		
		// The first ten waves get frequency × 0.39 and amplitude × 4.5; wave 8 goes from 0.11/5.0
		// to 0.0429/22.5.
		for (int i = 0; i < 10; i ++){
			trackSinF_highRollers[i] *= 0.39f;
			trackSinA_highRollers[i] *= 4.5f;
		}
		
		// The last two waves stay faster and small: wave 10 ends at frequency 0.376 and amplitude
		// 0.675.
		for (int i = 10; i < numRandomizers_highRollers; i ++){
			trackSinF_highRollers[i] *= 0.47f;
			trackSinA_highRollers[i] *= 2.7f;
		}
		
	}
	
	/// <summary>
	/// Sums the twelve rescaled highRollers waves.
	/// </summary>
	public static float getHeightAtX_highRollers(float inX){
		float rVal = 0f;
		
		for (int i = 0; i < numRandomizers_highRollers; i ++){
			rVal += ( Mathf.Sin((inX + trackSin_highRollers[i]) * trackSinF_highRollers[i]) ) * trackSinA_highRollers[i];
		}
		
		return rVal;
	}
	
	
	
	
	
	
	//trackupdate_lowRipples
	
	private static float[] trackSin_lowRipples;
	/// <summary>
	/// lowRipples parameters; all are literals, rescaled at the end of init.
	/// </summary>
	private static float[] trackSinF_lowRipples;
	private static float[] trackSinA_lowRipples;
	private static int numRandomizers_lowRipples = 14;
	
	public static void init_lowRipples () { 
		
		
		// The same seed as highRollers.
		UnityEngine.Random.seed = 151;
		trackSin_lowRipples = new float[numRandomizers_lowRipples];
		trackSinF_lowRipples = new float[numRandomizers_lowRipples];
		trackSinA_lowRipples = new float[numRandomizers_lowRipples];
		
		trackSin_lowRipples[0] = 0.0f;
		trackSinF_lowRipples[0] = 0.45f;
		trackSinA_lowRipples[0] = 1.4f;
		
		trackSin_lowRipples[1] = 0.0f;
		trackSinF_lowRipples[1] = 0.46f;
		trackSinA_lowRipples[1] = -1.6f;
		
		
		trackSin_lowRipples[2] = 20.0f;
		trackSinF_lowRipples[2] = 0.34f;
		trackSinA_lowRipples[2] = 1.4f;
		
		trackSin_lowRipples[3] = 20.0f;
		trackSinF_lowRipples[3] = 0.35f;
		trackSinA_lowRipples[3] = -1.9f;
		
		
		trackSin_lowRipples[4] = 40.0f;
		trackSinF_lowRipples[4] = 0.23f;
		trackSinA_lowRipples[4] = 2.1f;
		
		trackSin_lowRipples[5] = 40.0f;
		trackSinF_lowRipples[5] = 0.22f;
		trackSinA_lowRipples[5] = -1.5f;
		
		
		trackSin_lowRipples[6] = 60.0f;
		trackSinF_lowRipples[6] = 0.22f;
		trackSinA_lowRipples[6] = 1.7f;
		
		trackSin_lowRipples[7] = 60.0f;
		trackSinF_lowRipples[7] = 0.23f;
		trackSinA_lowRipples[7] = -1.8f;
		
		
		trackSin_lowRipples[8] = 80.0f;
		trackSinF_lowRipples[8] = 0.21f;
		trackSinA_lowRipples[8] = 5.0f;
		
		trackSin_lowRipples[9] = 80.0f;
		trackSinF_lowRipples[9] = 0.20f;
		trackSinA_lowRipples[9] = -3.3f;		
		
		
		trackSin_lowRipples[10] = 0.0f;
		trackSinF_lowRipples[10] = 1.9f;
		trackSinA_lowRipples[10] = 0.65f;
		
		trackSin_lowRipples[11] = 0.0f;
		trackSinF_lowRipples[11] = 2.35f;
		trackSinA_lowRipples[11] = -0.65f;
		
		trackSin_lowRipples[12] = 50.0f;
		trackSinF_lowRipples[12] = 1.3f;
		trackSinA_lowRipples[12] = 0.33f;
		
		trackSin_lowRipples[13] = 50.0f;
		trackSinF_lowRipples[13] = 1.94f;
		trackSinA_lowRipples[13] = -0.33f;
		
		
		// Shifts every phase by −755 and scales frequency by 0.31 and amplitude by 0.5. Wave 8
		// ends at offset −675, frequency 0.0651 and amplitude 2.5.
		for (int i = 0; i < numRandomizers_lowRipples; i ++){
			trackSin_lowRipples[i] += -755f;
			trackSinF_lowRipples[i] *= 0.31f;
			trackSinA_lowRipples[i] *= 0.5f;
		}
		
	}
	
	/// <summary>
	/// Sums the fourteen lowRipples waves.
	/// </summary>
	public static float getHeightAtX_lowRipples(float inX){
		float rVal = 0f;
		
		for (int i = 0; i < numRandomizers_lowRipples; i ++){
			rVal += ( Mathf.Sin((inX + trackSin_lowRipples[i]) * trackSinF_lowRipples[i]) ) * trackSinA_lowRipples[i];
		}
		
		return rVal;
	}
	
	
	
	//trackupdate_hellaMountains
	
	private static float[] trackSin_hellaMountains;
	/// <summary>
	/// hellaMountains parameters, with literal values rescaled at the end of init.
	/// </summary>
	private static float[] trackSinF_hellaMountains;
	private static float[] trackSinA_hellaMountains;
	private static int numRandomizers_hellaMountains = 14;
	
	public static void init_hellaMountains () { 
		
		
		UnityEngine.Random.seed = 151;
		trackSin_hellaMountains = new float[numRandomizers_hellaMountains];
		trackSinF_hellaMountains = new float[numRandomizers_hellaMountains];
		trackSinA_hellaMountains = new float[numRandomizers_hellaMountains];
		
		trackSin_hellaMountains[0] = 0.0f;
		trackSinF_hellaMountains[0] = 0.2f;
		trackSinA_hellaMountains[0] = 1.0f;
		
		trackSin_hellaMountains[1] = 0.0f;
		trackSinF_hellaMountains[1] = 0.25f;
		trackSinA_hellaMountains[1] = -5.0f;
		
		
		trackSin_hellaMountains[2] = 3.0f;
		trackSinF_hellaMountains[2] = 0.30f;
		trackSinA_hellaMountains[2] = 2.0f;
		
		trackSin_hellaMountains[3] = 20.0f;
		trackSinF_hellaMountains[3] = 0.35f;
		trackSinA_hellaMountains[3] = -4.0f;
		
		
		trackSin_hellaMountains[4] = 3.0f;
		trackSinF_hellaMountains[4] = 0.4f;
		trackSinA_hellaMountains[4] = 3f;
		
		trackSin_hellaMountains[5] = 40.0f;
		trackSinF_hellaMountains[5] = 0.45f;
		trackSinA_hellaMountains[5] = -3.0f;
		
		
		trackSin_hellaMountains[6] = 9.0f;
		trackSinF_hellaMountains[6] = 0.5f;
		trackSinA_hellaMountains[6] = 4.0f;
		
		trackSin_hellaMountains[7] = 60.0f;
		trackSinF_hellaMountains[7] = 0.55f;
		trackSinA_hellaMountains[7] = -2.0f;
		
		
		trackSin_hellaMountains[8] = 12.0f;
		trackSinF_hellaMountains[8] = 0.6f;
		trackSinA_hellaMountains[8] = 5.0f;
		
		trackSin_hellaMountains[9] = 15.0f;
		trackSinF_hellaMountains[9] = 0.65f;
		trackSinA_hellaMountains[9] = -1.0f;		
		
		
		trackSin_hellaMountains[10] = 0.0f;
		trackSinF_hellaMountains[10] = 0.8f;
		trackSinA_hellaMountains[10] = 0.96f;
		
		trackSin_hellaMountains[11] = 0.0f;
		trackSinF_hellaMountains[11] = 1.34f;
		trackSinA_hellaMountains[11] = -0.66f;
		
		trackSin_hellaMountains[12] = 0.0f;
		trackSinF_hellaMountains[12] = 0.8f;
		trackSinA_hellaMountains[12] = 0.49f;
		
		trackSin_hellaMountains[13] = 0.0f;
		trackSinF_hellaMountains[13] = 1.14f;
		trackSinA_hellaMountains[13] = -0.59f;
		
		
		// The first ten waves get offset +555, frequency × 0.15 and amplitude × 1.25; wave 1
		// becomes 0.0375 and −6.25.
		for (int i = 0; i < 10; i ++){
			trackSin_hellaMountains[i] += 555f;
			trackSinF_hellaMountains[i] *= 0.15f;
			trackSinA_hellaMountains[i] *= 1.25f;
		}
		
		// The last four get offset +555, frequency × 0.27 and amplitude × 0.5; wave 11 becomes
		// 0.3618 and −0.33.
		for (int i = 10; i < numRandomizers_hellaMountains; i ++){
			trackSin_hellaMountains[i] += 555f;
			trackSinF_hellaMountains[i] *= 0.27f;
			trackSinA_hellaMountains[i] *= 0.5f;
		}
		
	}
	
	/// <summary>
	/// Sums the fourteen hellaMountains waves.
	/// </summary>
	public static float getHeightAtX_hellaMountains(float inX){
		float rVal = 0f;
		
		for (int i = 0; i < numRandomizers_hellaMountains; i ++){
			rVal += ( Mathf.Sin((inX + trackSin_hellaMountains[i]) * trackSinF_hellaMountains[i]) ) * trackSinA_hellaMountains[i];
		}
		
		return rVal;
	}
	
	
	
	
	
	//trackupdate_steepDownhill
	
	private static float[] trackSin_steepDownhill;
	/// <summary>
	/// steepDownhill parameters, with literal values rescaled at the end of init.
	/// </summary>
	private static float[] trackSinF_steepDownhill;
	private static float[] trackSinA_steepDownhill;
	private static int numRandomizers_steepDownhill = 14;
	
	public static void init_steepDownhill () { 
		
		
		UnityEngine.Random.seed = 151;
		trackSin_steepDownhill = new float[numRandomizers_steepDownhill];
		trackSinF_steepDownhill = new float[numRandomizers_steepDownhill];
		trackSinA_steepDownhill = new float[numRandomizers_steepDownhill];
		
		trackSin_steepDownhill[0] = 0.0f;
		trackSinF_steepDownhill[0] = 0.35f;
		trackSinA_steepDownhill[0] = 1.0f;
		
		trackSin_steepDownhill[1] = 0.0f;
		trackSinF_steepDownhill[1] = 0.36f;
		trackSinA_steepDownhill[1] = -1.3f;
		
		
		trackSin_steepDownhill[2] = 20.0f;
		trackSinF_steepDownhill[2] = 0.14f;
		trackSinA_steepDownhill[2] = 2.0f;
		
		trackSin_steepDownhill[3] = 20.0f;
		trackSinF_steepDownhill[3] = 0.15f;
		trackSinA_steepDownhill[3] = -2.5f;
		
		
		trackSin_steepDownhill[4] = 40.0f;
		trackSinF_steepDownhill[4] = 0.13f;
		trackSinA_steepDownhill[4] = 2.7f;
		
		trackSin_steepDownhill[5] = 40.0f;
		trackSinF_steepDownhill[5] = 0.12f;
		trackSinA_steepDownhill[5] = -3.1f;
		
		
		trackSin_steepDownhill[6] = 60.0f;
		trackSinF_steepDownhill[6] = 0.12f;
		trackSinA_steepDownhill[6] = 3.3f;
		
		trackSin_steepDownhill[7] = 60.0f;
		trackSinF_steepDownhill[7] = 0.13f;
		trackSinA_steepDownhill[7] = -2.8f;
		
		
		trackSin_steepDownhill[8] = 80.0f;
		trackSinF_steepDownhill[8] = 0.11f;
		trackSinA_steepDownhill[8] = 5.0f;
		
		trackSin_steepDownhill[9] = 80.0f;
		trackSinF_steepDownhill[9] = 0.12f;
		trackSinA_steepDownhill[9] = -2.3f;		
		
		
		trackSin_steepDownhill[10] = 0.0f;
		trackSinF_steepDownhill[10] = 0.8f;
		trackSinA_steepDownhill[10] = 0.66f;
		
		trackSin_steepDownhill[11] = 0.0f;
		trackSinF_steepDownhill[11] = 1.34f;
		trackSinA_steepDownhill[11] = -0.56f;
		
		trackSin_steepDownhill[12] = 0.0f;
		trackSinF_steepDownhill[12] = 0.8f;
		trackSinA_steepDownhill[12] = 0.29f;
		
		trackSin_steepDownhill[13] = 0.0f;
		trackSinF_steepDownhill[13] = 1.14f;
		trackSinA_steepDownhill[13] = -0.29f;
		
		
		// Every wave gets offset +100, frequency × 0.31 and amplitude × 0.5; wave 8 ends at offset
		// 180, frequency 0.0341 and amplitude 2.5.
		for (int i = 0; i < numRandomizers_steepDownhill; i ++){
			trackSin_steepDownhill[i] += 100f;
			trackSinF_steepDownhill[i] *= 0.31f;
			trackSinA_steepDownhill[i] *= 0.5f;
		}
		
	}
	
	public static float getHeightAtX_steepDownhill(float inX){
		float rVal = 0f;
		
		for (int i = 0; i < numRandomizers_steepDownhill; i ++){
			rVal += ( Mathf.Sin((inX + trackSin_steepDownhill[i]) * trackSinF_steepDownhill[i]) ) * trackSinA_steepDownhill[i];
		}
		
		// Adds a slope of −0.5 per unit x under the waves, so height keeps falling. At x = 100 the
		// slope alone gives −50, while the waves stay within ±13.9.
		return -inX * 0.5f + rVal;
	}

}
