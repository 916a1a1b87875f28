using System;
using UnityEngine;

/// <summary>
/// Wrapper class around out Missions
/// </summary>
public class Mission
{

    #region Properties
    /// <summary>
	/// Value that has to be reached or exceed
	/// </summary>
	public float valStart;

    /// <summary>
    /// The value that will be added on top
    /// </summary>
    public float valIncrement;

	/// <summary>
	/// Value that checks are done against (internal use)
	/// </summary>
	private float valCheck;
	
	/// <summary>
	/// The index in the templates that the mission has
	/// </summary>
	public int index;
	// the maximum index how many times this mission can exist
	private int indexMax;
	
	/// <summary>
	/// The type of clalculation to happen, exceed/equal/..
	/// </summary>
	public Mission.eOperator typeOperator;
    public eType type;

    public enum eType
    {
		collectCoins,
		stuntForward,
		stuntBackwards,
		stuntTimeAir, 		// how long in air?
		stuntTimeWheelie,	// how long on 2 wheels
		skillDistanceAboveTrack, // how long driven distance above a track part
		distanceWithoutCoins,
		distanceWithoutBoost,
		distanceInTime30s, // how long in 30 secons
		distanceInTime60s, // how long in 60 seconds
        wackyExplode,
    };
	
	public enum eOperator
    {
        exceed = 0,
		less,
		equal,		
    };
	
	
    /// <summary>
    /// flag weather conditions are currently matched or not
    /// </summary>
    public enum eSetCompleteType
    {
        open = 0,
        resolved,
        closed,
    };
	
    /// <summary>
    /// This starts as open, the zero value, until SetComplete is called.
    /// </summary>
    public eSetCompleteType typeCompleteState;

    /// <summary>
    /// Translatioon Id for the Description
    /// </summary>
	private string translateIdDescription;
	
	
	/// <summary>
	/// Absolute nr is used to move forward; index is used to determine via which value to move forward
	/// </summary>
    public int absNr;
    #endregion

    #region strings
    public string sprId = string.Empty;

    private string _description = string.Empty;

    public Mission(int uniqueUses, eType type, float valStart,float valIncrement , Mission.eOperator typeOperator, string translateIdDescription, string sprId)
    {
		indexMax = uniqueUses;
		index = 0;
        this.type = type;
        this.typeOperator = typeOperator;
        this.valStart = valStart;
		this.valCheck = 0;
        this.valIncrement = valIncrement;
        this.sprId = sprId;
        this.translateIdDescription = translateIdDescription;
    }

	
	/// <summary>
	/// updates and returns the current Description (translation + valCheck)
	/// </summary>
	public string description
    {
        get
        {
            // The target is cut to an int for display and replaces each "#" in the translated
            // text.
            return Translate.Get(translateIdDescription).Replace("#", Translate.FormatNumber((int)valCheck));
        }
	}
	
	#endregion
	
    /// <summary>
    /// Set the Values for the new level (increment higher by a certain nr and possibly "exceeds" even. :) )
    /// </summary>
    public void SetIndex(int nr)
    {
		//seas if index is definable by value
		if (indexMax > 0)
		{
			// With indexMax 0, as for wackyExplode, the index is left as it is and the target
			// stays at valStart. Higher levels clamp to the last use: 10 uses at level 25 give
			// index 9.
			if (nr < indexMax)
			{
				this.index = nr;
			}
			// maxed out level stay on max level. :)
			else
			{
				this.index = indexMax -1;
			}
		}
		
		// The target grows linearly with the index. collectCoins, with start 250 and increment
		// 200, needs 250 + 3 * 200 = 850 at index 3.
		valCheck = this.valStart + (this.index * valIncrement);
    }

    public void CheckConditionCollectedCoins()
    {
		CheckCondition(UiManager.game.GetCoinCount());
    }


    public void CheckCondition(float checkAgainstValue)
    {
        bool ret = false;

        if (typeOperator == eOperator.equal) 
        {
            ret = checkAgainstValue == valCheck;
        }
        else if (typeOperator == eOperator.exceed)
        {
            ret = checkAgainstValue >= valCheck;
        }
        else if (typeOperator == eOperator.less)
        {
            ret = checkAgainstValue < valCheck;
        }

        // Only an open mission moves to resolved. A failed check never reopens it, and resolved or
        // closed missions stay as they are.
        if (typeCompleteState == eSetCompleteType.open)
        {
            if (ret)
            {
				// wait with closing/doing anything until it is confirmed!!
				SetComplete(eSetCompleteType.resolved);
			}
		}
	}

    public Mission Clone()
    {
        // The copy starts open with absNr 0, since only the template values and the index are
        // carried over.
        Mission clone = new Mission(this.indexMax, this.type, this.valStart,this.valIncrement,this.typeOperator, this.translateIdDescription, this.sprId);
        clone.SetIndex(this.index);
		return clone;
    }
	
	/// <summary>
	/// (un)marks the mission as done
	/// </summary>
	public void SetComplete(eSetCompleteType typ)
    {
		// The game UI is told only on the change into resolved, so repeated successful checks
		// notify once. Recording wackyExplode here keeps it out of later mission picks.
		if ((typ == eSetCompleteType.resolved) && (typeCompleteState != typ))
        {
            UiManager.game.setMissionResolved(this);
            if (this.type == eType.wackyExplode)
            {
                LocalStorage.missionWackyExplodeUsed = true;
            }
        }
		typeCompleteState = typ;
	}
}
