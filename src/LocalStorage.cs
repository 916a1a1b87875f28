/*
 * Stores and reads all persistent game settings and progress through Unity PlayerPrefs, as static
 * members with no instance state. The generic setVal and getVal pair lowercases its keys and
 * handles only int, bool and string, storing bools as 1 or 0. The named properties mostly call
 * PlayerPrefs directly with their own mixed-case keys. Each getter returns a default when its key
 * is absent. Missions reads and writes the mission slots here, and Mission sets
 * missionWackyExplodeUsed.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Class to manage all request coming from the game and store/retrive values
/// As all values are stored locally cool
/// </summary>
public class LocalStorage
{
	
	/// <summary>
	/// Has no body; nothing needs preparing first, because every getter falls back to a default
	/// when its key is absent.
	/// </summary>
	public static void Init()
	{
	}
	
	#region Editor Function
	/// <summary>
	/// Flushes pending PlayerPrefs writes to persistent storage; none of the setters below call
	/// this themselves.
	/// </summary>
	public static void Save()
	{	
			PlayerPrefs.Save();
	}
	
	public static void Reset()
	{
		Debug.Log("RESET COOKIE!!!!");
		
		// Removes every PlayerPrefs key, not only the ones named here. Afterwards each getter
		// returns its default: currentMissionA, B and C go back to 0, 1 and 2, and coinsTotal is
		// seeded again on its next read.
		PlayerPrefs.DeleteAll();
	}
	#endregion
	
	
	
	#region PlayerPrefs Communicator functions
	
	///
	/// Generic function to store any data on the storage
	/// 
	public static void setVal<T>(string id, T val)
	{
		// Keys are lowercased, so "coinsSpecial3" is stored as "coinsspecial3". Properties that
		// call PlayerPrefs directly keep their mixed-case key, so the same name written here and
		// through such a property ends up in two separate entries.
		id = id.ToLower();
		
        // The branch is chosen by the static type T, not by the runtime value. Any T other than
        // int, bool or string writes nothing and raises no error.
        if (typeof(T) == typeof(int))
        {
			PlayerPrefs.SetInt(id, Convert.ToInt32(val));
        }
		else if (typeof(T) == typeof(bool))
        {
			// Bools use the same 1 or 0 int encoding as the direct properties below.
			int valInt = Convert.ToBoolean(val) ? 1 : 0;
			PlayerPrefs.SetInt(id, valInt);
        }
		else if (typeof(T) == typeof(string))
        {
			PlayerPrefs.SetString(id, Convert.ToString(val));
        }
	}

    ///
	/// Generic function to load any data from the storage
	/// 
	/// Can not handle float
	public static T getVal<T>(string id, T defaultVal)
	{	
		// Uses the same lowercasing as setVal, so a key written through setVal must also be read
		// through getVal.
		id = id.ToLower();
		
		// The default is returned when the key is absent, and also when T is not int, bool or
		// string even if the key exists.
		if (PlayerPrefs.HasKey(id))
        {
        if (typeof(T) == typeof(int))
        {
			// The typeof checks guarantee that ChangeType yields a T, so the cast cannot fail.
			return (T)Convert.ChangeType(PlayerPrefs.GetInt(id), typeof(T));
        }
		else if (typeof(T) == typeof(bool))
        {
			// Only a stored 1 reads as true; any other int, such as 2, reads as false.
			return (T)Convert.ChangeType(PlayerPrefs.GetInt(id)==1? true: false, typeof(T));
        }
		else if (typeof(T) == typeof(string))
        {
			return (T)Convert.ChangeType(PlayerPrefs.GetString(id), typeof(T));
        }
		}
		return defaultVal;
	}
	#endregion
	
	#region Setter Getter
	/// <summary>
	/// played once before
	/// </summary>
	public static bool playedOnceBefore
	{
		get
		{
			// The bool properties below repeat this pattern: HasKey guards the read so an absent
			// key yields false, and the setter writes 1 or 0.
			if (PlayerPrefs.HasKey("playedOnceBefore"))
			{
				return PlayerPrefs.GetInt("playedOnceBefore") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("playedOnceBefore", value? 1: 0);
		}
	}
	
	/// <summary>
	/// pressed Start Action
	/// </summary>
	public static bool analyticsPressedStart
	{
		get
		{
			if (PlayerPrefs.HasKey("analyticsPressedStart"))
			{
				return PlayerPrefs.GetInt("analyticsPressedStart") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("analyticsPressedStart", value? 1: 0);
		}
	}
	
	
	/// <summary>
	/// Facebook like pressed
	/// </summary>
	public static bool facebookLiked
	{
		get
		{
			if (PlayerPrefs.HasKey("facebookLiked"))
			{
				return PlayerPrefs.GetInt("facebookLiked") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("facebookLiked", value? 1: 0);
		}
	}
	
	
	/// <summary>
	/// played once story
	/// </summary>
	public static bool showedStory
	{
		get
		{
			if (PlayerPrefs.HasKey("showedStory"))
			{
				return PlayerPrefs.GetInt("showedStory") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("showedStory", value? 1: 0);
		}
	}

    /// <summary>
	/// played game once and saw the tutorial
	/// </summary>
	public static bool showedIntroHelp
	{
		get
		{
			if (PlayerPrefs.HasKey("showedIntroHelp"))
			{
				return PlayerPrefs.GetInt("showedIntroHelp") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("showedIntroHelp", value? 1: 0);
		}
	}

	/// <summary>
	/// Shared the product on facebook
	/// </summary>
	public static bool sharedProductOnFB
	{
		get
		{
			if (PlayerPrefs.HasKey("sharedProductOnFB"))
			{
				return PlayerPrefs.GetInt("sharedProductOnFB") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("sharedProductOnFB", value? 1: 0);
		}
	}

	/// <summary>
	/// index in the meter set that has been shown to user
	/// </summary>
	public static int showedShareDistanceIndex
	{
		get
		{
			if (PlayerPrefs.HasKey("showedShareDistanceIndex"))
			{
				return PlayerPrefs.GetInt("showedShareDistanceIndex");
			}
			return 0;
		}
		set
		{
			PlayerPrefs.SetInt("showedShareDistanceIndex", value);
		}
	}
	
	
	
	/// <summary>
	/// missions one
	/// </summary>
	public static int currentMissionA
	{
		get
		{
			// Holds the absNr of mission slot 0. The defaults 0, 1 and 2 for A, B and C make
			// Missions.GetMission pick from groups 0, 1 and 2 on the first run, because it chooses
			// the group by absNr mod 3.
			if (PlayerPrefs.HasKey("currentMissionA"))
			{
				return PlayerPrefs.GetInt("currentMissionA");
			}
			return 0;
		}
		set
		{
			PlayerPrefs.SetInt("currentMissionA", value);
		}
	}
	
	/// <summary>
	/// missions two
	/// </summary>
	public static int currentMissionB
	{
		get
		{
			if (PlayerPrefs.HasKey("currentMissionB"))
			{
				return PlayerPrefs.GetInt("currentMissionB");
			}
			// The default of 1 keeps slot B one step after slot A.
			return 1;
		}
		set
		{
			PlayerPrefs.SetInt("currentMissionB", value);
		}
	}
	
	/// <summary>
	/// missions three
	/// </summary>
	public static int currentMissionC
	{
		get
		{
			if (PlayerPrefs.HasKey("currentMissionC"))
			{
				return PlayerPrefs.GetInt("currentMissionC");
			}
			return 2;
		}
		set
		{
			PlayerPrefs.SetInt("currentMissionC", value);
		}
	}
	
	public static bool isCurrentMissionCompletedA
	{
		get
		{
			if (PlayerPrefs.HasKey("isCurrentMissionCompletedA"))
			{
				// True only when Missions.Save found this slot closed; a mission that is resolved
				// but not yet closed is stored as false.
				return PlayerPrefs.GetInt("isCurrentMissionCompletedA") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("isCurrentMissionCompletedA", value? 1: 0);
		}
	}
	
	public static bool isCurrentMissionCompletedB
	{
		get
		{
			if (PlayerPrefs.HasKey("isCurrentMissionCompletedB"))
			{
				return PlayerPrefs.GetInt("isCurrentMissionCompletedB")==1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("isCurrentMissionCompletedB", value? 1: 0);
		}
	}
	
	public static bool isCurrentMissionCompletedC
	{
		get
		{
			if (PlayerPrefs.HasKey("isCurrentMissionCompletedC"))
			{
				return PlayerPrefs.GetInt("isCurrentMissionCompletedC") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("isCurrentMissionCompletedC", value ? 1 : 0);
		}
	}
	
	/// <summary>
	/// Special coins that have been collectec
	/// </summary>
	public static bool[] coinsSpecial
	{
        get
        {
            // Builds a fresh array on every read, from keys coinsspecial0 up to the constant minus
            // one. Changing an element of the returned array stores nothing until the whole array
            // is assigned back.
            bool[] bools = new bool[Const.MAXIMUM_COINS_SPECIAL];
            for (int i = 0;i < Const.MAXIMUM_COINS_SPECIAL; i++)
            {
				bools[i] =  getVal("coinsSpecial" + i,false);
            }
            return bools;
        }
		set
        {
			Debug.Log("SET COINS SPECIAL. :) .>");
			bool[] bools = value;
			// The length is checked before any write, so an array of the wrong size throws and
			// leaves every stored flag unchanged.
			if (bools.Length == Const.MAXIMUM_COINS_SPECIAL)
			{
				for (int i = 0; i < Const.MAXIMUM_COINS_SPECIAL; i++)
				{
					setVal("coinsSpecial" + i, bools[i]);
				}
			}
			else
			{
				throw new ArgumentException("Array does not match the length of "+Const.MAXIMUM_COINS_SPECIAL);
			}
        }
	}
    /// <summary>
	/// all Coins
	/// </summary>
	public static int coinsTotal
	{
		get
		{
			if (PlayerPrefs.HasKey("coinsTotal"))
			{
				return PlayerPrefs.GetInt("coinsTotal");
			}
			// With no key yet, the getter writes Const.COINS_AMOUNT_START through the setter and
			// then reads itself again, which now finds the key; the first read therefore also
			// writes.
			coinsTotal = Const.COINS_AMOUNT_START;
			return coinsTotal;
		}
		set
		{
			PlayerPrefs.SetInt("coinsTotal", value);
		}
	}
	
	/// <summary>
	/// Last selected consumeables as int. Int allows -1 to indicate "not set"
	/// </summary>
	public static int[] lastSelectedConsumeables
	{
        get
        {
			// first read the length
            int length = LocalStorage.getVal("lastSelectedConsumeablesLength", 0);
            // With no length key stored, the length is 0 and an empty array is returned. A missing
            // element i falls back to i itself, so a stored length of 3 with no element keys gives
            // {0, 1, 2}.
            int[] ints = new int[length];
            for (int i = 0 ; i < length; i++)
            {
				ints[i] =  getVal("lastSelectedConsumeables"+i, i);
            }
            return ints;
        }
		set
        {
			// also store length
			LocalStorage.setVal("lastSelectedConsumeablesLength", value.Length);
			for (int i = 0 ; i < value.Length;i++)
			{
				LocalStorage.setVal("lastSelectedConsumeables"+i, value[i]);
			}
        }
	}
	
	
	/// <summary>
	/// Get the replace date
	/// </summary>
	public static DateTime dateNextSpaceBallsGame
	{
		get
		{
			//default to now and retrieve values
			DateTime now = DateTime.Now;
			// Each part falls back to the matching part of the current time on its own, so with
			// nothing stored the result is the current time without milliseconds. The keys go
			// through getVal and are lowercased, for example "datenextballs_year".
			int year = LocalStorage.getVal("dateNextBalls" + "_year", now.Year);
			int month = LocalStorage.getVal("dateNextBalls" + "_month", now.Month);
			int day = LocalStorage.getVal("dateNextBalls" + "_day", now.Day);
			int hour = LocalStorage.getVal("dateNextBalls" + "_hour", now.Hour);
			int minute = LocalStorage.getVal("dateNextBalls" + "_minute", now.Minute);
			int second = LocalStorage.getVal("dateNextBalls" + "_second", now.Second);
			
			return new DateTime(year, month, day, hour, minute, second);
		}
		set
		{
			// Stored as six separate ints down to the second; milliseconds and DateTimeKind are
			// not kept.
			LocalStorage.setVal("dateNextBalls" + "_year", value.Year);
			LocalStorage.setVal("dateNextBalls" + "_month", value.Month);
			LocalStorage.setVal("dateNextBalls" + "_day", value.Day);
			LocalStorage.setVal("dateNextBalls" + "_hour", value.Hour);
			LocalStorage.setVal("dateNextBalls" + "_minute", value.Minute);
			LocalStorage.setVal("dateNextBalls" + "_second", value.Second);
		}
	}
	
	/// <summary>
	/// all Space Balls (for special  actions)
	/// </summary>
	public static int spaceBallsTotal
	{
		get
		{
			if (PlayerPrefs.HasKey("spaceBallsTotal"))
			{
				return PlayerPrefs.GetInt("spaceBallsTotal");
			}
			// Seeded on the first read in the same way as coinsTotal, using
			// Const.SPACE_BALLS_START.
			spaceBallsTotal = Const.SPACE_BALLS_START;
			return spaceBallsTotal;
		}
		set
		{
			PlayerPrefs.SetInt("spaceBallsTotal", value);
		}
	}
	
	/// <summary>
	/// current Level
	/// </summary>
	public static int level
	{
		get
		{
			if (PlayerPrefs.HasKey("level"))
			{
				// Missions passes this value to Mission.SetIndex, so it scales the target of every
				// mission.
				return PlayerPrefs.GetInt("level");
			}
			return 0;
		}
		set
		{
			PlayerPrefs.SetInt("level", value);
		}
	}
	
	/// <summary>
	/// Selected vehichle ID
	/// </summary>
	public static int selectedVehicle
	{
		get
		{
			if (PlayerPrefs.HasKey("selectedVehicle"))
			{
				return PlayerPrefs.GetInt("selectedVehicle");
			}
			return 0;
		}
		set
		{
			PlayerPrefs.SetInt("selectedVehicle", value);
		}
	}
	
	/// <summary>
	/// Gets the zone selected index
	/// </summary>
	public static int zoneSelected
	{
		get
		{
			if (PlayerPrefs.HasKey("zoneSelected"))
			{
				return PlayerPrefs.GetInt("zoneSelected");
			}
			return 0;
		}
		set
		{
			PlayerPrefs.SetInt("zoneSelected", value);
		}
	}
	
	/// <summary>
	/// Gets the zone latest zone unlocked
	/// </summary>
	public static int zoneUnlockedMax
	{
		get
		{
			if (PlayerPrefs.HasKey("zoneUnlockedMax"))
			{
				return PlayerPrefs.GetInt("zoneUnlockedMax");
			}
			return 0;
		}
		set
		{
			// Only ever raises the stored value: setting 2 when 5 is stored keeps 5. Lowering it
			// needs Reset.
			PlayerPrefs.SetInt("zoneUnlockedMax", Math.Max(zoneUnlockedMax, value));
		}
	}
	
	/// <summary>
	/// Highest distance achieved so far
	/// </summary>
	public static float distanceBest
	{
		get
		{
			if (PlayerPrefs.HasKey("distanceBest"))
			{
				return PlayerPrefs.GetFloat("distanceBest");
			}
			return 0f;
		}
		set
		{
			// Also only raises the stored value. GetFloat returns 0 for a missing key, so the
			// first write stores max(0, value).
			PlayerPrefs.SetFloat("distanceBest", Mathf.Max(PlayerPrefs.GetFloat("distanceBest"), value));
		}
	}
	
	/// <summary>
	/// Reverse Controller enabled
	/// </summary>
	public static bool reverseControls
	{
		get
		{
			if (PlayerPrefs.HasKey("reverseControls"))
			{
				return PlayerPrefs.GetInt("reverseControls") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("reverseControls", value? 1: 0);
		}
	}
	
	/// <summary>
	/// Volume of FX
	/// </summary>
	public static float volumeFx
	{
		get
		{
			if (PlayerPrefs.HasKey("volumeFx"))
			{
				return PlayerPrefs.GetFloat("volumeFx");
			}
			// The default of 0.5 applies until a value is set; the value is not clamped here.
			return 0.5f;
		}
		set
		{
			PlayerPrefs.SetFloat("volumeFx", value);
		}
	}
	
	/// <summary>
	/// Volume of music
	/// </summary>
	public static float volumeMusic
	{
		get
		{
			if (PlayerPrefs.HasKey("volumeMusic"))
			{
				return PlayerPrefs.GetFloat("volumeMusic");
			}
			return 1f;
		}
		set
		{
			PlayerPrefs.SetFloat("volumeMusic", value);
		}
	}
	
	/// <summary>
	/// Wacky explode mission has been used
	/// </summary>
	public static bool missionWackyExplodeUsed
	{
		get
		{
			// Set by Mission.SetComplete the first time a wackyExplode mission is resolved. Once
			// it is true, Missions.GetMission no longer offers that type in its third group.
			if (PlayerPrefs.HasKey("missionWackyExplodeUsed"))
			{
				return PlayerPrefs.GetInt("missionWackyExplodeUsed")==1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("missionWackyExplodeUsed", value? 1: 0);
		}
	}


    
    /// <summary>
	/// Company Website Pressed
	/// </summary>
	public static bool clickedBridevelWebsite
	{
		get
		{
			if (PlayerPrefs.HasKey("clickedBridevelWebsite"))
			{
				return PlayerPrefs.GetInt("clickedBridevelWebsite") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("clickedBridevelWebsite", value? 1: 0);
		}
	}
	/// <summary>
	/// Facebook Website Pressed
	/// </summary>
	public static bool clickedFacebookWebsite
	{
		get
		{
			if (PlayerPrefs.HasKey("clickedFacebookWebsite"))
			{
				return PlayerPrefs.GetInt("clickedFacebookWebsite") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("clickedFacebookWebsite", value? 1: 0);
		}
	}
	/// <summary>
	/// YouTube Website Pressed
	/// </summary>
	public static bool clickedYouTubeWebsite
	{
		get
		{
			if (PlayerPrefs.HasKey("clickedYouTubeWebsite"))
			{
				return PlayerPrefs.GetInt("clickedYouTubeWebsite") == 1;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt("clickedYouTubeWebsite", value? 1: 0);
		}
	}
	
	#endregion

}
