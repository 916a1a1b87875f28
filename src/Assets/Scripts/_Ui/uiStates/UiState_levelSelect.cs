/*
 * Runs the zone-selection screen. Init wires the back and start buttons plus nine zone buttons.
 * Enter shows the special-coin tally and starts the intro animation coroutine. A zone click is
 * accepted only if the zone is within LocalStorage.zoneUnlockedMax (or Const.IS_DEBUG is set). An
 * accepted click stores the zone in LocalStorage.zoneSelected, redraws the button sprites, waits
 * 0.3 s and switches to the hangar state. Leave stops all coroutines, so neither the intro nor a
 * pending hangar switch keeps running after the screen is left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//============================================================
// 	UiState_levelSelect
//============================================================

public class UiState_levelSelect : UiState 
{
	
	 	public UIFont 		fntTealSmall;
	 	public UIFont 		fntTealBig;
		public UIFont 		fntOrangeBig;
		public UIFont 		fntOrangeSmall;
	
		UiFxTitleMessage 	fxTitle;


	//============================================================

	public override void Init() {

		// Events
		AddEvent("btnBack", UiButtonEventLink.eTypes.onClick, Goto,  	UiManager.eStates.stateHome);
		AddEvent("btnStart", UiButtonEventLink.eTypes.onClick, OnClickNext);


		// Zones are indexed 0..8, matching the objects btnZone0..btnZone8; each index is passed as
		// the event argument and read back as args[0] in OnClickLevelSelect.
		for (int n = 0; n < 9; n++) {
			AddEvent("btnZone" + n.ToString(), UiButtonEventLink.eTypes.onClick, OnClickLevelSelect, n);
		}

		// fx 
		fxTitle 	= transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>();

	}



	public override void Enter() {

		GoogleAnalyticsHelper.TrackEvent("menu", "zoneSelect");


	 	// The translated title holds its lines separated by '|', and each piece is handed to the
	 	// title effect.
	 	fxTitle.TweenMessage(Translate.Get("cTitle").Split('|'));

		// FindObjectOfType returns null when no buggy view is in the scene, hence the check before
		// hiding it.
		Ui3dBuggyView view = (Ui3dBuggyView)FindObjectOfType(typeof(Ui3dBuggyView));
		if (view) {
			view.Hide();
		}


		// show special coins earned
		bool[] lsaCoins = LocalStorage.coinsSpecial;
		// Counts the true flags, so [true, false, true, false…] gives 2 and the label reads "2/9";
		// the fixed "/9" matches the nine zones.
		int lsaCoinsEarned = 0;
		for (int i = 0; i < lsaCoins.Length; i ++) {
			if (lsaCoins[i]) lsaCoinsEarned++;
		}
		transform.Find("_TL/txtLsaCoins").GetComponent<UILabel>().text = lsaCoinsEarned.ToString() + "/9";
		// The counter, big coin icon and caption are only shown once at least one special coin has
		// been earned.
		transform.Find("_TL/txtLsaCoins").gameObject.SetActive(lsaCoinsEarned != 0);
		transform.Find("_TL/sprLsaCoinBig").gameObject.SetActive(lsaCoinsEarned != 0);
		transform.Find("_TL/txtLsaCoinsLabel").gameObject.SetActive(lsaCoinsEarned != 0);
		
	 	InitLevelSelect();

	}


	public override void Leave() {
		// Stops both the intro animation and a hangar switch still waiting in IOnClickLevelSelect.
		StopAllCoroutines();
	}




	//============================================================
	// Level Select 
	//============================================================


	void InitLevelSelect() {
	 
	

		StartCoroutine(IInitLevelSelect());
	}



	/// <summary>
	/// Works in two passes over the nine zones. The first pass snaps every zone to its start state:
	/// background scale 1, font by selection, texts at alpha 0. The planet then spins in. The
	/// second pass reveals the zones one by one, starting a new zone every tStep*0.5 = 0.06 s, so
	/// the whole reveal takes about 0.05 + 9 × 0.06 ≈ 0.59 s.
	/// </summary>
	IEnumerator IInitLevelSelect() {


		int iterations 	= 9;
		int i 			= 0;

		float tStep 	= 0.12f;
		
		

		// RENDER INITS

	
		RenderInitButtons();


			while (i < iterations) {

				// Level Text
				UISprite btnBkg 	= transform.Find("btnZone" + i.ToString() + "/bkg").GetComponent<UISprite>();
	

				// A duration of 0 applies the scale immediately, so the second pass always grows
				// from 1.
				TweenScale.Begin(btnBkg.gameObject, 0, Vector3.one * 1f);


				UILabel txtTitle 	= transform.Find("txtGroup" + i.ToString() + "/txtHead").GetComponent<UILabel>();
				UILabel txtSubTitle = transform.Find("txtGroup" + i.ToString() + "/txtSub").GetComponent<UILabel>();
				// The selected zone gets the big font; MakePixelPerfect then resizes the label to
				// fit the newly assigned font.
				if (i == LocalStorage.zoneSelected) {
					txtTitle.font 	= fntTealBig;
				} else {
					txtTitle.font 	= fntTealSmall;
				}
				txtTitle.MakePixelPerfect();

				// Each description entry must read "heading|subheading"; index [1] throws if the
				// translation has no '|'.
				txtTitle.text 		= Translate.Get("cDescription" + i.ToString()).Split('|')[0];
				txtSubTitle.text 	= Translate.Get("cDescription" + i.ToString()).Split('|')[1];

				TweenAlpha.Begin(txtTitle.gameObject, 0, 0);
				TweenAlpha.Begin(txtSubTitle.gameObject, 0, 0);

			
				i ++;
			}

		
			// UPDATE 

			UISprite sprMoon = transform.Find("sprPlanet").GetComponent<UISprite>();
			// The planet starts rotated 45°, at 80% of its 351×352 size and invisible; after a
			// 0.05 s wait it tweens back to 0°, full size and full alpha over 0.5 s.
			TweenRotation.Begin(sprMoon.gameObject, 0, Quaternion.Euler(new Vector3(0, 0, 45)));
			TweenScale.Begin(sprMoon.gameObject, 0, new Vector3(351, 352, 1) * 0.8f);
			sprMoon.alpha 			= 0;
			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.05f));

			float tSpin 			= 0.5f;
			TweenRotation.Begin(sprMoon.gameObject, tSpin, Quaternion.Euler(new Vector3(0, 0, 0)));
			TweenScale.Begin(sprMoon.gameObject, tSpin, new Vector3(351, 352, 1) * 1f);
			TweenAlpha.Begin(sprMoon.gameObject, tSpin, 1);




				// Indexed by zone number below, so this array needs at least nine entries.
				bool[] lsaCoins 	= LocalStorage.coinsSpecial;



		i = 0;
		while (i < iterations) {

			// Level Text
			UISprite btnBkg 	= transform.Find("btnZone" + i.ToString() + "/bkg").GetComponent<UISprite>();

			// The background grows from scale 1 to 79 over 0.12 s.
			TweenScale.Begin(btnBkg.gameObject, tStep, Vector3.one * 79);

			// _Texts

			// Level Text
			UILabel txtTitle 	= transform.Find("txtGroup" + i.ToString() + "/txtHead").GetComponent<UILabel>();
			UILabel txtSubTitle = transform.Find("txtGroup" + i.ToString() + "/txtSub").GetComponent<UILabel>();


				// The selected zone fades its texts to full opacity; the others stop at half.
				if (i == LocalStorage.zoneSelected) {
					TweenAlpha.Begin(txtTitle.gameObject, tStep, 1);
					TweenAlpha.Begin(txtSubTitle.gameObject, tStep, 1);
				} else {
					TweenAlpha.Begin(txtTitle.gameObject, tStep, 0.5f);
					TweenAlpha.Begin(txtSubTitle.gameObject, tStep, 0.5f);
				}


				UISprite sprLsa 	= transform.Find("sprLsa" + i.ToString()).GetComponent<UISprite>();
					if (lsaCoins[i]) {
						sprLsa.spriteName 	= "ui_checkpoint_lsa_full";
					} else {
						sprLsa.spriteName 	= "ui_checkpoint_lsa_empty";
					}

				// Only half a step is waited, so consecutive zones' tweens overlap.
				yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tStep * 0.5f));
				i++;
			}

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0));
	}


	 
	 /// <summary>
	 /// Sets each zone's background sprite, with the selected state taking precedence over the
	 /// unlock state. Example: unlocked = 2 and selected = 1 gives zones 0 and 2 unlocked, zone 1
	 /// selected, and zones 3–8 locked.
	 /// </summary>
	 void RenderInitButtons() {
			int i 				= 0;
			int iterations 		= 9;
			int unlocked 		= LocalStorage.zoneUnlockedMax;
	 		int currentSelected = LocalStorage.zoneSelected;
				
			// RENDER
			while (i < iterations) {
				UISprite btnBkg 	= transform.Find("btnZone" + i.ToString() + "/bkg").GetComponent<UISprite>();
	
					if (i == currentSelected) {
						btnBkg.spriteName 	= "ui_checkpoint_btn_selected";
					} else {
						if (i <= unlocked) {
							btnBkg.spriteName 	= "ui_checkpoint_btn_unlocked";
						} else {
							btnBkg.spriteName 	= "ui_checkpoint_btn_locked";
						}
					}
				i ++;
			}
	 }



	/// <summary>
	/// The start button proceeds with the stored selection and skips the unlock check.
	/// </summary>
	void OnClickNext(params object[] args) {
	 		StartCoroutine(IOnClickLevelSelect(LocalStorage.zoneSelected));
	}

	void OnClickLevelSelect(params object[] args) {


	// The boxed int stored by AddEvent in Init.
	int zoneIdx = (int)args[0];


		// Clicks on locked zones are ignored, unless the debug constant is set.
		if (zoneIdx <= LocalStorage.zoneUnlockedMax || Const.IS_DEBUG) {

			LocalStorage.zoneSelected = zoneIdx;
	 		StartCoroutine(IOnClickLevelSelect(LocalStorage.zoneSelected));
	 		
	 	}
	}



	

	IEnumerator IOnClickLevelSelect(int zoneSel) {

		// Redraws first so the new selection is visible during the 0.3 s pause before the state
		// switch.
		RenderInitButtons();			
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.3f));
	 
		UiManager.Goto(UiManager.eStates.stateHangar);


	}


	
}
