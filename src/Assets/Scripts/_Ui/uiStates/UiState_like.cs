/*
 * Runs a reward screen with three external-link buttons. The first click on each link pays a
 * one-time coin reward, and the site opens only after the coin animation; later clicks open the
 * link immediately. The reward path sets isVisitingUrl, which blocks all three buttons until
 * IRewardCoins has credited LocalStorage.coinsTotal, waited out the animation and opened the URL.
 * A separate like flow calls fbWrapper.Like with confirm and timeout callbacks; isLikingProcessFB
 * blocks repeat requests while one is pending. LocalStorage.facebookLiked ensures the like reward
 * is paid once. UpdateUi redraws the coin total and hides each reward hint once it has been
 * claimed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//============================================================
// 	UiState_like
//============================================================

public class UiState_like : UiState 
{

	UiFxTitleMessage fxTitle;
	UiFxSpinner fxSpinner;
	UiFxCoinTravel mCoinFx;
	/// <summary>
	/// Stays true while a link reward is animating and blocks every link handler. Leave and Enter
	/// reset it, because StopAllCoroutines can cut IRewardCoins off before it clears the flag.
	/// </summary>
	bool isVisitingUrl 	= false;
	bool isLikingProcessFB 	= false;
	UILabel txtCoins;
	FbWrapper fbWrapper;

	//============================================================

	public override void Init() {


		// Events
		AddEvent("btnBack", 			UiButtonEventLink.eTypes.onClick, GoBack);
		AddEvent("btnFacebook", 		UiButtonEventLink.eTypes.onClick, OnClickFacebook);
		AddEvent("btnGotoYt", 			UiButtonEventLink.eTypes.onClick, OnClickYouTube);
		AddEvent("btnGotoLsaWebsite", 	UiButtonEventLink.eTypes.onClick, OnClickLsaWebsite);

		fxSpinner 		= GetComponentInChildren<UiFxSpinner>();



		// The bottom-centre like panel starts hidden; Enter hides it again when the like has
		// already been rewarded.
		transform.Find("_BC").gameObject.SetActive(false);

			fxTitle 		= transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>();
			mCoinFx 		= GetComponentInChildren<UiFxCoinTravel>();
			txtCoins 		= transform.Find("_TL/txtCoins").GetComponent<UILabel>();

		// Expects an FbWrapper in the scene and initialises it once, here.
		fbWrapper 		= (FbWrapper)FindObjectOfType(typeof(FbWrapper));
		fbWrapper.Init();

		fxSpinner.Hide();

	}

	public override void Destroy() {
	
	}


	public override void Leave() {
		StopAllCoroutines();
		// Coins are added before IRewardCoins first yields, so leaving mid-animation still keeps
		// the reward; only the URL opening is lost.
		fxSpinner.Hide();
		isVisitingUrl = false;
		isLikingProcessFB = false;
	}

	public override void Enter() {

		GoogleAnalyticsHelper.TrackEvent("menu", "alteRix");


		isVisitingUrl = false;
		isLikingProcessFB = false;
		fxTitle.TweenMessage(Translate.Get("lTitle").Split('|'));
		fxSpinner.Hide();



		UiLog.Log("ENTER, FB LIKED: " + LocalStorage.facebookLiked, UiLog.eSourceType.social);
		if (LocalStorage.facebookLiked) {
			UiLog.Log("HIDE BOTTOM CENTER FB STUFF", UiLog.eSourceType.social);
			transform.Find("_BC").gameObject.SetActive(false);
		} 

	

		UpdateUi();

	}






	//==========================
	// EVENTS 
	//=========================



	void OnClickYouTube(params object[] args) {
		if (!isVisitingUrl) {
			if (!LocalStorage.clickedYouTubeWebsite) {
					// The site is marked as claimed before the reward runs, so any later click
					// takes the direct-link branch.
					LocalStorage.clickedYouTubeWebsite = true;
					RewardCoins(transform.Find("btnGotoYt").gameObject , Const.COINS_REWARD_VISIT_YT, Const.URL_ALTERIX_YOUTUBE);
			} else {
					ClickLinkDirectly(Const.URL_ALTERIX_YOUTUBE);
			}
		}
	}

	void OnClickFacebook(params object[] args) {
		if (!isVisitingUrl) {
			if (!LocalStorage.clickedFacebookWebsite) {
					LocalStorage.clickedFacebookWebsite = true;
					RewardCoins(transform.Find("btnFacebook").gameObject , Const.COINS_REWARD_VISIT_FB, Const.URL_ALTERIX_FACEBOOK);
			} else {
					ClickLinkDirectly(Const.URL_ALTERIX_FACEBOOK);
			}
		}
	}

	void OnClickLsaWebsite(params object[] args) {
		if (!isVisitingUrl) {
			if (!LocalStorage.clickedBridevelWebsite) {
					LocalStorage.clickedBridevelWebsite = true;
					RewardCoins(transform.Find("btnGotoLsaWebsite").gameObject , Const.COINS_REWARD_VISIT_LSA, Const.URL_ALTERIX_LSA_WEBSITE);
			} else {
					ClickLinkDirectly(Const.URL_ALTERIX_LSA_WEBSITE);
			}
		}
	}







	


	void RewardCoins(GameObject goTarget, int coins, string gotoUrl ) {
		// Second guard so a reward cannot start while another is running, whatever the caller
		// checked.
		if (!isVisitingUrl) {
			isVisitingUrl = true;
			StartCoroutine(IRewardCoins( goTarget,  coins, gotoUrl));
		}
	}

	void ClickLinkDirectly(string url) {
	
		OpenUrl.Open(url);
	}

	IEnumerator IRewardCoins(GameObject goTarget, int coins, string gotoUrl ) {

		Debug.Log("GIVE COINS....");
		mCoinFx.FxCoinTravelBack(goTarget, coins);
		// The counter tweens from the old total to the new one, e.g. 100 → 100 + coins, while the
		// stored total jumps at once.
		mCoinFx.FxTextTween(txtCoins, "#", "#", LocalStorage.coinsTotal, LocalStorage.coinsTotal + coins);
		LocalStorage.coinsTotal += coins;

		UpdateUi();

		// Waits for the coin animation to finish plus 0.2 s before leaving the app for the URL.
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(mCoinFx.GetTimeTotalForAmount(coins)));
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.2f));


		ClickLinkDirectly(gotoUrl);
		isVisitingUrl = false;
	}









	//==========================
	// FACEBOOK 
	//=========================

	void OnClickedLikeFacebookReward(params object[] args) {
		// Ignored while a like request is still awaiting either callback; both callbacks clear the
		// flag and hide the spinner.
		if (!isLikingProcessFB) {

			isLikingProcessFB 	= true;

			fxSpinner.Show();

			UiLog.Log("OnClickFbTestMain", UiLog.eSourceType.social);
				
					UiLog.Log("fbWrapper.isLoggedIn " + fbWrapper.isLoggedIn, UiLog.eSourceType.social);

        	GoogleAnalyticsHelper.TrackEvent("fb-like", "click");
        	// Exactly one of OnLikeConfirmed or OnLikeTimedOut is expected to end the pending
        	// state.
        	fbWrapper.Like(OnLikeConfirmed, OnLikeTimedOut);

	  }
	}

	void OnLikeConfirmed() {
		fxSpinner.Hide();
		GoogleAnalyticsHelper.TrackEvent("fb-like", "successful");
		isLikingProcessFB = false;
		UiLog.Log("OnLikeConfirmed :)");
		UpdateUi();
		StartCoroutine(IOnLikeConfirmed());
	}

	void OnLikeTimedOut() {
		fxSpinner.Hide();

		isLikingProcessFB = false;
		UpdateUi();

		UiLog.Log("OnLikeTimedOut!");
	}

	IEnumerator IOnLikeConfirmed() {


		UiLog.Log("IOnLikeConfirmed: PREVIOUS LIKED: " + LocalStorage.facebookLiked);
		// Pays only when no like was recorded before, so a repeated confirmation does not pay
		// twice. Coins and the liked flag are stored before the first yield.
		if (!LocalStorage.facebookLiked) {
			UiLog.Log("YES LIKE WAS CONFIRMED!! :)");
			mCoinFx.FxCoinTravelBack(transform.Find("_BC/sprCoinTiny").gameObject, Const.COINS_REWARD_LIKE_FB);
			mCoinFx.FxTextTween(txtCoins, "#", "#", LocalStorage.coinsTotal, LocalStorage.coinsTotal + Const.COINS_REWARD_LIKE_FB);
			LocalStorage.coinsTotal += Const.COINS_REWARD_LIKE_FB;
			LocalStorage.facebookLiked = true;

			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(mCoinFx.GetTimeTotalForAmount(Const.COINS_REWARD_LIKE_FB)));

			UpdateUi();
			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.2f));
		} 

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0));
	}


	
	

	//==========================
	// UPDATE 
	//=========================

	void UpdateUi() {
		
	

		txtCoins.text 		= Translate.FormatNumber(LocalStorage.coinsTotal);
	

		// VISIT FOR

		setSubElementsVisibility(0, !LocalStorage.clickedBridevelWebsite);
		// Slot 0 reflects the website button's claimed flag, slot 1 Facebook and slot 2 YouTube;
		// the reward values below use the same order.
		setSubElementsVisibility(1, !LocalStorage.clickedFacebookWebsite);
		setSubElementsVisibility(2, !LocalStorage.clickedYouTubeWebsite);


		// VISIT - REWARD VALUES
		
		transform.Find("txtRewardValue" + 0).GetComponent<UILabel>().text = Translate.FormatNumber(Const.COINS_REWARD_VISIT_LSA);
		transform.Find("txtRewardValue" + 1).GetComponent<UILabel>().text = Translate.FormatNumber(Const.COINS_REWARD_VISIT_FB);
		transform.Find("txtRewardValue" + 2).GetComponent<UILabel>().text = Translate.FormatNumber(Const.COINS_REWARD_VISIT_YT);

		transform.Find("_BC/txtLikeRewardValue").GetComponent<UILabel>().text = Translate.FormatNumber(Const.COINS_REWARD_LIKE_FB);


		// Once the like has been rewarded, the whole like offer (button, value, caption and coin)
		// is hidden.
		transform.Find("_BC/btnLikeForCoins").gameObject.SetActive(!LocalStorage.facebookLiked);
		transform.Find("_BC/txtLikeRewardValue").gameObject.SetActive(!LocalStorage.facebookLiked);
		transform.Find("_BC/txtShareForLabel").gameObject.SetActive(!LocalStorage.facebookLiked);
		transform.Find("_BC/sprCoinTiny").gameObject.SetActive(!LocalStorage.facebookLiked);

	}

	/// <summary>
	/// nr selects the suffixed objects txtVisitFor{nr}, txtRewardValue{nr} and sprCoinTiny{nr}.
	/// </summary>
	void setSubElementsVisibility(int nr, bool visible ) {

		transform.Find("txtVisitFor" + nr).gameObject.SetActive(visible);
		transform.Find("txtRewardValue" + nr).gameObject.SetActive(visible);
		transform.Find("sprCoinTiny" + nr).gameObject.SetActive(visible);
	}

}
