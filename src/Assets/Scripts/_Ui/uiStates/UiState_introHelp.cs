/*
 * Plays a short controls tutorial as a chain of coroutine steps. Enter records
 * UiManager.ui_eStateNow, stops game sound and calls Goto(0); Goto stops every coroutine, stores
 * the step in lastStepGoto and starts that step, and each step ends by calling Goto with the next
 * number, giving intro, forward, backwards, boost, then exit at 4. The skip button calls
 * Goto(lastStepGoto + 1), cutting the current step short. Each control step clears the sprites,
 * highlights one button with FadeButtonStates, types a two-line heading through SetMessageTop,
 * fades in its icons, holds for tStay seconds and fades out. At step 4 the screen goes to the
 * game, or back to pause when the recorded state was pause.
 */
using UnityEngine;
using System.Collections;

public class UiState_introHelp : UiState {
	private UISprite sprControlItemBack = null;
	private UISprite sprControlItemBoost = null;
	private UISprite sprControlItemForward = null;
	private UISprite sprVehicle = null;
	
	private UISprite iconBoostArrows = null;
	private UISprite iconArrow = null;
	private UISprite iconCircle = null;
	private UISprite iconBoostStreak = null;
	
	private UILabel txtTopA = null;
	private UILabel txtTopB = null;
	private UISprite iconTop = null;
	
	private UISprite sprFlashForward = null;
	private UISprite sprFlashBack = null;
	private UISprite sprFlashBoost = null;
	
	/// <summary>
	/// Alphas for dimmed and highlighted control buttons, passed to FadeButtonStates.
	/// </summary>
	private float alphaBtnsInactive = 0.1f;
	private float alphaBtnsActive = 1f;
	
	/// <summary>
	/// tStay is how long each step holds once its icons are shown; tButtonFadeInOut times button
	/// and icon fades and the waits around them.
	/// </summary>
	private float tStay = 3.0f;
	private float tStep = 0.3f;
	private float tButtonFadeInOut = 0.2f;
	
	/// <summary>
	/// back, forward and boost (0 to 2) index the arrays in FadeButtonStates, so their order must
	/// match; all is -1 so it matches no index.
	/// </summary>
	private enum eTypeSprButton {
		back = 0,
		forward,
		boost,
		
		all = -1
	};
	
	/// <summary>
	/// Degrees the vehicle tilts: positive for forward, negative for backwards.
	/// </summary>
	private float aVehicleSpin = 30f;
	
	public AudioClip sfxWarning = null;
	private float xArrowOffset = 110.4971f;
	private float xCircleOffset = 20f;
	
	private UiManager.eStates previousUiState = UiManager.eStates.stateHangar;
	/// <summary>
	/// -1 before any step; reset on each Enter just before Goto(0) sets it to 0.
	/// </summary>
	private int lastStepGoto = -1;
   
	public UiState_introHelp() {}
	
	public override void Init() {
		AddEvent( "btnSkip", UiButtonEventLink.eTypes.onClick, OnSkipClick );
		
		sprVehicle = transform.Find("sprVehicle").GetComponent<UISprite>();
		
		// Only the _controlA layout is used; _controlB is hidden below.
		transform.Find("_controlA").gameObject.SetActive(true);
		sprControlItemBack = transform.Find("_controlA/_BL/btnBreakAndTilt/spr").GetComponent<UISprite>();
		sprControlItemBoost = transform.Find("_controlA/_BR/btnBoostAndTilt/spr").GetComponent<UISprite>();
		sprControlItemForward = transform.Find("_controlA/_BR/btnForwardAndTilt/spr").GetComponent<UISprite>();
		
		sprFlashForward = transform.Find("_controlA/_BR/btnForwardAndTilt/sprGlow").GetComponent<UISprite>();
		sprFlashBack = transform.Find("_controlA/_BL/btnBreakAndTilt/sprGlow").GetComponent<UISprite>();
		sprFlashBoost = transform.Find("_controlA/_BR/btnBoostAndTilt/sprGlow").GetComponent<UISprite>();
		
		transform.Find("_controlB").gameObject.SetActive(false);
		
		iconBoostArrows = transform.Find("sprBoostArrows").GetComponent<UISprite>();
		iconArrow = transform.Find("sprArrow").GetComponent<UISprite>();
		iconCircle = transform.Find("sprSpinCircle").GetComponent<UISprite>();
		iconBoostStreak = transform.Find("sprBoostStreaks").GetComponent<UISprite>();
		
		txtTopA = transform.Find("_grpTitle/txtTitleA").GetComponent<UILabel>();
		txtTopB = transform.Find("_grpTitle/txtTitleB").GetComponent<UILabel>();
		iconTop = transform.Find("_grpTitle/sprIcon").GetComponent<UISprite>();
	}
	
	public override void Destroy() {}
	
	public override void Enter() {
		previousUiState = UiManager.ui_eStateNow;
		lastStepGoto = -1;
		
		UiManager.StopGameSfx(true);
		
		Goto(0);
	}
	
	public override void Leave() {
		StopAllCoroutines();
	}
	
	private void OnSkipClick(params object[] args) {
		GotoNext();
	}
	private void GotoNext() {
		Goto(lastStepGoto + 1);
	}
	
	private void Goto(int section) {
		
		// The warning sound plays for steps 1 to 4, including the exit at 4, but not for the intro
		// step.
		if (section > 0 && section <= 4) Sfx.Play(sfxWarning);
		
		// Stopping first keeps an earlier step from later calling Goto as well, which would run
		// two chains; when called from a step's own coroutine that coroutine stops at its next
		// yield, while the rest of this call still runs.
		StopAllCoroutines();
		lastStepGoto = section;
		
		if (section == 0) {
			StartCoroutine(IIntro());
		} else if (section == 1) {
			StartCoroutine(IIntroForward());
		} else if (section == 2) {
			StartCoroutine(IIntroBackwards());
		} else if (section == 3) {
			StartCoroutine(IIntroBoost());
		} else if (section >= 4) {
			if (previousUiState != UiManager.eStates.statePause) {
				UiManager.Goto(UiManager.eStates.stateGame);
			} else {
				UiManager.Goto(UiManager.eStates.statePause);
			}
		}
	}
	
	/// <summary>
	/// Puts every sprite and label back to hidden and the vehicle upright and visible, so a step
	/// started by skip begins from the same state as one reached normally.
	/// </summary>
	private void clearSprites() {
		sprControlItemBack.alpha = 0f;
		sprControlItemBoost.alpha = 0f;
		sprControlItemForward.alpha = 0f;
		iconBoostArrows.alpha = 0f;
		iconArrow.alpha = 0f;
		iconBoostStreak.alpha = 0f;
		iconCircle.alpha = 0f;
		sprFlashBack.alpha = 0f;
		sprFlashBoost.alpha = 0f;
		sprFlashForward.alpha = 0f;
		txtTopA.text = string.Empty;
		txtTopB.text = string.Empty;
		iconTop.alpha = 0f;
		
		TweenRotation.Begin(sprVehicle.gameObject, 0, Quaternion.Euler(new Vector3(0f,0f,0f)));
		sprVehicle.alpha = 1f;
	}
	
	private IEnumerator IIntro() {
		clearSprites();
		
		// Hidden here, overriding clearSprites, so it can fade in after half a second.
		sprVehicle.alpha = 0f;
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.5f));
		TweenAlpha.Begin(sprVehicle.gameObject, .3f, 1f);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.5f));
		
		// With type all every button takes the first alpha, so all three dim to alphaBtnsInactive
		// before the first step.
		FadeButtonStates(eTypeSprButton.all, tButtonFadeInOut, alphaBtnsInactive, 0f);
		
		Goto(1);
	}
	
	private IEnumerator IIntroForward() {
		clearSprites();
		
		FadeButtonStates(eTypeSprButton.forward, tButtonFadeInOut, alphaBtnsActive, alphaBtnsInactive);
		SetMessageTop(eTypeSprButton.forward);
		
		Vector3 vS = iconArrow.transform.localScale;
		// Forward negates the arrow's x scale and puts the arrow and circle on the other side;
		// IIntroBackwards restores positive scales with Mathf.Abs.
		iconArrow.transform.localScale = new Vector3(-vS.x, vS.y, vS.z);
		iconArrow.transform.localPosition = new Vector3(xArrowOffset, 0f, 0f);
		iconCircle.transform.localPosition = new Vector3(-xCircleOffset, 0f, 0f);
		vS = iconCircle.transform.localScale;
		iconCircle.transform.localScale = new Vector3(-Mathf.Abs(vS.x), vS.y, vS.z);
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tButtonFadeInOut));
		
		TweenAlpha.Begin(iconArrow.gameObject, .3f, 1f);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.3f));
		TweenAlpha.Begin(iconCircle.gameObject, .3f, 1f);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.3f));
		// Arrow, circle and tilt appear one after another, 0.3s apart.
		TweenRotation.Begin(sprVehicle.gameObject, 0.3f, Quaternion.Euler(new Vector3(0f,0f,aVehicleSpin)));
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.3f));
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tStay));
		
		// Icons and the vehicle tilt go back over the fades, then the step waits one fade time
		// before moving on.
		FadeIconsOut();
		FadeButtonStates(eTypeSprButton.all, tButtonFadeInOut, alphaBtnsInactive, 0f);
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tButtonFadeInOut));
		
		Goto(2);
	}
	
	private IEnumerator IIntroBackwards() {
		clearSprites();
		
		FadeButtonStates(eTypeSprButton.back, tButtonFadeInOut, alphaBtnsActive, alphaBtnsInactive);
		SetMessageTop(eTypeSprButton.back);
		
		Vector3 vS = iconArrow.transform.localScale;
		iconArrow.transform.localScale = new Vector3(Mathf.Abs(vS.x), vS.y, vS.z);
		iconArrow.transform.localPosition = new Vector3(-xArrowOffset, 0f, 0f);
		iconCircle.transform.localPosition = new Vector3(xCircleOffset, 0f, 0f);
		vS = iconCircle.transform.localScale;
		iconCircle.transform.localScale = new Vector3(Mathf.Abs(vS.x), vS.y, vS.z);
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tButtonFadeInOut));
		
		TweenAlpha.Begin(iconArrow.gameObject, .3f, 1f);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.3f));
		TweenAlpha.Begin(iconCircle.gameObject, .3f, 1f);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.3f));
		TweenRotation.Begin(sprVehicle.gameObject, 0.3f, Quaternion.Euler(new Vector3(0f,0f,-aVehicleSpin)));
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.3f));
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tStay));
		
		FadeIconsOut();
		FadeButtonStates(eTypeSprButton.all, tButtonFadeInOut, alphaBtnsInactive, 0f);
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tButtonFadeInOut));
		
		Goto(3);
	}
	
	private IEnumerator IIntroBoost() {
		clearSprites();
		
		FadeButtonStates(eTypeSprButton.boost, tButtonFadeInOut, alphaBtnsActive, alphaBtnsInactive);
		SetMessageTop(eTypeSprButton.boost);
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tButtonFadeInOut));
		
		// Boost shows streaks and arrows together and does not tilt the vehicle.
		TweenAlpha.Begin(iconBoostStreak.gameObject, .3f, 1f);
		TweenAlpha.Begin(iconBoostArrows.gameObject, .3f, 1f);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.3f));
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tStay));
		
		FadeIconsOut();
		FadeButtonStates(eTypeSprButton.all, tButtonFadeInOut, alphaBtnsInactive, 0f);
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tButtonFadeInOut));
		
		Goto(4);
	}
	
	private void SetMessageTop(eTypeSprButton type) {
		StopCoroutine("IRenderTxt");
		
		TweenAlpha.Begin(iconTop.gameObject, .3f, 1f);
		
		float rx = 0f;
		
		if (type == eTypeSprButton.forward) {
			// Each label translation must hold at least one '|': the part before goes to txtTopA,
			// the part after to txtTopB, and further parts are ignored; without a '|' index 1
			// throws.
			StartCoroutine(IRenderTxt(txtTopA, Translate.Get("ihLabelForward").Split('|')[0]));
			StartCoroutine(IRenderTxt(txtTopB, Translate.Get("ihLabelForward").Split('|')[1]));
			iconTop.spriteName = "ui_intro_mini_forward";
			
			rx = -216.4337f;
		} else if (type == eTypeSprButton.back) {
			StartCoroutine(IRenderTxt(txtTopA, Translate.Get("ihLabelBackwards").Split('|')[0]));
			StartCoroutine(IRenderTxt(txtTopB, Translate.Get("ihLabelBackwards").Split('|')[1]));
			iconTop.spriteName = "ui_intro_mini_reverse";
			
			rx = -216.4337f;
		} else if (type == eTypeSprButton.boost) {
			StartCoroutine(IRenderTxt(txtTopA, Translate.Get("ihLabelBoost").Split('|')[0]));
			StartCoroutine(IRenderTxt(txtTopB, Translate.Get("ihLabelBoost").Split('|')[1]));
			iconTop.spriteName = "ui_intro_mini_boost";
			
			rx = -54.34875f;
		}
		
		
		// Only the x of _grpTitle changes with the step; forward and backwards share one position
		// and boost has its own.
		Vector3 v = transform.Find("_grpTitle").localPosition;
		transform.Find("_grpTitle").localPosition = new Vector3(rx, v.y, v.z);
	}
	
	/// <summary>
	/// Same typewriter effect as on the home screen: prefix of i + 1 characters plus a random
	/// glyph, dropped on the last character; SetMessageTop runs it for both labels at once.
	/// </summary>
	private IEnumerator IRenderTxt(UILabel txt, string s) {
		txt.text = string.Empty;
		string[] rChars = new string[7] { "!", "?", ":", "\"", "&", "-", "+/" };
		for (int i = 0; i < s.Length; i++) {
			txt.text = s.Substring(0, i + 1);
			if (i < s.Length - 1) {
				txt.text += rChars[Random.Range(0, rChars.Length)];
			}
			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(.00008f));
		}
	}
	
	/// <summary>
	/// Fades the four icons to 0 over tButtonFadeInOut and turns the vehicle back upright over
	/// 0.3s; button sprites are handled separately by FadeButtonStates.
	/// </summary>
	private void FadeIconsOut() {
		float t = tButtonFadeInOut;
		TweenAlpha.Begin(iconArrow.gameObject, t, 0f);
		TweenAlpha.Begin(iconBoostArrows.gameObject, t, 0f);
		TweenAlpha.Begin(iconBoostStreak.gameObject, t, 0f);
		TweenAlpha.Begin(iconCircle.gameObject, t, 0f);
		
		TweenRotation.Begin(sprVehicle.gameObject, 0.3f, Quaternion.Euler(new Vector3(0f,0f,0f)));
	}
	
	/// <summary>
	/// For type forward with alphas 1 and 0.1, forward tweens to 1 and back and boost to 0.1; with
	/// all, every button tweens to alphaActive.
	/// </summary>
	private void FadeButtonStates(eTypeSprButton type, float tDuration, float alphaActive, float alphaInactive) {
		
		// Array order back, forward, boost matches the enum values.
		UISprite[] controlItems = new UISprite[] { sprControlItemBack, sprControlItemForward, sprControlItemBoost };
		UISprite[] flashItems = new UISprite[] { sprFlashBack, sprFlashForward, sprFlashBoost };
		// Forward and back share one flash colour and boost has another.
		Color[] flashColours = new Color[] { ColorTools.HexToColor_24bit("1efdfd"), ColorTools.HexToColor_24bit("1efdfd"), ColorTools.HexToColor_24bit("ffd52e") };
		
		for (int i = 0; i < 3; i++) {
			UISprite spr = controlItems[i];
			
			if (i == (int)type || type == eTypeSprButton.all) {
				TweenAlpha.Begin(spr.gameObject, tDuration, alphaActive);
			} else {
				TweenAlpha.Begin(spr.gameObject, tDuration, alphaInactive);
			}
		}
		
		// Every flash is reset to scale 145 first; only the one whose index equals type shows at
		// full alpha, growing to 580 while fading out over 0.5s, so with all none flashes.
		for (int i = 0; i < 3; i++) {
			UISprite spr = flashItems[i];
			spr.transform.localScale = new Vector3(145f, 145f, 1f);
			spr.color = flashColours[i];
			if (i == (int)type) {
				spr.alpha = 1f;
				TweenScale.Begin(spr.gameObject, 0.5f, new Vector3(145f, 145f, 1f) * 4);
				TweenAlpha.Begin(spr.gameObject, 0.5f, 0f);
			} else {
				spr.alpha = 0f;
			}
		}
	}
}
