/*
 * Runs the game's screen flow across two scenes: scene 1 holds the menu states and scene 2 the
 * states listed in statesInGame. A single static instance collects the UiState and dialog
 * components beneath it. Goto either tweens between states within the loaded scene, or stores the
 * target in a static field, tears the manager down and loads the other scene, whose new manager
 * picks up the target in IStart. A static session flag limits InitBuild to the first Start. The
 * class also cross-fades menu and game music, sets the time scale per state, and finds states and
 * dialogs by lower-cased name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UiManager : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives scene loads; it stays false only until the first IStart has chosen
	/// the start state.
	/// </summary>
	private static bool initilizedSession = false;
	public enum eStates
	{
	stateHome,
	stateGame,
	statePause,
	stateLucky,
	stateGameOver,
	stateGameOverMissions,
	stateSettings,
	stateHangar,
	stateBuyCoins,
	stateProduct,
	stateLevelSelect,
	stateStory,
	stateLike,
	stateIntroHelp,
	}
	/// <summary>
	/// States that live in scene 2; Goto uses this list to decide whether the target needs a scene
	/// load.
	/// </summary>
	private static eStates[] statesInGame = new eStates[]
	{
		eStates.stateGame,
		eStates.stateIntroHelp,
		eStates.statePause,
		eStates.stateGameOverMissions,
		eStates.stateGameOver,
	};
	/// <summary>
	/// Tween durations, in real seconds, for state changes and dialogs.
	/// </summary>
	private static float tGotoTransitionOut = 0.09f;
	private static float tGotoTransitionIn = 0.175f;
	private static float tPanelTransitionIn = 0.3f;
	private static float tPanelTransitionOut = 0.15f;

	#region Interface Variables

	/// <summary>
	/// Shared HUD and run-tally object; a single instance serves the whole session and is
	/// re-initialised by each Start.
	/// </summary>
	[HideInInspector] public static UiGameInterface game = new UiGameInterface();

	/// <summary>
	/// Falls back to stateHome when no manager exists, for example between Destroy and the next
	/// scene's Start.
	/// </summary>
	public static eStates ui_eStateNow
	{
		get { return instance == null ? eStates.stateHome : instance.uiEStateNow; }
	}

	public Texture2D cursorTextureRollOver;
	public Texture2D cursorTextureNormal;

	public AudioClip musicMenu;
	public AudioClip musicGame;

	public AudioClip sfxScreenTransition;

	#endregion

	#region Private Variables

	/// <summary>
	/// Stops a track after a delay counted in real time, so it still fires while Time.timeScale is
	/// 0.
	/// </summary>
	public System.Collections.IEnumerator IStopTrack(AudioClip clip,float tDelay)
	{
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tDelay));
		Sfx.Stop(clip);
	}

	private static UiManager instance;

	/// <summary>
	/// Target state carried across a scene load; set by IGotoSceneSwap and read by IStart in the
	/// next scene.
	/// </summary>
	private static eStates sceneSwapGoto;

	[HideInInspector] public UiState[] uiStates;
	/// <summary>
	/// Every state entered, in order; the last entry is the current state, which GoBack relies on.
	/// </summary>
	private List<eStates> uiStatesHistory;
	private UiState uiStateNow;
	private eStates uiEStateNow;
	private UiFxScreenFade uiStateTransition;

	[HideInInspector] public UiStateDialog[] uiDialogs;

	#endregion

	#region MonoB


	void Awake ()
	{
		Application.targetFrameRate = 60;

		Sfx.Init();
	}

	/// <summary>
	/// Order matters here. InitBuild sets up storage, translations and the shop before anything
	/// reads them. The component arrays must be filled before game.Init, because Init finds the
	/// game state through GetUiState. The first manager becomes the instance, and since Destroy
	/// clears it before each scene load, the manager in the new scene takes over.
	/// </summary>
	void Start ()
	{
		if (initilizedSession == false) InitBuild();
		
		NotificationTools.Init();
		if (instance == null)
		{
			instance = this;

			UiLog.Log("GA: "+Const.GOOGLE_ANALYTICS_ACCOUNT_ID + " , " + Const.GOOGLE_ANALYTICS_DOMAIN);
			GoogleAnalyticsHelper.Initialize(Const.GOOGLE_ANALYTICS_ACCOUNT_ID, Const.GOOGLE_ANALYTICS_DOMAIN);

			Sfx.DefaultVolume(LocalStorage.volumeFx);

			if (Application.loadedLevel == 1)
			{
				Sfx.Volume(musicMenu,0);
				GoogleAnalyticsHelper.TrackEvent("game", "loaded", Mathf.FloorToInt(Time.time));
			}
			else
			{
				Sfx.Volume(musicGame, 0);
			}
		}
       
        // Fades this scene's track in over t seconds and the other track to zero, then stops the
        // other track once the fade has ended.
        float t = 1f;
        if (Application.loadedLevel == 1)
        {
            Sfx.PlayLoop(musicMenu);
            Sfx.Volume(musicGame,0,t);
            Sfx.Volume(musicMenu,LocalStorage.volumeMusic,t);
            StartCoroutine(IStopTrack(musicGame, t));
        }
        else
        {
            Sfx.PlayLoop(musicGame);
            Sfx.Volume(musicGame,LocalStorage.volumeMusic);
            Sfx.Volume(musicMenu, 0);
            StartCoroutine(IStopTrack(musicMenu, t));
        }
		uiStatesHistory = new List<eStates>();
		uiStates = GetComponentsInChildren<UiState>();
		uiStateTransition = GetComponentInChildren<UiFxScreenFade>();
		uiDialogs = GetComponentsInChildren<UiStateDialog>();

		game.Init();

		// In scene 2 the game engine is initialised here, after the HUD has been set up.
		if (Application.loadedLevel == 2)
		{
			System.GC.Collect();
			
			GameEngine g = (GameEngine)FindObjectOfType(typeof(GameEngine));
			g.init();
		}
		
		StartCoroutine(IStart());
	}
    
    /// <summary>
    /// One-time setup per session. It picks a default country if none is set, optionally resets
    /// storage or, in debug builds, sets a large coin balance. It then initialises local storage,
    /// translations, the shop, iAp and missions, in that order.
    /// </summary>
    private void InitBuild ()
    {
        Debug.Log("### LANGUAGE ENGLISH");
        Debug.Log("### LYNX BUILD");

		if (Const.COUNTRY == Const.eCountry.NotSelected)
		{
			Debug.Log("LANGUAGE NOT SPECIFIED");
			Const.SET_COUNTRY(Const.eCountry.AU);
		}
		
		if (Const.DO_RESET_SETTINGS)
		{
			LocalStorage.Reset();
		}

		if (Const.IS_DEBUG)
		{
			LocalStorage.coinsTotal = 1000000;
		}
		UiLog.Log("SYSTEM LANGUAGE: " + Application.systemLanguage);
		LocalStorage.Init();
		Translate.Init(Const.LANGUAGE);
		Const.INIT_TRANSLATED_VARS();

		Shop.Init();

		iAp.Init();

		Missions.Init();
	

		UiButtonEventLink.cursorTextureRollOver = cursorTextureRollOver;
		UiButtonEventLink.cursorTextureNormal = cursorTextureNormal;

	}

	/// <summary>
	/// Waits 0.1 real seconds, closes dialogs, initialises every dialog and state, and hides each
	/// state panel. It then enters the first state: on the session's first run, home in scene 1 or
	/// the game in scene 2; otherwise, the target stored before the scene load.
	/// </summary>
	public IEnumerator IStart ()
	{
		yield return instance.StartCoroutine(CoroutineTools.WaitForRealSeconds(0.1f));

		CloseAllDialogs();

		foreach (UiStateDialog sd in uiDialogs)
		{
			sd.Init();
		}

		foreach (UiState state in uiStates)
		{
			state.Init();
			state.panel.enabled = false;
			state.panel.transform.localPosition = Vector3.zero;
			state.Init_Transition_Widgets();
		}

		if (initilizedSession == false)
		{
			initilizedSession = true;
			if (Application.loadedLevel == 1)
			{
				GotoHome();
			}
			else if (Application.loadedLevel == 2)
			{
				GotoGame();
			}
		}
		else
		{
			Goto(sceneSwapGoto);
		}
	}


	/// <summary>
	/// Lets every state and dialog clean up, clears the references to them, and nulls instance so
	/// the next scene's Start can claim it.
	/// </summary>
	static void Destroy ()
	{
		if (instance)
		{
			instance.uiStatesHistory = null;

			instance.uiStateNow = null;
			instance.uiEStateNow = eStates.stateHome;

			foreach (UiState state in instance.uiStates)
			{
				state.Destroy();
			}

			foreach (UiStateDialog d in instance.uiDialogs)
			{
				d.Destroy();
			}

			instance.uiStates = null;
			instance.uiDialogs = null;
		}

		if (game != null) game.Destroy();
		UiLog.Destroy();

		instance = null;
	}

	#endregion

	#region Get Scenes

	/// <summary>
	/// The previous state is the second-to-last history entry. Both last entries are removed
	/// because Goto adds the target again. For example, [home, hangar, product] leaves [home], and
	/// Goto then appends hangar. With fewer than two entries it goes home.
	/// </summary>
	public static void GoBack ()
	{
		eStates eStateNext = eStates.stateHome;

		if (instance.uiStatesHistory.Count >= 2)
		{
			eStateNext = instance.uiStatesHistory[instance.uiStatesHistory.Count-2];

			instance.uiStatesHistory.RemoveAt(instance.uiStatesHistory.Count-1);	// remove last history
			instance.uiStatesHistory.RemoveAt(instance.uiStatesHistory.Count-1);	// remove screen
		}

		Goto(eStateNext);
	}

	
	/// <summary>
	/// The intro help replaces the game state only the first time; the flag is stored before
	/// leaving.
	/// </summary>
	public static void GotoGame ()
	{	
		if (LocalStorage.showedIntroHelp == false)
		{
			LocalStorage.showedIntroHelp = true;
			Goto(eStates.stateIntroHelp);
		}
		else
		{
			Goto(eStates.stateGame);
		}
	}

	public static void GotoHome ()
	{
		Goto(eStates.stateHome);
	}

	public static void StopGameSfx()
	{
		StopGameSfx(false);
	}

	/// <summary>
	/// With onlyMute the named loops keep playing at zero volume; otherwise they are stopped.
	/// </summary>
	public static void StopGameSfx(bool onlyMute)
	{
		if (onlyMute)
		{
			Sfx.Volume("Vehicle_Engine_Loop", 0);
			Sfx.Volume("Vehicle_Break_Loop", 0);
			Sfx.Volume("Boost", 0);
		}
		else
		{
			Sfx.Stop("Vehicle_Engine_Loop");
			Sfx.Stop("Vehicle_Break_Loop");
			Sfx.Stop("Boost");
		}
	}

	/// <summary>
	/// Saves local storage first. In scene 1, a state in statesInGame needs scene 2 loaded and any
	/// other state is shown in place; in scene 2 it is the reverse. Game sounds are stopped
	/// whenever Goto is called from scene 1.
	/// </summary>
	public static void Goto (eStates idState)
	{
		// save last scene
		LocalStorage.Save();
		
		if (Application.loadedLevel == 1)
		{
			StopGameSfx();
			if ((System.Array.IndexOf(statesInGame, idState) == -1))
			{
				instance.StartCoroutine(IGoto(idState));
			}
			else
			{
				instance.StartCoroutine(IGotoSceneSwap(idState, 2));
			}
		}
		else if (Application.loadedLevel == 2)
		{
			if ((System.Array.IndexOf(statesInGame, idState) == -1))
			{
				instance.StartCoroutine(IGotoSceneSwap(idState, 1));
			}
			else
			{
				instance.StartCoroutine(IGoto(idState));
			}
		}
		
	}

	/// <summary>
	/// Tweens out any current state, waits, and calls its Leave, then pauses another 0.2 s. It then
	/// stores the target, resets the current state and tears the manager down before loading the
	/// other scene.
	/// </summary>
	private static IEnumerator IGotoSceneSwap (eStates idState, int levelLoadId)
	{

		CloseAllDialogs();

		if (instance.uiStateNow)
		{
			instance.uiStateNow.TweenOut();
			instance.uiStateTransition.TweenOut(tGotoTransitionOut, true);
			yield return instance.StartCoroutine(CoroutineTools.WaitForRealSeconds(tGotoTransitionOut));
			instance.uiStateNow.Leave();
		}

		yield return instance.StartCoroutine(CoroutineTools.WaitForRealSeconds(0.2f));

		sceneSwapGoto = idState;
		instance.uiStateNow = null;
		instance.uiEStateNow = eStates.stateHome;
		// destroy UIManager
		Destroy();

		Application.LoadLevel(levelLoadId);
	}

	/// <summary>
	/// Switches states within the scene. The old state is marked inactive before its tween out and
	/// the new one only after its tween in, so neither is active during the transition. The target
	/// is found by comparing each state's id with the enum name, both lower-cased; if none matches,
	/// nothing is entered and history is unchanged.
	/// </summary>
	private static IEnumerator IGoto (eStates idState)
	{

		CloseAllDialogs();

		string sId = idState.ToString().ToLower();
		UiLog.Log("Goto("+sId+");", UiLog.eSourceType.ui);

		if (instance.sfxScreenTransition != null) Sfx.Play(instance.sfxScreenTransition);

		if (instance.uiStateNow)
		{
			instance.uiStateNow.IS_ACTIVE = false;
			instance.uiStateNow.TweenOut();
			instance.uiStateTransition.TweenOut(tGotoTransitionOut, false);
			yield return instance.StartCoroutine(CoroutineTools.WaitForRealSeconds(tGotoTransitionOut));
			instance.uiStateNow.Stop();
			instance.uiStateNow.Leave();

			UiButtonEventLink.ResetCursor();
		}



		UiState stateNow = null;
		
		foreach (UiState state in instance.uiStates)
		{
			if (state.id.ToLower() == sId)
			{
				state.panel.enabled = true;
				state.panel.transform.localPosition = Vector3.zero;
				stateNow = state;
			}
			else
			{
				// Panels that are not shown are disabled and moved to a far-off position.
				state.panel.enabled = false;
				state.panel.transform.localPosition = new Vector3(0,-80000,0);
			}
		}

		if (stateNow != null)
		{
			stateNow.Enter();
			stateNow.TweenIn();
			instance.uiStateTransition.TweenIn(tGotoTransitionIn, false);

			// Listed states run at normal speed. The rest (pause, intro help, story and both
			// game-over states) freeze game time, which is why every wait here uses real seconds.
			if (
				(stateNow.id.ToLower() == eStates.stateGame.ToString().ToLower())
				|| (stateNow.id.ToLower() == eStates.stateHome.ToString().ToLower())
				|| (stateNow.id.ToLower() == eStates.stateLike.ToString().ToLower())
				|| (stateNow.id.ToLower() == eStates.stateLucky.ToString().ToLower())
				|| (stateNow.id.ToLower() == eStates.stateProduct.ToString().ToLower())
				|| (stateNow.id.ToLower() == eStates.stateBuyCoins.ToString().ToLower())
				|| (stateNow.id.ToLower() == eStates.stateSettings.ToString().ToLower())
				|| (stateNow.id.ToLower() == eStates.stateLevelSelect.ToString().ToLower())
				|| (stateNow.id.ToLower() == eStates.stateHangar.ToString().ToLower())
			)
			{
				Time.timeScale = 1;
			}
			else
			{
				Time.timeScale = 0;
			}

			// The distance setters in UiGameInterface act only while this is true, which is only
			// in the game state.
			if (stateNow.id.ToLower() == eStates.stateGame.ToString().ToLower())
			{
				Const.IS_GAME_MODE = true;
			}
			else
			{
				Const.IS_GAME_MODE = false;
			}

			instance.uiStatesHistory.Add(idState);
			instance.uiEStateNow = idState;
			instance.uiStateNow = stateNow;
			yield return instance.StartCoroutine(CoroutineTools.WaitForRealSeconds(tGotoTransitionIn));
			stateNow.IS_ACTIVE = true;
		}
		yield return null;
	}

	#endregion

	#region Get Dialogs

	/// <summary>
	/// Shows the dialog whose object name matches id, ignoring case, and tweens every other visible
	/// dialog out; if no name matches, all visible dialogs close.
	/// </summary>
	public static void ShowDialog (string id)
	{
		id = id.ToLower();
		UiButtonEventLink.ResetCursor();

		foreach (UiStateDialog d in instance.uiDialogs)
		{
			bool is_id = d.transform.name.ToLower() == id;
			if (is_id)
			{
				d.transform.localPosition = Vector3.zero;
				if (d.visible == false)
				{
					d.TweenIn(tPanelTransitionIn);
				}
			}
			else
			{
				if (d.visible)
				{
				d.TweenOut(tPanelTransitionOut);
				}
			}
		}
	}

	public static void CloseAllDialogs ()
	{
		foreach (UiStateDialog d in instance.uiDialogs)
		{
			if (d.visible)
			{
			d.TweenOut(tPanelTransitionOut);
		}
	}
	}

	/// <summary>
	/// Returns the first dialog whose object name matches id, ignoring case, or null.
	/// </summary>
	public static UiStateDialog GetDialog(string id)
	{
		id = id.ToLower();

		foreach (UiStateDialog d in instance.uiDialogs)
		{
			if (d.transform.name.ToLower() == id)
			{
				return d;
			}
		}

		return null;
	}

	public static Transform GetDialogTransform(string id)
	{
		UiStateDialog d = GetDialog(id);
		if (d)
		{
			return d.transform;
		}
		else
		{
			return null;
		}
	}

	#endregion

	#region Get States

	/// <summary>
	/// Returns null when no manager exists or no state's id matches, which is why
	/// UiGameInterface.Init depends on the state array being filled first.
	/// </summary>
	public static UiState GetUiState (eStates idState)
	{
		string id = idState.ToString().ToLower();

		if (instance != null)
		{
			foreach (UiState state in instance.uiStates)
			{
				if (state.id.ToLower() == id)
				{
					return state;
				}
			}
		}

		return null;
	}
	#endregion

	#region Update
	
	
	/// <summary>
	/// Polls NotificationTools once per frame.
	/// </summary>
	void Update ()
	{
		NotificationTools.CheckEvent();
	}

	#endregion
}
