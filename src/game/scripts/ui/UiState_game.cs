/*
 * Runs the in-game HUD state. Init wires the pause, drive and debug buttons. Enter resets the
 * message queue and starts the engine loop, and it starts the race unless UiManager.ui_eStateNow
 * is the pause or intro-help state. Messages pass through a first-in-first-out queue whose head is
 * the one on screen. queueMessage appends to it, IRenderQueue_A shows the head for
 * tDurationQueueMessage seconds, and IRenderQueue_B removes the head and starts A on the next
 * item, so the coroutines chain until the queue is empty. Sending the type already on screen again
 * refreshes its lines and restarts its timer instead of adding to the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using P31RestKit;

public class UiState_game : UiState {

	public AudioClip sfxCoinCollect;
	public AudioClip sfxBuggyLaunch;
	public AudioClip sfxGameOver;
	/// <summary>
	/// Icon shown beside a queued message; it stays at alpha 0 unless the message names a sprite.
	/// </summary>
	UISprite uiSprMsgIcon;

	UiFxTitleMessage fxTitle;
	/// <summary>
	/// Seconds each message stays up before IRenderQueue_B removes it; IRenderQueue_Extend restarts
	/// the same span.
	/// </summary>
	float tDurationQueueMessage = 1.5f;

	float tLastRenderFinish;

	/// <summary>
	/// Pending messages; index 0 is the one currently displayed and is removed only after its
	/// display time ends.
	/// </summary>
	List<QueueGameMessageItem> queue = new List<QueueGameMessageItem>();

	bool mActiveMessage = false;
	
	public override void Init(){
		
		AddEvent("btnPause", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.statePause);

		// Layout A is the active control set; _controlB stays hidden and in this class is touched
		// only by IIntroPcButtonsFadeOut.
		transform.Find("_controlA").gameObject.SetActive(true);
		transform.Find("_controlB").gameObject.SetActive(false);
		AddEvent("btnForwardAndTilt", UiButtonEventLink.eTypes.onDown, OnAccelerateAndTiltDown);
		AddEvent("btnForwardAndTilt", UiButtonEventLink.eTypes.onUp, OnAccelerateAndTiltUp);
		AddEvent("btnBreakAndTilt", UiButtonEventLink.eTypes.onDown, OnBreakAndTiltDown);
		AddEvent("btnBreakAndTilt", UiButtonEventLink.eTypes.onUp, OnBreakAndTiltUp);
		AddEvent("btnBoostAndTilt", UiButtonEventLink.eTypes.onDown, OnBoostDown);
		AddEvent("btnBoostAndTilt", UiButtonEventLink.eTypes.onUp, OnBoostUp);

		uiSprMsgIcon = transform.Find("sprMsgIcon").GetComponent<UISprite>();
		uiSprMsgIcon.alpha = 0;

		AddEvent("btnTmpGameOver", UiButtonEventLink.eTypes.onClick, OnTempGameOver);
		// The extra argument, a mission index from 0 to 2, reaches OnTempResolveMission as
		// args[0].
		AddEvent("btnTmpResolveMission1", UiButtonEventLink.eTypes.onClick, OnTempResolveMission, 0);
		AddEvent("btnTmpResolveMission2", UiButtonEventLink.eTypes.onClick, OnTempResolveMission, 1);
		AddEvent("btnTmpResolveMission3", UiButtonEventLink.eTypes.onClick, OnTempResolveMission, 2);

		fxTitle = transform.Find("_title").GetComponent<UiFxTitleMessage>();

		if (!Const.IS_DEBUG) {
			transform.Find("_tmpButtons").gameObject.SetActive(false);	
		}
	}

	/// <summary>
	/// True only when the queue is non-empty and its head, the message on screen, has the given
	/// type; waiting items of that type do not count.
	/// </summary>
	public bool isMessageActiveNow(UiGameInterface.eMsgType type) {
		if (queue.Count > 0) {
			if (queue[0].type == type) {
				return true;
			}
			else {
				return false;
			}
		}
		return false;
	}

	public void queueMessage(UiGameInterface.eMsgType type, UiGameInterface.eMsgPosition location, UiFxTitleMessage.eTypeColor color, string[] messageLines, string iconFileNameDisplay) {

		// StopAllCoroutines cancels the running render coroutine so its pending IRenderQueue_B
		// cannot remove the head early, and IRenderQueue_Extend then restarts the full display
		// time.
		if (isMessageActiveNow(type)) {
			// update the lines of the active message and show it again from now
			QueueGameMessageItem existingItem = queue[0];
			existingItem.messageLines = messageLines;
			StopAllCoroutines();
			StartCoroutine(IRenderQueue_Extend(existingItem));
		}
		else if (queue.Count < 8) {

			// At most 8 messages are held, counting the one on screen; any further message of a
			// different type is dropped.
			QueueGameMessageItem qI = new QueueGameMessageItem();

			qI.type = type;
			qI.location = location;
			qI.color = color;
			qI.messageLines = messageLines;
			qI.iconFileNameDisplay = iconFileNameDisplay;

			queue.Add(qI);

			// Only the first item starts rendering here; later items are picked up by
			// IRenderQueue_B when the one before them finishes.
			if (queue.Count == 1) {
				StartCoroutine(IRenderQueue_A(qI));
			}
		}
	}

	IEnumerator IRenderQueue_A(QueueGameMessageItem qI) {

		mActiveMessage = true;

		tLastRenderFinish = Time.time + tDurationQueueMessage;
		
		// For any location other than top or bottom, the title stays wherever the previous message
		// left it.
		if (qI.location == UiGameInterface.eMsgPosition.top) {
			fxTitle.transform.localPosition = new Vector3(-240f, 197f, 0f);
		}
		else if (qI.location == UiGameInterface.eMsgPosition.bottom) {
			fxTitle.transform.localPosition = new Vector3(-240f, -180f, 0f);
		}
		
		fxTitle.SetColor(qI.color);
		fxTitle.TweenMessage(qI.messageLines);
		
		uiSprMsgIcon.alpha = 0;
		
		// With an empty icon name the icon stays invisible, because its alpha was just reset to 0.
		if (qI.iconFileNameDisplay != string.Empty) {
			uiSprMsgIcon.spriteName = qI.iconFileNameDisplay;
			uiSprMsgIcon.MakePixelPerfect();
			TweenAlpha.Begin(uiSprMsgIcon.gameObject, 0.2f, 1f);
		}
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tDurationQueueMessage));
		
		StartCoroutine(IRenderQueue_B());

	}
	
	/// <summary>
	/// Keeps the position, colour and icon of the current message and only swaps its text, then
	/// ends through IRenderQueue_B like a normal display.
	/// </summary>
	IEnumerator IRenderQueue_Extend(QueueGameMessageItem qI) {
		
		mActiveMessage = true;
		
		fxTitle.SetMessage(qI.messageLines);
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tDurationQueueMessage));
		
		StartCoroutine(IRenderQueue_B());
		
	}	
	
	IEnumerator IRenderQueue_B() {

		TweenAlpha.Begin(uiSprMsgIcon.gameObject, 0.2f, 0f);
		// Removing the head is what makes the next item queue[0], ready to be passed to
		// IRenderQueue_A.
		queue.RemoveAt(0);
		
		if (queue.Count > 0) {
			StartCoroutine(IRenderQueue_A( queue[0] ));	
		}

		mActiveMessage = false;
	
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0f));
	
	}

	public override void Destroy() {
		queue = new List<QueueGameMessageItem>();
	}

	public override void Enter() {

		tLastRenderFinish = Time.time;

		queue = new List<QueueGameMessageItem>();

		GameEngine.instance.startEngineLoop();

		transform.Find("_controlA").gameObject.SetActive(true);
		transform.Find("_controlB").gameObject.SetActive(false);

		// Scale is set in both branches, so each entry gets the size for the current device
		// whatever an earlier entry set.
		if (Const.IS_TABLET()) {
			transform.Find("_controlA/_BL").localScale = Vector3.one * 0.75f;
			transform.Find("_controlA/_BR").localScale = Vector3.one * 0.75f;
		}
		else {
			transform.Find("_controlA/_BL").localScale = Vector3.one * 1f;
			transform.Find("_controlA/_BR").localScale = Vector3.one * 1f;
		}

		// When ui_eStateNow is pause or intro help, the race is not restarted; otherwise the start
		// message is shown, the game is started and the launch sound plays.
		if (UiManager.ui_eStateNow != UiManager.eStates.statePause &&
		    UiManager.ui_eStateNow != UiManager.eStates.stateIntroHelp) {

			UiManager.game.setMessage(UiGameInterface.eMsgType.startRace);

			UiManager.game.StartGame();
			
			Sfx.Play(sfxBuggyLaunch);
		
		}

		UiManager.game.SetControlsReverseTilt( LocalStorage.reverseControls );

		// Switch that disables every sprite and label under this state, leaving the game view
		// without HUD graphics.
		if (Const.DO_HIDE_UI_GAME) {

			UISprite[] cs = transform.GetComponentsInChildren<UISprite>();
			foreach(UISprite c in cs){
				c.enabled = false;
			}
			
			UILabel[] cls = transform.GetComponentsInChildren<UILabel>();
			foreach(UILabel c in cls){
				c.enabled = false;
			}

		}

	}

	/// <summary>
	/// After 3 seconds, fades the three _controlB button sprites out over 0.3 s each, started 0.2 s
	/// apart from left to right: brake, boost, then forward.
	/// </summary>
	IEnumerator IIntroPcButtonsFadeOut () {
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(3));
		
		TweenAlpha.Begin( transform.Find("_controlB/_BL/btnBreakAndTilt/spr").gameObject, 0.3f, 0f);
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.2f));
		
		TweenAlpha.Begin( transform.Find("_controlB/_BC/btnBoostAndTilt/spr").gameObject, 0.3f, 0f);
		
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.2f));
		
		TweenAlpha.Begin( transform.Find("_controlB/_BR/btnForwardAndTilt/spr").gameObject, 0.3f, 0f);

	}
	
	public void Update() {

	}

	void OnTempResolveMission(params object[] args) {
		// args[0] is the boxed index passed in Init; the cast unboxes it to pick the mission in
		// Missions.missionsCurrent.
		int missionNum = (int) args[0]; 
		Missions.missionsCurrent[missionNum].SetComplete(Mission.eSetCompleteType.resolved);
	}

	void OnTempGameOver(params object[] args) {
		UiManager.game.setGameOver();
	}

	// controls

	void OnAccelerateAndTiltDown(params object[] args) {
		// Each Down/Up pair sets one GameEngine input to true on press and false on release; Init
		// wires only the accelerate-and-tilt, brake-and-tilt and boost pairs.
		GameEngine.instance.SetAccelerateAndTilt(true);
	}
	void OnAccelerateAndTiltUp(params object[] args) {
		GameEngine.instance.SetAccelerateAndTilt(false);
	}

	void OnBreakAndTiltDown(params object[] args) {
		GameEngine.instance.SetBreakAndTilt(true);
	}
	void OnBreakAndTiltUp(params object[] args) {
		GameEngine.instance.SetBreakAndTilt(false);
	}

	void OnAccelerateDown(params object[] args) {
		GameEngine.instance.SetAccelerate(true);
	}
	void OnAccelerateUp(params object[] args) {
		GameEngine.instance.SetAccelerate(false);
	}
	
	void OnBreakDown(params object[] args) {
		GameEngine.instance.SetBreak(true);
	}
	void OnBreakUp(params object[] args) {
		GameEngine.instance.SetBreak(false);
	}

	void OnLeftDown(params object[] args) {
		GameEngine.instance.SetTiltLeft(true);
	}
	void OnLeftUp(params object[] args) {
		GameEngine.instance.SetTiltLeft(false);
	}

	void OnRightDown(params object[] args) {
		GameEngine.instance.SetTiltRight(true);
	}
	void OnRightUp(params object[] args) {
		GameEngine.instance.SetTiltRight(false);
	}

	void OnBoostDown(params object[] args) {
		GameEngine.instance.SetBoost(true);
	}
	void OnBoostUp(params object[] args) {
		GameEngine.instance.SetBoost(false);
	}

}
