/*
 * Keeps the in-game HUD and the run's tallies in step. It finds the fuel and boost bars, the
 * distance, best-distance and score labels, and the best flag under the game UI state, and holds
 * the coin, stunt and distance counts for the current run. Each setter updates its counter,
 * refreshes its widget, and may pass a translated, colored message to the game UI state's queue.
 * Init needs the UI manager to have already collected its states. StartGame must run before
 * distances arrive, so the best distance is compared against a fresh copy from local storage.
 * setGameOver writes the results back to local storage and the shop, then leaves for the missions
 * screen.
 */
using UnityEngine;
using System;

public class UiGameInterface
{
	public enum eFixedType
	{
		normal,
		showOnly,
		hideOnly
	}
	/// <summary>
	/// Screen band a queued message appears in; within this class, wheelie and air-time messages
	/// use bottom and all others use top.
	/// </summary>
	public enum eMsgPosition
	{
		top,
		bottom
	}
	/// <summary>
	/// Kinds of HUD message. setMessage builds most of them itself, while missionResolved,
	/// zoneUnlocked and airTimeUpdate are queued directly by their own methods because they need
	/// extra text.
	/// </summary>
	public enum eMsgType
	{
		meteorWarning,
		startRace,
		buggyDestroyed,
		outOfFuel,
		lowOnFuel,
		specialCoinCollected,
		newDistanceRecord,
		revived,
		radarDestroyed,
		forwardFlip,
		backwardFlip,
		zoneUnlocked,
		airTimeUpdate,
		missionResolved,
		wheelieStunt
	}

	private UISlider uiFuel;
	private UISlider uiBoost;
	private UILabel uiTxtDistance;
	private UILabel uiTxtScore;
	private UILabel uiTxtDistanceBest;
	private UISprite uiSprFlagBest;
	private AudioClip sfxCoinCollect;

	private bool mControlsReverse;
	/// <summary>
	/// Coins picked up this run; shown in the score label and returned by GetCoinCount.
	/// </summary>
	private int mScoreCount;
	/// <summary>
	/// Stunts registered this run and the coins they are worth; within this class these coins are
	/// tallied separately and never added to mScoreCount.
	/// </summary>
	private int mStuntsCount;
	private int mStuntsCoins;
	/// <summary>
	/// Run distance and absolute distance only grow, because their setters keep the larger of the
	/// stored and the new value.
	/// </summary>
	private float mDistance;
	private float mDistanceAbsolute;
	/// <summary>
	/// Set once the new-record message has been shown, so it appears at most once per run; it is
	/// also the answer of GetNewRecordAchieved.
	/// </summary>
	private bool mDistanceAbsoluteShownNewRecord;
	private bool mShownLowFuelMessage;
	private UiState_game uiGame;

	/// <summary>
	/// Copies of local storage taken in StartGame; the best distance is raised during the run and
	/// only written back in setGameOver.
	/// </summary>
	private float mCache_LocalStorageDistanceBest;
	private bool mCache_LocalStoragePlayedOnceBefore;

	/// <summary>
	/// Time.time when the startRace message was set; setGameOver reports the seconds elapsed since
	/// then.
	/// </summary>
	public float timeStartRace;



	#region Init

	/// <summary>
	/// Looks the HUD widgets up by path under the game UI state, so that state must already be
	/// registered with UiManager. It then resets the run counters and pushes starting values
	/// through the setters so the labels and bars show them. The low-fuel flag is cleared before
	/// SetFuel(1); since 1 is above the 0.15 threshold, no warning fires.
	/// </summary>
	public void Init ()
	{
		// get scripts
		uiGame			= (UiState_game) UiManager.GetUiState(UiManager.eStates.stateGame);

		// get UI objects
		uiFuel			= uiGame.transform.Find("_TL/barFuel").GetComponent<UISlider>();
		uiBoost			= uiGame.transform.Find("_TL/barBoost").GetComponent<UISlider>();
		uiTxtDistance	= uiGame.transform.Find("_TR/txtDistance").GetComponent<UILabel>();
		uiTxtScore		= uiGame.transform.Find("_TL/txtScore").GetComponent<UILabel>();
		uiTxtDistanceBest = uiGame.transform.Find("_TR/txtDistanceBest").GetComponent<UILabel>();
		uiSprFlagBest	= uiGame.transform.Find("_TR/sprFlag").GetComponent<UISprite>();
		sfxCoinCollect	= uiGame.sfxCoinCollect;

		this.mShownLowFuelMessage = false;
		tLastWheelie = 0f;

		// set default variables
		mScoreCount			= 0;
		mStuntsCount		= 0;
		mStuntsCoins		= 0;
		mDistance			= 0;
		mDistanceAbsolute	= 0;
		mDistanceAbsoluteShownNewRecord = false;
		SetFuel(1);
		SetBoost(0);
		SetDistance(0);
		SetDistanceAbsolute(0);
		// Adding zero refreshes the score label without the coin sound, since the sound only plays
		// for a positive amount.
		addCoin(0);
	}


	/// <summary>
	/// Reading once here keeps per-frame distance updates off local storage and lets the run raise
	/// its own copy of the best.
	/// </summary>
	public void StartGame()
	{
		mCache_LocalStorageDistanceBest			= LocalStorage.distanceBest;
		mCache_LocalStoragePlayedOnceBefore		= LocalStorage.playedOnceBefore;
	}


	public void Destroy ()
	{
		uiGame = null;
	}

	#endregion

	#region Public Methods

	public bool GetControlsReverseTilt ()
	{
		return mControlsReverse;
	}

	public int GetCoinCount ()
	{
		return mScoreCount;
	}

	public float GetDistance ()
	{
		return mDistance;
	}

	public float GetDistanceAbsolute ()
	{
		return mDistanceAbsolute;
	}

	public bool GetNewRecordAchieved ()
	{
		return mDistanceAbsoluteShownNewRecord;
	}

	public int GetStuntsCount ()
	{
		return mStuntsCount;
	}
	public int GetStuntsCoins ()
	{
		return mStuntsCoins;
	}
	/// <summary>
	/// Reads the boost bar itself, so the value is whatever SetBoost last wrote to the slider.
	/// </summary>
	public float GetBoostMeterValue ()
	{
		return this.uiBoost.sliderValue;
	}

	public void addCoin ()
	{
		addCoin(1);
	}

	/// <summary>
	/// Negative amounts are applied too but play no sound; the label always shows the new total.
	/// </summary>
	public void addCoin (int amount)
	{
		mScoreCount += amount;
		if (amount > 0) Sfx.Play(sfxCoinCollect);
		uiTxtScore.text = Translate.FormatNumber(mScoreCount);
	}

	/// <summary>
	/// Each zone's special coin pays out only once. Its flag in the stored array is set and the
	/// array assigned back to local storage, then the reward coins are added and the message
	/// queued. A zone id at or past the array length is ignored, and a flag that is already set
	/// does nothing.
	/// </summary>
	public void addCoinSpecial (int zoneId)
	{
		bool[] cts = LocalStorage.coinsSpecial;
		if (zoneId < cts.Length)
		{
			if (!cts[zoneId])
			{
				cts[zoneId] = true;
				LocalStorage.coinsSpecial = cts;
				addCoin(Const.COINS_REWARD_LSA_COIN_COLLECTED);
				setMessage(eMsgType.specialCoinCollected);
			}
		}
	}

	public void SetControlsReverseTilt (bool val)
	{
		mControlsReverse = val;
	}

	/// <summary>
	/// Only acts while IS_GAME_MODE is true; the label shows whole metres rounded down, so 12.9
	/// becomes "12m".
	/// </summary>
	public void SetDistance (float meters)
	{
		if (Const.IS_GAME_MODE)
		{
        mDistance = Mathf.Max(mDistance, meters);
			uiTxtDistance.text = Translate.FormatNumber(Mathf.FloorToInt(mDistance)) + "m";
		}
	}

	public void SetDistanceAbsolute (float meters)
	{
		if (Const.IS_GAME_MODE)
		{
        mDistanceAbsolute = Mathf.Max(mDistanceAbsolute, meters);
			// Worked case: the cached best is 500 and the player has played before. A value of 520
			// passes 500, shows the record message once and raises the cached best to 520. A later
			// 530 raises it to 530 with no second message. On a first-ever run the cache still
			// rises, but no message shows.
			if (mDistanceAbsolute > this.mCache_LocalStorageDistanceBest)
			{
				if (!mDistanceAbsoluteShownNewRecord)
				{
                    if (this.mCache_LocalStoragePlayedOnceBefore)//prevents message showing when FIRST playing
					{
							mDistanceAbsoluteShownNewRecord = true;
							setMessage(eMsgType.newDistanceRecord);
					}
				}
            this.mCache_LocalStorageDistanceBest = mDistanceAbsolute;
			}
			
        // The label shows the cached best, which already includes any new record. The flag sprite
        // is placed left of the label, using the label's measured width plus 8 units.
        uiTxtDistanceBest.text = Translate.FormatNumber(Mathf.FloorToInt(this.mCache_LocalStorageDistanceBest)) + "m";
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(uiGame.transform, uiTxtDistanceBest.transform);
			uiSprFlagBest.transform.localPosition = new Vector3(-bounds.size.x - 8, -75.07581f, 0);
		}
	}

	public void setMissionResolved (Mission mission)
	{
		// No mission message is shown before the run has covered any distance.
		if (this.GetDistance() > 0f)
		{
        // The first '|' segment of the mission description replaces '#' in the translated text,
        // and the result is split on '|' into message lines.
        queueMessage(eMsgType.missionResolved, eMsgPosition.top, UiFxTitleMessage.eTypeColor.teal, Translate.Get("gMissionAchieved").Replace("#", mission.description.Split('|')[0]).Split('|'), mission.sprId);
		}
	}

	public void setGameOver ()
	{
		// Sends an analytics event named after the selected zone, with index 0 shown as level 1 in
		// two digits, carrying the whole seconds since the race started.
		GoogleAnalyticsHelper.TrackEvent("level"+NumberFormat.MakeDigits(LocalStorage.zoneSelected + 1, 2), "complete", Mathf.FloorToInt(Time.time - UiManager.game.timeStartRace));
		Sfx.Play(uiGame.sfxGameOver);

		// From now on StartGame caches true, which enables new-record messages in later runs.
		LocalStorage.playedOnceBefore = true;

		// set last consumables
		System.Collections.Generic.List<ShopItem> l = Shop.vehicleConfig.GetItems(ShopItem.eType.consumable);
		int consumableActiveCount = Shop.vehicleConfig.GetItemsActive(ShopItem.eType.consumable).Count;
        int[] ids = new int[consumableActiveCount];

		int c = 0;
		int nr = 0;
        for (; nr < l.Count; nr++)
		{
        ShopItem su = l[nr];
			if (su.enabled)
			{
				ids[c] = nr;
				c++;
			}
		}
		LocalStorage.lastSelectedConsumeables = ids;

		// save distance best
		LocalStorage.distanceBest = mCache_LocalStorageDistanceBest;

		// disable consumables
		foreach (ShopVehicleConfig sv in Shop.items_vehicleConfigs)
		{
			System.Collections.Generic.List<ShopItem> s = sv.GetItems(ShopItem.eType.consumable);
			foreach (ShopItem si in s)
			{
				si.buyLevel = -1;
				si.enabled = false;
			}
		}
		Shop.SaveData();

			UiManager.Goto(UiManager.eStates.stateGameOverMissions);
	}

    /// <summary>
    /// Air-time state of the current jump: when the last update was accepted, the last input
    /// duration, the highest coin value shown, and the sum of values shown.
    /// </summary>
    float mAirTimeLast;
    float mAirTimeLastInputTime;
    int mAirTimeLastScore;
    int mAirTimeLastScoreSum;


    /// <summary>
    /// Time.time of the last counted wheelie.
    /// </summary>
    float tLastWheelie;

    /// <summary>
    /// Ends a jump. If any air-time update was accepted since the last reset, it counts one stunt
    /// and banks the summed coins. It then clears the jump state so the next setAirTime starts
    /// fresh.
    /// </summary>
    public void stopAirTime()
    {
        if (mAirTimeLastInputTime > 0f)
        {
            mStuntsCount++;

            mStuntsCoins += mAirTimeLastScoreSum;
            Debug.Log("REGISTERED STUNT");
        }
        mAirTimeLastScore = 0;
        mAirTimeLastScoreSum = 0;
        mAirTimeLastInputTime = 0f;
    }


    /// <summary>
    /// Counts a wheelie at most once every 3 seconds of game time. For example, wheelies reported
    /// at 10 s and 12 s count once, and one at 13.5 s counts again.
    /// </summary>
    public void setWheelie (float t)
    {
        if (Time.time > tLastWheelie + 3f)
        {
			tLastWheelie = Time.time;
            mStuntsCount++;
            mStuntsCoins += GameEconomy.getCoinsForWheelie();
            setMessage(eMsgType.wheelieStunt);
        }
    }

    /// <summary>
    /// Takes the current jump's air time t. Updates are ignored below 0.5 s of air time, before 1 m
    /// of run distance, or within 0.05 s of the last accepted update.
    /// </summary>
    public void setAirTime (float t)
    {
         if (GetDistance() > 1f && t >= 0.5f)
        {
            float dt = Time.time - mAirTimeLast;
            if (dt >= 0.05f)
            {
                // A t lower than the last one means a new jump began without stopAirTime, so the
                // tracking of coin values restarts.
                if (t < mAirTimeLastInputTime || mAirTimeLastInputTime == 0f)
                {
                    this.mAirTimeLastScore = 0;
                    this.mAirTimeLastScoreSum = 0;
                }

                mAirTimeLastInputTime = t;

                // GameEconomy picks the coin value and message tier for t. Tiers 0 to 2 have their
                // own texts; any other tier leaves a single empty line.
                int coinsEarned = GameEconomy.getCoinsForAirTime(t);
                int id = GameEconomy.getIndexForAirTime(t);
                string[] displayMessage = new string[] { "" };

                if (id == 0) displayMessage = Translate.Get("gStuntAirTime0").Replace("#", Translate.FormatNumber(coinsEarned)).Split('|');
                else if (id == 1) displayMessage = Translate.Get("gStuntAirTime1").Replace("#", Translate.FormatNumber(coinsEarned)).Split('|');
                else if (id == 2) displayMessage = Translate.Get("gStuntAirTime2").Replace("#", Translate.FormatNumber(coinsEarned)).Split('|');

                // Only a coin value higher than the last one shown adds to the sum and shows a
                // message. For example, values of 5, then 5, then 10 give a sum of 15 and two
                // messages.
                if (coinsEarned > mAirTimeLastScore)
                {
                    mAirTimeLastScore = coinsEarned;
                    mAirTimeLastScoreSum += coinsEarned;
                    queueMessage(eMsgType.airTimeUpdate, eMsgPosition.bottom, UiFxTitleMessage.eTypeColor.orange, displayMessage, "");
                }
                mAirTimeLast = Time.time;
            }
        }
    }

    /// <summary>
    /// Flips count only after the first metre of the run; the message shows numFlips, and the coins
    /// come from GameEconomy for that number.
    /// </summary>
    public void setFlip (int numFlips)
    {
        if (GetDistance() > 1f)
        {
            setMessage(eMsgType.forwardFlip, numFlips);
            mStuntsCoins += GameEconomy.getCoinsForFlip(numFlips);
            mStuntsCount++;
        }
    }

    /// <summary>
    /// Follows the same rule as setFlip, using the backflip text and price.
    /// </summary>
    public void setBackFlip (int numBackFlips)
    {
        if (GetDistance() > 1f)
        {
            setMessage(eMsgType.backwardFlip, numBackFlips);
            mStuntsCoins += GameEconomy.getCoinsForBackflip(numBackFlips);
            mStuntsCount++;
        }
    }

	public void SetBoost (float p)
	{
        this.uiBoost.sliderValue = p;
	}

	/// <summary>
	/// The low-fuel message shows the first time the bar reaches 0.15 or less, and not again until
	/// Init clears the flag.
	/// </summary>
	public void SetFuel (float p)
	{
		this.uiFuel.sliderValue = p;
		if (p <= 0.15f)
		{
			if (!mShownLowFuelMessage)
			{
				setMessage(eMsgType.lowOnFuel);
				mShownLowFuelMessage = true;
			}
		}
	}

	/// <summary>
	/// Shows a checkpoint message only after the first metre. It uses the first-time text when nr
	/// is past the stored maximum and the repeat text otherwise, displaying nr + 1 in two digits.
	/// </summary>
	public void SetZoneUnlocked (int nr)
	{
		if (this.GetDistance() > 1f)
		{
			if (nr > LocalStorage.zoneUnlockedMax)
			{
			queueMessage(eMsgType.zoneUnlocked, eMsgPosition.top, UiFxTitleMessage.eTypeColor.teal, Translate.Get("gReachedCheckpoint").Replace("#", NumberFormat.MakeDigits(nr + 1, 2) ).Split('|'), "");
			}
			else
			{
				queueMessage(eMsgType.zoneUnlocked, eMsgPosition.top, UiFxTitleMessage.eTypeColor.teal, Translate.Get("gReachedCheckpointAgain").Replace("#", NumberFormat.MakeDigits(nr + 1, 2) ).Split('|'), "");
			}
		}

		// A newly reached zone also becomes the selected zone, and nr is stored as the unlocked
		// maximum in every case.
		if (nr > LocalStorage.zoneUnlockedMax)
		{
			LocalStorage.zoneSelected = nr;
		}

		LocalStorage.zoneUnlockedMax = nr;
	}

	public void setMessage (eMsgType type)
	{
		setMessage(type, 0);
	}

	/// <summary>
	/// Maps each message type to its text key, color, band and icon; numberVal fills '#' only in
	/// the flip texts. startRace also records timeStartRace. Types without a case here are only
	/// logged.
	/// </summary>
	public void setMessage (eMsgType type, int numberVal)
	{
        float tMin = 0f;
		switch (type)
		{
			case eMsgType.meteorWarning:
				this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.red, Translate.Get("gMeteorWarning").Split('|'), "ui_game_ico_message_meteor");
				break;
			case eMsgType.startRace:
				timeStartRace = Time.time;
			this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.teal, Translate.Get("gStartRace").Split('|'), "");
				break;
			case eMsgType.buggyDestroyed:
				this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.red, Translate.Get("gBuggyDestroyed").Split('|'), "");
				break;
			case eMsgType.outOfFuel:
				this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.red, Translate.Get("gOutOfFuel").Split('|'), "ui_game_ico_message_lowFuel");
				break;
			case eMsgType.lowOnFuel:
				this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.red, Translate.Get("gLowOnFuel").Split('|'), "ui_game_ico_message_lowFuel");
				break;
			case eMsgType.specialCoinCollected:
			this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.teal, Translate.Get("gCollectedCoinSpecial").Split('|'), "");
				break;
			case eMsgType.newDistanceRecord:
				this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.green, Translate.Get("gNewDistanceRecord").Split('|'), "ui_game_ico_message_distanceRecord");
				break;
			case eMsgType.revived:
			this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.teal, Translate.Get("gRevived").Split('|'), "");
				break;
			case eMsgType.radarDestroyed:
				this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.red, Translate.Get("gRadarDestroyed").Split('|'), "");
				break;
			case eMsgType.forwardFlip:
			this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.teal, Translate.Get("gStuntFlip").Replace("#", Translate.FormatNumber(numberVal)).Split('|'), "");
				break;
			case eMsgType.backwardFlip:
				this.queueMessage(type, eMsgPosition.top, UiFxTitleMessage.eTypeColor.teal, Translate.Get("gStuntBackFlip").Replace("#", Translate.FormatNumber(numberVal)).Split('|'), "");
				break;
			case eMsgType.wheelieStunt:
				this.queueMessage(type, eMsgPosition.bottom, UiFxTitleMessage.eTypeColor.orange, Translate.Get("gStuntWheelie").Split('|'), "");
				break;
			default: Debug.Log("INVALID SWATCH CASE: "+ type.ToString()); break;
		}
	}

	private bool isMessageActiveNow (eMsgType type)
	{
		return this.uiGame.isMessageActiveNow(type);
	}

	/// <summary>
	/// Every message goes through the game UI state's queue, which decides when it shows.
	/// </summary>
	private void queueMessage (eMsgType type, eMsgPosition location, UiFxTitleMessage.eTypeColor color, string[] messageLines, string iconFileNameDisplay)
	{
			this.uiGame.queueMessage(type, location, color, messageLines, iconFileNameDisplay);
	}
	
	#endregion
}
