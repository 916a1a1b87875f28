/*
 * Drives the home menu screen. Init wires each button either to a handler here or to a direct
 * UiManager state change, sets up or hides the competition widgets from the Const flags and
 * country, and fills the top-left label with any active debug flags. Enter logs the page view,
 * hides any Ui3dBuggyView, snaps the "_slide" group back to its origin and resets the title
 * effect. The first press of Start sets LocalStorage.showedStory and runs IShowStory, which slides
 * the panel down, types the story and then tweens the title; later presses go straight to level
 * select.
 */
using UnityEngine;
using System.Collections;

public class UiState_home : UiState {
	private bool isActive = false;
	
	public UiState_home() {}
	
	public override void Init() {
		tweenAnimationsOut = false;
		
		AddEvent( "btnStart", UiButtonEventLink.eTypes.onClick, OnClickStart );
		AddEvent( "btnSkip", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateLevelSelect );
		AddEvent( "btnHome", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateHome );
		
		// Competition stuff
		if (Const.IS_COMPETITION_TIME) {
			AddEvent( "btnWinTrip", UiButtonEventLink.eTypes.onClick, OnClickWinTrip );
			AddEvent( "btnLegal", UiButtonEventLink.eTypes.onClick, OnClickTripLegal );
			
			// Only AU and NZ get a translated message; any other country keeps the label active
			// but empty.
			if (Const.COUNTRY == Const.eCountry.AU) {
				transform.Find("_slide/_R/txtWinTripMessage").GetComponent<UILabel>().text = Translate.Get("hmWinTripMessage4");
			} else if (Const.COUNTRY == Const.eCountry.NZ) {
				transform.Find("_slide/_R/txtWinTripMessage").GetComponent<UILabel>().text = Translate.Get("hmWinTripMessage2");
			} else {
				transform.Find("_slide/_R/txtWinTripMessage").GetComponent<UILabel>().text = string.Empty;
			}
			
			transform.Find("_slide/_R/btnLegal").GetComponent<UISprite>().spriteName = Const.COMPETITION_LEGAL_SPLASH_SPRITENAME;
		} else {
			// Outside competition time the four competition objects on the right are deactivated
			// instead of being filled.
			transform.Find("_slide/_R/btnWinTrip").gameObject.SetActive(false);
			transform.Find("_slide/_R/txtWinTripMessage").gameObject.SetActive(false);
			transform.Find("_slide/_R/sprCan").gameObject.SetActive(false);
			transform.Find("_slide/_R/btnLegal").gameObject.SetActive(false);
		}
		
		AddEvent( "btnLucky", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateLucky );
		
		AddEvent( "btnSettings", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateSettings );
		AddEvent( "btnLike", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateLike );
		
		AddEvent( "btnVersionNumber", UiButtonEventLink.eTypes.onClick, OnClickVersionNumber );
		
		UILabel txtVersionNumber = transform.Find("_TL/txtVersionNumber").GetComponent<UILabel>();
		// Cleared first so a build with no flags shows nothing; each set flag appends a segment,
		// e.g. IS_DEBUG and DO_RESET_SETTINGS alone give "WARNING: IS DEBUG; DO RESET SETTINGS; ".
		txtVersionNumber.text = string.Empty;
		if (Const.IS_DEBUG || Const.DO_ENGINE_VARS_OVERRIDE || Const.DO_RESET_SETTINGS || Const.DO_HIDE_UI_GAME) {
			txtVersionNumber.text = "WARNING: ";
			if (Const.IS_DEBUG) { txtVersionNumber.text += "IS DEBUG; "; }
			if (Const.DO_ENGINE_VARS_OVERRIDE) { txtVersionNumber.text += "DO ENGINE VARS OVERRIDE; "; }
			if (Const.DO_RESET_SETTINGS) { txtVersionNumber.text += "DO RESET SETTINGS; "; }
			if (Const.DO_HIDE_UI_GAME) { txtVersionNumber.text += "DO HIDE UI GAME; "; }
		}
		
		// Debug menu
		if (Const.IS_DEBUG) {
			AddEvent( "btnTmpClearSettings", UiButtonEventLink.eTypes.onClick, OnClickTmpClearSettings );
		} else {
			transform.Find("_slide/_BL/btnTmpClearSettings").gameObject.SetActive(false);
		}
		
		transform.Find("_slide/_B").gameObject.SetActive(false);
	}
	
	public override void Enter() {
		GoogleAnalyticsHelper.TrackPage("main");
		
		Ui3dBuggyView buggy = (Ui3dBuggyView)FindObjectOfType(typeof(Ui3dBuggyView));
		// FindObjectOfType yields null when no such view exists, so the check lets the home screen
		// open without one.
		if (buggy) buggy.Hide();
		
		UiFxTitleMessage fxTitle = transform.Find("_L/_title").GetComponent<UiFxTitleMessage>();
		
		// A zero-duration tween snaps "_slide" back to the origin, undoing the move to y -640 made
		// by IShowStory, so returning here shows the menu again.
		TweenPosition.Begin(transform.Find("_slide").gameObject, 0, new Vector3(0f, 0f, 0f));
		fxTitle.Reset();
		
		isActive = true;
	}
	
	public override void Leave() {
		isActive = false;
		
		StopAllCoroutines();
	}
	
	private void OnClickTmpClearSettings(params object[] args) {
		LocalStorage.Reset();
		transform.Find("_TL/txtVersionNumber").GetComponent<UILabel>().text = "CLEARED ALL SETTINGS!";
	}
	
	private void OnClickStart(params object[] args) {
		// The flag is set before the story starts, so any later press takes the else branch even
		// if this screen is left mid-story.
		if (!LocalStorage.showedStory) {
			GoogleAnalyticsHelper.TrackEvent("menu", "storyIntro");
			
			// Do story!
			LocalStorage.showedStory = true;
			Stop();
			StartCoroutine(IShowStory());
		} else {
			UiManager.Goto( UiManager.eStates.stateLevelSelect );
		}
	}
	
	private IEnumerator IShowStory() {
		UILabel txtStory = transform.Find("_slide/_BL/txtStory").GetComponent<UILabel>(); 
		UiFxTitleMessage fxTitle = transform.Find("_L/_title").GetComponent<UiFxTitleMessage>();
		
		txtStory.text = string.Empty;
		// With t = 0.6 the panel slide takes 0.6s; typing begins after 0.3s and the title tween
		// after 0.6s.
		float t = 0.6f;
		TweenPosition.Begin(transform.Find("_slide").gameObject, t, new Vector3(0f, -640f, 0f));
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(t * 0.5f));
		
		// Not yielded on, so typing runs alongside the second wait and the title tween.
		StartCoroutine(IRenderStory());
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(t * 0.5f));
		fxTitle.TweenMessage(Translate.Get("stTitle").Split('|'));
	}
	
	private IEnumerator IRenderStory() {
		UILabel txtStory = transform.Find("_slide/_BL/txtStory").GetComponent<UILabel>();
		string msg = Translate.Get("stStory");
		string[] rChars = new string[7] { "!", "?", ":", "\"", "&", "-", "+/" };
		// Each step shows the first i + 1 characters plus one random glyph from rChars, omitted on
		// the last step so the final text is exact; "Hi" shows "H?" then "Hi".
		for (int i = 0; i < msg.Length; i++) {
			txtStory.text = msg.Substring(0, i + 1);
			if (i < msg.Length - 1) {
				txtStory.text += rChars[Random.Range(0, rChars.Length)];
			}
			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(.00008f));
		}
	}

	private void OnClickTripLegal(params object[] args) {
		OpenUrl.Open(Const.URL_WIN_TRIP_LEGAL);
	}
	
	private void OnClickWinTrip(params object[] args) {
		UiManager.Goto( UiManager.eStates.stateProduct );
	}
	
	private void OnClickVersionNumber(params object[] args) {
		// Replaces whatever the label holds, including the debug warning or the cleared-settings
		// notice.
		transform.Find("_TL/txtVersionNumber").GetComponent<UILabel>().text = "V " + Const.VERSION_NUMBER;
	}
	
	private void OnClickDekstopStoreIos(params object[] args) {
		OpenUrl.Open(Const.URL_STORE_IOS);
	}
	private void OnClickDekstopStoreAndroid(params object[] args) {
		OpenUrl.Open(Const.URL_STORE_ANDROID);
	}
	
	private void Update() {
		if (isActive) {
		
		}
	}
}
