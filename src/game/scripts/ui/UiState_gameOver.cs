/*
 * Runs the game-over screen. Enter shows the title and stored coin total, then starts
 * IRenderResults. That coroutine fades in four result rows, then counts up distance, stunt and
 * pickup coins, each into its own row and into a running total in row 3. Each count-up goes
 * through CountCoinFieldUp, which starts ICountCoinFieldUp as a parallel coroutine and returns its
 * duration so the caller can wait for it. Coins are written to LocalStorage only when Retry or
 * Home calls RegisterFinalScores, guarded by a flag that Enter clears, so one run is credited
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using P31RestKit;

public class UiState_gameOver : UiState {

	public AudioClip soundCoin;

	UiFxTitleMessage fxTitle;

	FbWrapper fbWrapper;
	bool btnBlockShareDistance;

	UiFxCoinTravel mCoinFx;

	UILabel txtCoins;

	UiFxSpinner fxSpinner;

	/// <summary>
	/// Set by the first RegisterFinalScores after Enter, so later calls do not add the run's coins
	/// again.
	/// </summary>
	bool mRegisteredFinalScores = false;

	public override void Init(){

		AddEvent("btnRetry", UiButtonEventLink.eTypes.onClick, OnClickRetry);
		AddEvent("btnHome", UiButtonEventLink.eTypes.onClick, OnClickHome);

		transform.Find("_BL/btnShareForCoins").gameObject.SetActive(false);
		transform.Find("_BL/sprCoinTiny").gameObject.SetActive(false);
		transform.Find("_BL/txtShareForLabel").gameObject.SetActive(false);
		transform.Find("_BL/txtShareForValue").gameObject.SetActive(false);

		fxTitle = transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>();


		transform.Find("list3_r/txtCoins").GetComponent<UILabel>().alpha = 0.5f;

		mCoinFx = GetComponentInChildren<UiFxCoinTravel>();

		txtCoins = transform.Find("_TL/txtCoins").GetComponent<UILabel>();

		fxSpinner = GetComponentInChildren<UiFxSpinner>();
		fxSpinner.Hide();

	}
	
	void OnClickRetry(params object[] args) {
		
		// The level tag is built from zoneSelected + 1 passed through NumberFormat.MakeDigits with
		// 2 digits.
		GoogleAnalyticsHelper.TrackEvent("level" + NumberFormat.MakeDigits( (LocalStorage.zoneSelected + 1), 2 ), "replay");
		GoogleAnalyticsHelper.TrackPage("level" + NumberFormat.MakeDigits( (LocalStorage.zoneSelected + 1), 2 ) + "/replay");
		
		RegisterFinalScores();
		
		UiManager.Goto(UiManager.eStates.stateHangar);

	}

	void OnClickHome(params object[] args) {

		RegisterFinalScores();

		UiManager.Goto(UiManager.eStates.stateHome);

	}

	public override void Destroy() {

	}

	public override void Leave() {

		// Stops any result or count-up coroutine still running, so none of them writes to the
		// labels after leaving.
		StopAllCoroutines();

		fxSpinner.Hide();

	}

	public override void Enter() {
		
		fxSpinner.Hide();

		// Clearing the flag lets the next Retry or Home credit this new run.
		mRegisteredFinalScores = false;

		btnBlockShareDistance = false;

		UiManager.StopGameSfx();

		fxSpinner.InitHidden();

		fxTitle.TweenMessage(new string[] {
			Translate.Get("goTitleGameOver"),
		}, 0, true);

		UILabel txtCoins = transform.Find("_TL/txtCoins").GetComponent<UILabel>();
		txtCoins.text = Translate.FormatNumber(LocalStorage.coinsTotal);

		UILabel txtShareFor = transform.Find("_BL/txtShareForValue").GetComponent<UILabel>();
		// The reward comes from COINS_REWARD_SHARE_DISTANCE_FB at the stored
		// showedShareDistanceIndex; the widgets showing it were hidden in Init.
		txtShareFor.text = Translate.FormatNumber(Const.COINS_REWARD_SHARE_DISTANCE_FB[LocalStorage.showedShareDistanceIndex]);

		StartCoroutine(IRenderResults(
			UiManager.game.GetDistance(),
			UiManager.game.GetDistanceAbsolute(),
			UiManager.game.GetCoinCount(),
			UiManager.game.GetStuntsCount(),
			UiManager.game.GetStuntsCoins()
		));

	}

	IEnumerator IRenderResults(float distance, float distanceAbsolute, int collectedHeroCoins, int numStunts, int numStuntCoins) {

		int coinsDistance = 0;
		int coinsStunts = 0;
		int coinsCollected = 0;

		var txtDescriptions = new UILabel[4];
		var txtCoinValues = new UILabel[4];
		var sprLines = new UISprite[4];
		var sprCoins = new UISprite[4];

		var txtDistance = transform.Find("list0_r/txt80px").GetComponent< UILabel >();
		var txtStunts = transform.Find("list1_r/txtStunts").GetComponent< UILabel >();
		txtDistance.text = string.Empty;
		txtStunts.text = string.Empty;

		// Rows list0 to list3 each have a label, line, coin value and coin sprite. All start
		// transparent, with labels at x 0 so they can slide to x 70 when revealed.
		for(int i = 0; i < 4; ++i){
			
			txtDescriptions[i] = transform.Find("list" + i.ToString() + "_l/txtLabel").GetComponent< UILabel >();
			txtDescriptions[i].alpha = 0f;
			txtDescriptions[i].transform.localPosition = new Vector3(0, 0, 0);
			
			sprLines[i] = transform.Find("list" + i.ToString() + "_l/sprLine").GetComponent< UISprite >();
			sprLines[i].alpha = 0f;
			
			txtCoinValues[i] = transform.Find("list" + i.ToString() + "_r/txtCoins").GetComponent< UILabel >();
			txtCoinValues[i].alpha = 0f;
			txtCoinValues[i].text = "0";

			sprCoins[i] = transform.Find("list" + i.ToString() + "_r/sprCoinTiny").GetComponent< UISprite >();
			sprCoins[i].alpha = 0;

		}

		UILabel txtRecord = transform.Find("list0_r/txtRecordValue").GetComponent< UILabel >();
		UISprite sprRecord = transform.Find("list0_r/sprRecordFlag").GetComponent< UISprite >();
		txtRecord.alpha = 0;
		sprRecord.alpha = 0;

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.4f));

		float tStep = 0.18f;

		// Reveals the rows one at a time: the line first, then 0.1 s later the label, value and
		// coin, then a wait of tStep before the next row, about 0.28 s per row.
		for(int i = 0; i < 4; ++i){

			TweenAlpha.Begin(sprLines[i].gameObject, tStep, 1);

			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.1f));

			TweenAlpha.Begin(txtDescriptions[i].gameObject, tStep, 1);
			TweenPosition.Begin(txtDescriptions[i].gameObject, tStep, new Vector3(70, 0, 0));

			TweenAlpha.Begin(txtCoinValues[i].gameObject, tStep, 1);
			TweenAlpha.Begin(sprCoins[i].gameObject, tStep, 1);

			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tStep));

		}

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.2f));

		float tDuration = 0f;
		float tBreak = 0.4f;

		// Running total shown in row 3; each section counts row 3 up from this value by the
		// section's coins, then adds them.
		int heroCoinsNew = 0;

		//-------------------------------------------------------
		// Distance

		coinsDistance = GameEconomy.getCoinsForDistance(distance);

		// The distance text uses at most 8 steps of 0.05 s: 5.7 m gives 5 steps and 250 m gives 8.
		// Under 1 m there are 0 steps and the final "0m" is set at once.
		int stepsCustom = Math.Min( (int)Mathf.Floor(distance), 8);
		StartCoroutine(ICountCoinFieldUp(stepsCustom, 0.05f, txtDistance, "#m", 0, (int)Mathf.Floor(distance), false));

		CountCoinFieldUp(txtCoinValues[0], "#", 0, coinsDistance, false);

		// Only the total's duration is waited on; the distance row counts the same amount, so it
		// gets the same step count and both end together.
		tDuration = CountCoinFieldUp(txtCoinValues[3], "#", heroCoinsNew, heroCoinsNew + GameEconomy.getCoinsForDistance(distance), false);
		heroCoinsNew += coinsDistance;

		if (UiManager.game.GetNewRecordAchieved()) {
			txtRecord.text = Translate.FormatNumber( (int)Mathf.Floor(LocalStorage.distanceBest) );
			TweenAlpha.Begin(txtRecord.gameObject, 0.2f, 1);
			TweenAlpha.Begin(sprRecord.gameObject, 0.2f, 1);
		}
		else {
			txtRecord.alpha = 0;
			sprRecord.alpha = 0;
		}

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tDuration + tBreak));

		//-------------------------------------------------------
		// Stunts

		coinsStunts = numStuntCoins;

		stepsCustom = Math.Min( numStunts, 8);
		StartCoroutine(ICountCoinFieldUp(stepsCustom, 0.05f, txtStunts, "#", 0, numStunts, false));

		CountCoinFieldUp(txtCoinValues[1], "#", 0, coinsStunts, false);

		tDuration = CountCoinFieldUp(txtCoinValues[3], "#", heroCoinsNew, heroCoinsNew + coinsStunts, false);
		heroCoinsNew += coinsStunts;

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tDuration + tBreak));

		//-------------------------------------------------------
		// Coins

		coinsCollected = collectedHeroCoins;

		CountCoinFieldUp(txtCoinValues[2], "#", 0, collectedHeroCoins, false);

		tDuration = CountCoinFieldUp(txtCoinValues[3], "#", heroCoinsNew, heroCoinsNew + coinsCollected, false);
		heroCoinsNew += coinsCollected;

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(1.5f));

		// heroCoinsNew now equals distance coins plus stunt coins plus pickup coins, the same sum
		// RegisterFinalScores adds, so the total tween ends on the value that will be stored.
		mCoinFx.FxCoinTravelBack(sprCoins[3].gameObject, heroCoinsNew);
		mCoinFx.FxTextTween(txtCoins, "#", "#", LocalStorage.coinsTotal, LocalStorage.coinsTotal + heroCoinsNew);

	}

	void RegisterFinalScores() {

		// The analytics score is sent on every call; only the coin and best-distance update below
		// is guarded by the flag.
		GoogleAnalyticsHelper.TrackEvent("game", "score", (int) UiManager.game.GetDistanceAbsolute() );

		if (!mRegisteredFinalScores) {

			mRegisteredFinalScores = true;

			float distance = UiManager.game.GetDistance();
			float distanceAbsolute = UiManager.game.GetDistanceAbsolute();
			int collectedHeroCoins = UiManager.game.GetCoinCount();
			int numStunts = UiManager.game.GetStuntsCount();
			int numStuntCoins = UiManager.game.GetStuntsCoins();

			int coinsGameRun = 0;

			// Add up all the coins for a final countup
			coinsGameRun += GameEconomy.getCoinsForDistance(distance);
			coinsGameRun += collectedHeroCoins;
			coinsGameRun += numStuntCoins;

			// Update persistence coins
			LocalStorage.coinsTotal += coinsGameRun;

			// The best distance only ever grows, and it uses the absolute distance rather than the
			// one used for coins.
			LocalStorage.distanceBest = Mathf.Max( distanceAbsolute, LocalStorage.distanceBest );
		
		}

		// Writes the stored total into the top coin label right away.
		txtCoins.text = mCoinFx.GetTextTweenString("#", "#", LocalStorage.coinsTotal);

	}
	
	float CountCoinFieldUp(UILabel txt, string template, int startVal, int endVal, bool playSoundSteps = true) {
		
		// The step count comes from mCoinFx.getSpriteCount for the difference and is forced to 0
		// when start and end are equal.
		int steps = mCoinFx.getSpriteCount(endVal-startVal);
		
		steps = (startVal == endVal) ? 0 : steps;
		float tStep = UiFxCoinTravel.tStep * 0.25f;
		
		StartCoroutine(ICountCoinFieldUp(steps, tStep, txt, template, startVal, endVal, playSoundSteps));
		
		// Returns the count-up's length, steps × tStep, for the caller to wait on, while the
		// coroutine itself runs in parallel.
		return tStep * steps;
		
	}
	
	IEnumerator ICountCoinFieldUp(int steps, float tStep, UILabel txt, string template, int startVal, int endVal, bool playSoundSteps) {
		
		float A = startVal;
		float B = endVal;
		float range = B - A;
		
		for(int i = 0; i < steps; ++i) {
			// The value for step i is Ceil(A + (i+1)/steps × range), so 0 to 10 in 4 steps shows
			// 3, 5, 8, 10. With 0 steps the loop is skipped and no division by zero happens.
			float v = Mathf.Ceil( A + ((i+1)/(float)steps) * range );
			txt.text = template.Replace("#", Translate.FormatNumber( (int) (Mathf.Floor(v)) ));
			
			if (playSoundSteps) {
				Sfx.Play(soundCoin);
			}
			
			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tStep));
		}
		
		// Always ends on the exact endVal, including when steps is 0.
		txt.text = template.Replace("#", Translate.FormatNumber(endVal));
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0));
		
	}
	
}
