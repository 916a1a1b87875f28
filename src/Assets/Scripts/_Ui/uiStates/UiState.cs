/*
 * Base behaviour for one UI screen. On Awake it attaches a UiButtonEventLink to each UIButton and
 * UIImageButton found below it, and it collects star and meteor sprites for a background
 * animation. Subclasses override Init, Enter, Leave and Destroy, and they wire their buttons
 * through AddEvent, which finds a link by its object name without regard to case. TweenIn and
 * TweenOut start or stop the star and meteor coroutines and pass the call on to the transition
 * widgets gathered by Init_Transition_Widgets. Goto, GoBack, GotoGame and GotoHome share the
 * button-callback signature and hand navigation to UiManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



public class UiState : MonoBehaviour
{
	[HideInInspector]
	public string id = string.Empty;

	UiTransitionWidget[] aTransitions;
	[HideInInspector]
	public UIPanel panel;
	/// <summary>
	/// Filled only in Awake. getButtonById searches just these links, so AddEvent cannot find a
	/// button added later.
	/// </summary>
	List<UiButtonEventLink> lBtnLinks = new List<UiButtonEventLink> ();
	[HideInInspector]
	public bool tweenAnimationsIn = true;
	[HideInInspector]
	public bool tweenAnimationsOut = true;
	
	Transform trTileAnimation;
	Transform[] trSprStars;
	Transform[] trSprMeteors;
	Vector3[] trSprMeteorsStartPos;

	public bool IS_ACTIVE = false;


	/// <summary>
	/// Static, so it is shared by every UiState. It becomes true at the first GotoGame call and
	/// then stays true.
	/// </summary>
	static bool analyticsPressedStart = false;
	
	public void Awake ()
	{
		panel = GetComponent<UIPanel>();
		id = gameObject.name;

		if(panel == null) {
			Debug.Log("PANEL MISSING: "+name);
		}
		
		
		UiButtonEventLink btnLink;
		
		UIButton[] aBtns = GetComponentsInChildren<UIButton>();

		
		foreach (UIButton eachButton in aBtns) {
			// A game object that holds both a UIButton and a UIImageButton gets two links, and
			// getButtonById returns the one added first.
			btnLink = eachButton.gameObject.AddComponent<UiButtonEventLink> ();
			lBtnLinks.Add (btnLink);
		}
		
		UIImageButton[] aImgBtns = GetComponentsInChildren<UIImageButton>();
		
		foreach (UIImageButton eachButton in aImgBtns) {
			btnLink = eachButton.gameObject.AddComponent<UiButtonEventLink> ();
			lBtnLinks.Add (btnLink);
		}


		//special	
		trTileAnimation = transform.FindChild("sprTile");



		List<Transform> listStars = new List<Transform>();
		List<Transform> listMeteors = new List<Transform>();

		// Only direct children, and the children of a direct child named _slide, are searched, and
		// the names must match exactly.
		foreach(Transform child in transform) {
			if(child.name == "sprStar"){
				listStars.Add(child);
			}else if(child.name == "sprMeteor"){
				listMeteors.Add(child);
			}else if(child.name == "_slide"){
				//special case
				foreach(Transform child2 in child) {
					if(child2.name == "sprStar"){
						listStars.Add(child2);
					}else if(child2.name == "sprMeteor"){
						listMeteors.Add(child2);
					}
				}
			}
		}

		//convert to array
		trSprStars = new Transform[listStars.Count];
		for (int i = 0; i < trSprStars.Length; i++) {
			Transform star = listStars[i];
			trSprStars[i] = star;

			// Each star starts at a random alpha between 0.1 and 1.
			star.GetComponent<UISprite>().alpha = UnityEngine.Random.Range(0.1f,1f);
		}

		trSprMeteors = new Transform[listMeteors.Count];
		trSprMeteorsStartPos = new Vector3[listMeteors.Count];
		for (int i = 0; i < trSprMeteors.Length; i++) {
			Transform meteor = listMeteors[i];
			trSprMeteors[i] = meteor;
			// The start position is stored because IMeteorShoot moves each meteor 1200 units away
			// and puts it back at this point on every cycle.
			trSprMeteorsStartPos[i] = new Vector3(meteor.localPosition.x,meteor.localPosition.y,meteor.localPosition.z);

			// Meteors begin fully transparent. The flicker and shoot coroutines raise the alpha
			// later.
			meteor.GetComponent<UISprite>().alpha = 0;
		}
	}
	
	
	void Update ()
	{
		if(trTileAnimation != null) {
			// The tile sprite scrolls diagonally at 12 units per second and wraps every 22 units.
			// C# % keeps the sign of the left operand, so at time 2 the offset is -24 % 22 = -2,
			// and the value stays in (-22, 0].
			float timer = Time.time;
			float w = 22f; //worldscreen size
			float h = 22f;
			//speed
			trTileAnimation.localPosition = new Vector3((timer*-12f)%w, (timer*-12f)%h ,0);
		}
	}

	public void Init_Transition_Widgets ()
	{
		// This array is cached here and stays null until this method runs. Stop iterates it, and
		// so do TweenIn and TweenOut when their tween flags are set, so this method has to run
		// before any of those calls.
		aTransitions = GetComponentsInChildren<UiTransitionWidget>();
		
		foreach (UiTransitionWidget each in aTransitions) {
			each.Init(this);
		}
		
		TranslateLabel[] aLabels = transform.GetComponentsInChildren<TranslateLabel>();
		
		foreach (TranslateLabel each in aLabels) {
			each.Init();
		}
	}
	
	
	public virtual void Init ()
	{
		
		
	}
	
	public virtual void Destroy ()
	{
		
		
	}
	
	public virtual void Enter ()
	{
		
	}
	
	public virtual void Leave ()
	{
		
	}
	
	
	
	public void Stop ()
	{
		// Ends every coroutine on this behaviour, including the star and meteor loops, and then
		// stops each transition widget.
		StopAllCoroutines();
		foreach (UiTransitionWidget each in aTransitions) {
			each.Stop();
		}
	}
	
	public float TweenIn ()
	{
		// The background animation starts even when tweenAnimationsIn is false.
		StarsAniStart();
		MeteorAniStart();

		if (tweenAnimationsIn) {

			foreach (UiTransitionWidget each in aTransitions) {
				each.TweenIn();
			}
			
			// Returns 0.5 when the transition widgets were tweened and 0 when they were skipped.
			return 0.5f;
		} else {
			return 0f;
		}
	}
	
	public float TweenOut ()
	{
		StarsAniStop();
		MeteorAniStop();

		if (tweenAnimationsOut) {

			foreach (UiTransitionWidget each in aTransitions) {
				each.TweenOut();
			}
			
			return 0.5f;
		} else {
			return 0f;
		}
	}
	
	
	public void TweenAlphaSet (Transform tSet, float tDuration, float alpha)
	{
		// Fades the given transform and its direct children to the alpha over tDuration. Deeper
		// descendants are not touched.
		TweenAlpha.Begin (tSet.gameObject, tDuration, alpha);
		
		foreach (Transform each in tSet) {
			Debug.Log("TRANSOFRM ALPHA: "+each.name);
			TweenAlpha.Begin (each.gameObject, tDuration, alpha);
		}
		
	}

	void StarsAniStart ()
	{

		foreach (Transform star in trSprStars){
			star.GetComponent<UISprite>().alpha = UnityEngine.Random.Range(0.1f,1f);
			StartCoroutine(ITwinkle(star.GetComponent<UISprite>()));
		}
	}
	
	void StarsAniStop ()
	{
		StopCoroutine("ITwinkle");
	}
	
	IEnumerator ITwinkle (UISprite spr)
	{
		// One twinkle cycle runs as follows: wait A (0.5 to 2 s), fade to full alpha over D/2,
		// fade to 0.15 over D/2, then wait B (0.5 to 1 s). For example, with D = 1.2 each fade
		// takes 0.6 s. All waits use CoroutineTools.WaitForRealSeconds.
		float t_wait_A = UnityEngine.Random.Range (0.5f, 2f);
		float t_wait_B = UnityEngine.Random.Range (0.5f, 1f);
		float t_wait_D = UnityEngine.Random.Range (0.5f, 1.9f);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds (t_wait_A));
		TweenAlpha.Begin(spr.gameObject,t_wait_D/2,1);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds (t_wait_D/2));
		TweenAlpha.Begin(spr.gameObject,t_wait_D/2,0.15f);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds (t_wait_D/2));
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds (t_wait_B));
		// Repeats by starting a fresh coroutine rather than looping, so the sequence keeps going
		// until its coroutines are stopped.
		StartCoroutine(ITwinkle(spr));
	}
	
	
	
	
	void MeteorAniStart (){


		// The two meteor arrays share indices, so trSprMeteorsStartPos[i] is the stored start of
		// trSprMeteors[i].
		for(int i = 0; i < trSprMeteors.Length; i++){
			StartCoroutine(IMeteorShoot(trSprMeteors[i].GetComponent<UISprite>(),trSprMeteorsStartPos[i]));
			StartCoroutine(IMeteorFlickr(trSprMeteors[i].GetComponent<UISprite>()));
		}

		
	}
	
	void MeteorAniStop ()
	{
		StopCoroutine("IMeteorShoot");
		StopCoroutine("IMeteorFlickr");
	}


	
	IEnumerator IMeteorShoot (UISprite spr, Vector3 posStart)
	{
		float t_wait_A = UnityEngine.Random.Range (0.5f, 2f); //delay position
		float t_wait_B = UnityEngine.Random.Range (0.5f, 1f); //delay coroutine

		//reset  position
		spr.transform.localPosition = new Vector3(posStart.x,posStart.y,posStart.z);
		// Each shot stretches the meteor's y scale to a random value from 59 to 310 and keeps x
		// and z.
		spr.transform.localScale = new Vector3(spr.transform.localScale.x,UnityEngine.Random.Range (59f, 310f),spr.transform.localScale.z);
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds (t_wait_A)); //delay shoot
		spr.alpha = 1f;

		// The direction of travel is the sprite's z rotation minus 90 degrees. A z of 90 gives an
		// angle of 0 and moves the meteor 1200 units along +x; a z of 180 moves it along +y.
		float angle = (spr.transform.localEulerAngles.z-90)*Mathf.Deg2Rad;

		float targetPosDistance = 1200f;

		// The flight lasts half of 3 to 4.5 s, which is 1.5 to 2.25 s.
		float animationDuration = (UnityEngine.Random.Range (3f,4.5f))/2;

		TweenPosition.Begin(spr.gameObject,animationDuration,new Vector3(spr.transform.localPosition.x + Mathf.Cos(angle)*targetPosDistance,spr.transform.localPosition.y + Mathf.Sin(angle)*targetPosDistance,spr.transform.localPosition.z));

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds (animationDuration));

		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds (t_wait_B)); //delay coroutine
		StartCoroutine(IMeteorShoot(spr,posStart));
	}
	
	IEnumerator IMeteorFlickr (UISprite spr)
	{


		float t_wait_D = UnityEngine.Random.Range (0.05f, 3f); //duration flicker  
		// Brightness alternates: below 0.5 the sprite tweens up to 0.7 to 1, otherwise down to 0
		// to 0.4, over 0.05 to 3 s, and then the coroutine restarts. The alpha is read at the
		// start of each cycle, after the previous tween has had its full duration.
		if (spr.alpha < 0.5) {
			TweenAlpha.Begin (spr.gameObject, t_wait_D, UnityEngine.Random.Range (0.7f, 1f));
		} else {
			TweenAlpha.Begin (spr.gameObject, t_wait_D, UnityEngine.Random.Range (0f, 0.4f));
		}

		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds (t_wait_D));
		StartCoroutine(IMeteorFlickr(spr));
	}

	public void AddEvent (string id, UiButtonEventLink.eTypes eventType, UiButtonEventLink.dOnEvent method)
	{
		// When no extra args are given, the callback receives a single empty string.
		AddEvent(id,eventType,method,new object[]{string.Empty});
	}

	public void AddEvent (string id, UiButtonEventLink.eTypes eventType, UiButtonEventLink.dOnEvent method, params object[] args)
	{
		// An unknown id is ignored without error. The overload that takes a link throws instead.
		UiButtonEventLink btnLink = getButtonById (id);
		
		if (btnLink) {
			btnLink.setEvent (eventType, method, args);
		}
	}

	public void AddEvent (UiButtonEventLink btnLink, UiButtonEventLink.eTypes eventType, UiButtonEventLink.dOnEvent method, params object[] args)
	{		
		if (btnLink) {
			btnLink.setEvent (eventType, method, args);
		} else {
			throw new ArgumentException("btnLink doesn't exist");
		}
	}

	
	public void Goto (params object[] args)
	{
		// args[0] must hold a boxed int. Unboxing a boxed long or float to int here throws
		// InvalidCastException.
		UiManager.Goto ((UiManager.eStates)((int)args [0]));
	}


	public void GoBack (params object[] args)
	{
		UiManager.GoBack ();
	}

	public void GotoGame (params object[] args)
	{

		//analytics
		if(!analyticsPressedStart){
			// The first GotoGame call from any state records a start page and a start event. Later
			// calls record only a restart event.
			analyticsPressedStart=true;
			GoogleAnalyticsHelper.TrackPage("start");
			GoogleAnalyticsHelper.TrackEvent("game","start");
		}else{
			GoogleAnalyticsHelper.TrackEvent("game","restart");
		}

		// The level label is the selected zone plus one, passed through NumberFormat.MakeDigits
		// with 2, and it is tracked both as a page and as an event.
		GoogleAnalyticsHelper.TrackPage("level"+NumberFormat.MakeDigits(LocalStorage.zoneSelected+1,2)+"/start");
		GoogleAnalyticsHelper.TrackEvent("level"+NumberFormat.MakeDigits(LocalStorage.zoneSelected+1,2),"start");

		UiManager.GotoGame ();
	}

	public void GotoHome (params object[] args)
	{
		
		UiManager.GotoHome ();
	}

	public UISlider getSliderById (string id)
	{
		// Matching ignores case and returns the first slider found, or null.
		id = id.ToLower ();
		
		UISlider[] aSliders = GetComponentsInChildren<UISlider>();
		
		foreach (UISlider eachSlider in aSliders) {
			if (eachSlider.name.ToLower () == id) {
				return eachSlider;
			}
		}
		
		return null;
	}

	UiButtonEventLink getButtonById (string id)
	{
		
		id = id.ToLower ();
		
		foreach (UiButtonEventLink btn in lBtnLinks) {
			if (btn.name.ToLower () == id) {
				return btn;
			}
		}
		
		return null;
	}



	void OnDrawGizmos(){

		if(this != null) {

			BoxCollider collider = GetComponentInChildren<BoxCollider>();
			
			if(collider != null) {
				//caution: box collider need to be anchored center
				Bounds b = collider.bounds;
				
				// The bounds start from the first box collider and grow to enclose every box
				// collider below the state. They then get a 0.1 margin and zero depth before being
				// drawn in red.
				BoxCollider[] aCols = GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider eachCol in aCols) {
					b.Encapsulate(eachCol.bounds);
				}
				
				b.Expand(Vector3.one * 0.1f);
				b.size=new Vector3(b.size.x,b.size.y,0);
				
				
				Gizmos.color = new Color(1,0,0,0.5f);
				Gizmos.DrawWireCube(b.center,b.size);
				Gizmos.DrawIcon(b.min,"iconPanel.png");
			}


			//
			// ALWAYS DRAW VISIBLE AREA GIZMOS
			//


			float w = 1024;
			float h = 600;

			// The 1024 x 600 green frame is scaled by the UI root's x scale divided by 600 /
			// manualHeight. With a manualHeight of 600, the ratio is just the root's x scale.
			float ratio = getUiRoot().gameObject.transform.localScale.x / (h/ getUiRoot().manualHeight);
			Gizmos.color = ColorTools.HexToColor_24bit ("6cff00");
			Gizmos.DrawWireCube(transform.position,new Vector3(w,h,0)*ratio);

			Gizmos.DrawCube(transform.position,Vector3.one*0.08f);
		}
	}

	UIRoot getUiRoot()
	{

		// Scans every active GameObject and returns the first UIRoot found, or null. OnDrawGizmos
		// calls it twice per draw.
		GameObject[] allGos = (GameObject[])FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in allGos)
		{
			if (go.GetComponent<UIRoot>())
			{
				return go.GetComponent<UIRoot>();
			}
		}

		return null;

	}



}
