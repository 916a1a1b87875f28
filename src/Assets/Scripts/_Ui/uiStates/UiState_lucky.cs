/*
 * Runs a three-ball pick game. StartGame picks one winning ball with a random prize from
 * Const.SPACE_BALLS_PRICES, and the other two get SPACE_BALLS_PRICES_LOOSE. A pick spends one of
 * LocalStorage.spaceBallsTotal, credits the prize and shows the win dialog 0.6 s later. It also
 * moves the next free-game time to now plus SPACE_BALLS_NEXT_ROUND_HOURS and reschedules the
 * notification. IEndGame then animates the result and calls CheckForNewGame, which starts another
 * round while balls remain. ICountDown reruns every second: with no balls left it shows the
 * remaining time and grants one ball once that time has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//============================================================
// 	SpaceBalls - Game
//============================================================

public class UiState_lucky : UiState 
{

	UiFxTitleMessage fxTitle;
	UiFxCoinTravel mCoinFx;
	UILabel txtCoins;
	UILabel txtCountdown;
	UILabel txtBallsCount;
	UILabel txtIntro;

	Ui3dSpaceBalls ui3dBalls;

	/// <summary>
	/// These three arrays and _prices are parallel, all indexed by ball number 0..2.
	/// </summary>
	UILabel[] txtValues 	= new UILabel[3];
	UISprite[] sprCoins 	= new UISprite[3];
	UISprite[] sprRings 	= new UISprite[3];


	int[] _prices 		= new int[3];

	/// <summary>
	/// Set by StartGame and cleared by the first pick, so only one ball counts per round.
	/// </summary>
	bool _gameClickAble;

	//============================================================

	public override void Init() {

		// Events

		AddEvent("btnBack", 		UiButtonEventLink.eTypes.onClick, GoBack);
		AddEvent("btnBuyMoreGames", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateBuyCoins);

		AddEvent("btnBall0", UiButtonEventLink.eTypes.onClick, OnClickBall, 0);
		AddEvent("btnBall1", UiButtonEventLink.eTypes.onClick, OnClickBall, 1);
		AddEvent("btnBall2", UiButtonEventLink.eTypes.onClick, OnClickBall, 2);

		// The dialogs belong to UiManager; their buttons are wired here once.
		AddEvent(UiManager.GetDialog("DialogNoBallsLeft").GetButtonById("btnOk"), UiButtonEventLink.eTypes.onClick, OnDialogClose);
		AddEvent(UiManager.GetDialog("DialogNoBallsLeft").GetButtonById("btnBuyMoreBalls"), UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateBuyCoins);
		AddEvent(UiManager.GetDialog("DialogWon").GetButtonById("btnOk"), UiButtonEventLink.eTypes.onClick, OnDialogClose);


		// Intis
		txtValues[0] 	= transform.Find("btnBall0/txtCoinWin").GetComponent<UILabel>();
		txtValues[1] 	= transform.Find("btnBall1/txtCoinWin").GetComponent<UILabel>();
		txtValues[2] 	= transform.Find("btnBall2/txtCoinWin").GetComponent<UILabel>();

		sprCoins[0] 	= transform.Find("btnBall0/sprCoin").GetComponent<UISprite>();
		sprCoins[1] 	= transform.Find("btnBall1/sprCoin").GetComponent<UISprite>();
		sprCoins[2] 	= transform.Find("btnBall2/sprCoin").GetComponent<UISprite>();

		sprRings[0] 	= transform.Find("btnBall0/sprRing").GetComponent<UISprite>();
		sprRings[1] 	= transform.Find("btnBall1/sprRing").GetComponent<UISprite>();
		sprRings[2] 	= transform.Find("btnBall2/sprRing").GetComponent<UISprite>();


		// fx 
		fxTitle 		= transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>();
		mCoinFx 		= GetComponentInChildren<UiFxCoinTravel>();
		txtCoins 		= transform.Find("_TL/txtCoins").GetComponent<UILabel>();
		txtIntro 		= transform.Find("_TL/txtIntro").GetComponent<UILabel>();
		txtCountdown 	= transform.Find("txtNextFreeGame").GetComponent<UILabel>();
		txtBallsCount 	= transform.Find("_TR/txtSpaceBallsCount").GetComponent<UILabel>();

		ui3dBalls 		= (Ui3dSpaceBalls)FindObjectOfType(typeof(Ui3dSpaceBalls));

		LocalStorage.dateNextSpaceBallsGame = LocalStorage.dateNextSpaceBallsGame;

	}


	void OnDialogClose(params object[] args) {
		UiManager.CloseAllDialogs();
	}

	public override void Leave() {
		// Ends the self-restarting countdown chain and any running end-of-round animation.
		StopAllCoroutines();
		UiManager.CloseAllDialogs();
		ui3dBalls.Hide();
	}



	void UpdateUi() {
		txtBallsCount.text 	= NumberFormat.MakeDigits(LocalStorage.spaceBallsTotal, 3);
		txtCoins.text 		= Translate.FormatNumber(LocalStorage.coinsTotal);

		if (LocalStorage.spaceBallsTotal > 0) {
			txtIntro.text 	= Translate.Get("ssIntroText");
		} else {
			txtIntro.text 	= Translate.Get("ssIntroTextNoBallsLeft");
		}
	}

	public override void Enter() {

		GoogleAnalyticsHelper.TrackEvent("menu", "spaceBalls");


		fxTitle.TweenMessage(Translate.Get("ssTitle").Split('|'));

		ui3dBalls.Reset();
		ui3dBalls.Show();


		UiManager.CloseAllDialogs();

		UpdateUi();

		// Starts the once-per-second countdown chain before the first round check.
		StartCoroutine(ICountDown());
		CheckForNewGame();
	}


	// -- COUNTDOWN
	IEnumerator ICountDown() {

		// The countdown only runs while the player has no balls.
		if (LocalStorage.spaceBallsTotal > 0) {
			txtCountdown.text = string.Empty;
		} else {
			var ts = LocalStorage.dateNextSpaceBallsGame.Subtract(DateTime.Now);
			// Negative once the saved time has passed, which triggers the free ball.
			if (ts.TotalSeconds > 0) {
				txtCountdown.text 	= Translate.Get("ssCountDownNext").Replace("#", GetTimeLeftFormatted());
			} else {
				txtCountdown.text 	=  string.Empty;
				// Grants one ball and sets a new wait via ExpandTime, so the next free ball comes
				// at least SPACE_BALLS_NEXT_ROUND_HOURS later.
				LocalStorage.spaceBallsTotal ++;
				ExpandTime();

				UpdateUi();
				// With a ball now available, this starts a round straight away.
				CheckForNewGame();
			}
			
		}


		// Instead of looping, each run waits 1 s and launches a fresh copy of itself; only
		// StopAllCoroutines ends the chain.
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(1));	
		StartCoroutine(ICountDown());

	}



	void OnClickBall(params object[] args) {
		EndGame((int)args[0]);
	}


	void CheckForNewGame() {

	

		UpdateUi();

		// Without balls, every coin, ring and value widget is hidden.
		if (LocalStorage.spaceBallsTotal > 0) {
			StartGame();
		} else {
			foreach (UISprite s in sprCoins) {
				s.alpha = 0;
			}
			foreach (UISprite s in sprRings) {
				s.alpha = 0;
			}
			foreach (UILabel t in txtValues) {
				t.alpha = 0;
			}
		}

	}


	void StartGame() {


		// The int overload of Random.Range excludes its maximum, so winGame is 0..2 and randPrice
		// is a valid index. Example: winGame = 1 gives _prices = [LOOSE, jackpot, LOOSE].
		int winGame 	= UnityEngine.Random.Range(0, 3);
		int randPrice = UnityEngine.Random.Range(0, Const.SPACE_BALLS_PRICES.Length);
		int jackpot 	= Const.SPACE_BALLS_PRICES[randPrice];
		for (int i = 0; i < 3; i ++) {
			_prices[i] 			= winGame == i ? 	jackpot : Const.SPACE_BALLS_PRICES_LOOSE;
		}


		_gameClickAble 	= true;

		ui3dBalls.Reset();
		ui3dBalls.Show();


		foreach (UISprite s in sprCoins) {
			s.alpha = 1;
		}
		foreach (UISprite s in sprRings) {
			s.alpha = 1;
			// Rings reset to 274 × 0.5 = 137; IEndGame grows the picked ring to 274 × 2.4 = 657.6
			// as it fades out.
			s.transform.localScale = Vector3.one * 274 * 0.5f;
		}
		foreach (UILabel t in txtValues) {
			t.alpha = 1;
		}


		txtValues[0].text 	= Translate.FormatNumber(_prices[0]);
		txtValues[1].text 	= Translate.FormatNumber(_prices[1]);
		txtValues[2].text 	= Translate.FormatNumber(_prices[2]);




	}




	//===================================
	// PLAY 
	//==================================
	void EndGame(int nr) {


		// With no balls, a click only opens the no-balls dialog showing the time left.
		if (LocalStorage.spaceBallsTotal == 0) {


			UiManager.ShowDialog("DialogNoBallsLeft");
			Transform dlg = UiManager.GetDialogTransform("DialogNoBallsLeft");
			if (dlg != null) {
				UiFxTitleMessage msg 		= dlg.Find("_title").GetComponent<UiFxTitleMessage>();
				msg.TweenMessage(Translate.Get("ssDialogNoMoreTitle").Split('|'));

				UILabel txtBottomMsg 		= dlg.Find("txtMsgBottom").GetComponent<UILabel>();
				txtBottomMsg.text 			= Translate.Get("ssDialogNoMoreMsgBottom").Replace("#", GetTimeLeftFormatted());

			}



		} else {


		 if (_gameClickAble) {
			LocalStorage.spaceBallsTotal --;
			UpdateUi();




			int coins 			= _prices[nr];

			// You won
			if (_prices[nr] > 0) {
				mCoinFx.FxCoinTravelBack(sprCoins[nr].gameObject, coins);
				mCoinFx.FxTextTween(txtCoins, "#", "#", LocalStorage.coinsTotal, LocalStorage.coinsTotal + coins);
				LocalStorage.coinsTotal += coins;
			}
			// The win dialog appears even for a losing pick, showing that pick's value.
			StartCoroutine(IShowWinDialog(coins));
			// Every pick resets the next free-game time to now plus the configured hours, even if
			// balls remain.
			ExpandTime();
			_gameClickAble 		= false;
			StartCoroutine(IEndGame(nr));

		}


		}
	}


	IEnumerator IShowWinDialog(int coins) {

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.6f));

		UiManager.ShowDialog("DialogWon");

		Transform dlg = UiManager.GetDialogTransform("DialogWon");
		if (dlg != null) {
			UiFxTitleMessage fxMsg 		= dlg.Find("_title").GetComponent<UiFxTitleMessage>();
			fxMsg.TweenMessage(Translate.Get("ssDialogWonTitle").Split('|'));

			UILabel txtVal 				= dlg.Find("txtCoins").GetComponent<UILabel>();
			txtVal.text 				= Translate.FormatNumber(coins);

			UILabel txtBottomMsg 		= dlg.Find("txtMsgBottom").GetComponent<UILabel>();
			txtBottomMsg.text 			= Translate.Get("ssDialogWonMsgBottom").Replace("#", GetTimeLeftFormatted());
		}
	}




	/// <summary>
	/// The picked 3D ball must exist at index nr. The timeline is a 2 s explosion, a 0.3 s fade and
	/// a 0.5 s pause, so the next round begins about 2.8 s after the pick.
	/// </summary>
	IEnumerator IEndGame(int nr) {

		ui3dBalls.spaceBalls[nr].Explode();


		TweenScale.Begin(sprRings[nr].gameObject, 0.7f, Vector3.one * 274 * 2.4f);
		TweenAlpha.Begin(sprRings[nr].gameObject, 0.7f, 0);

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(2));


		UpdateUi();


		foreach (UISprite spr in sprCoins) {
			TweenAlpha.Begin(spr.gameObject, 0.3f, 0);
		}
		foreach (UILabel txt in txtValues) {
			TweenAlpha.Begin(txt.gameObject, 0.3f, 0);
		}


		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.3f));
		UpdateUi();


		ui3dBalls.Reset();

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.5f));
		UpdateUi();
		CheckForNewGame();

	}


	/// <summary>
	/// Stores now plus SPACE_BALLS_NEXT_ROUND_HOURS as the next free-game time and reschedules the
	/// notification for that moment.
	/// </summary>
	void ExpandTime() {


		// SAVE NEW TIME 
		DateTime newDate 	= DateTime.Now;
		newDate 			= newDate.AddHours(Const.SPACE_BALLS_NEXT_ROUND_HOURS);
		LocalStorage.dateNextSpaceBallsGame = newDate;

		// RESET NOTIFICATION
		NotificationTools.ResetSchedule(newDate, Translate.Get("ssNotificationMessageBody"));
	}


	/// <summary>
	/// TimeSpan.Hours excludes whole days, so 25 h left shows as 1 in the hours field; the three
	/// parts are joined with colons.
	/// </summary>
	string GetTimeLeftFormatted() {
		TimeSpan ts 		= LocalStorage.dateNextSpaceBallsGame.Subtract(DateTime.Now);
		int hours 		= ts.Hours % 24;
		int minutes 	= ts.Minutes % 60;
		int seconds 	= ts.Seconds % 60;
		return NumberFormat.MakeDigits(hours, 2) + ":" + NumberFormat.MakeDigits(minutes, 2)+ ":" + NumberFormat.MakeDigits(seconds, 2);			
	}
}
