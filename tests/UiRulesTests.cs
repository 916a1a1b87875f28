/*
 * Builds a small menu scene by hand, which Player runs when level 1 loads, and drives UiManager
 * through it for a set number of frames. One test shows that a click before its screen is active
 * does nothing. The other shows that a dialog's wired button closes the dialog.
 */
using UnityEngine;
using Xunit;

// The rules the screens rest on, through UiManager, UiState and UiButtonEventLink
public class UiRulesTests
{
	/// <summary>
	/// Kept by BuildMenu so the tests can click them directly.
	/// </summary>
	GameObject btnLike;
	GameObject btnGetCoins;

	static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Each screen here is a child of the manager carrying a UIPanel.
	/// </summary>
	static GameObject State(Transform parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<UIPanel>();
		return go;
	}

	// a menu scene with the home and like screens and a dialog; buttons are made before their screen's Awake
	void BuildMenu()
	{
		Transform m = new GameObject("UiManager").transform;
		// A fade child with a sprite and UiFxScreenFade.
		Child(m, "fade").AddComponent<UISprite>().gameObject.AddComponent<UiFxScreenFade>();

		// stateGame is looked up in every scene (UiGameInterface.Init)
		GameObject game = State(m, "stateGame");
		GameObject tl = Child(game.transform, "_TL");
		GameObject tr = Child(game.transform, "_TR");
		Child(tl.transform, "barFuel").AddComponent<UISlider>();
		Child(tl.transform, "barBoost").AddComponent<UISlider>();
		Child(tl.transform, "txtScore").AddComponent<UILabel>();
		Child(tr.transform, "txtDistance").AddComponent<UILabel>();
		Child(tr.transform, "txtDistanceBest").AddComponent<UILabel>();
		Child(tr.transform, "sprFlag").AddComponent<UISprite>();
		Child(game.transform, "sprMsgIcon").AddComponent<UISprite>();
		Child(game.transform, "_title").AddComponent<UiFxTitleMessage>();
		Child(game.transform, "_controlA");
		Child(game.transform, "_controlB");
		Child(game.transform, "_tmpButtons");
		game.AddComponent<UiState_game>();

		GameObject home = State(m, "stateHome");
		btnLike = Child(home.transform, "btnLike");
		btnLike.AddComponent<UIButton>();
		home.AddComponent<UiState>();

		State(m, "stateLike").AddComponent<UiState>();

		GameObject dialog = Child(m, "DialogNotEnough");
		btnGetCoins = Child(dialog.transform, "btnGetCoins");
		btnGetCoins.AddComponent<UIButton>();
		dialog.AddComponent<UiStateDialog>();

		// the music the inspector gives it
		UiManager manager = m.gameObject.AddComponent<UiManager>();
		manager.musicMenu = new AudioClip { name = "music_menu" };
		manager.musicGame = new AudioClip { name = "music_game" };
	}

	UiState StartMenu()
	{
		GameStart.NewPrefsFile();
		Player.Reset();
		// BuildMenu runs when Application.LoadLevel(1) loads the scene.
		Player.RegisterScene(1, BuildMenu);
		Application.LoadLevel(1);
		// IStart waits 0.1 s, then home comes in and is active 0.175 s later
		Player.Frames(10);
		return UiManager.GetUiState(UiManager.eStates.stateHome);
	}

	[Fact]
	public void ButtonFiresOnlyOnceItsScreenIsActive()
	{
		UiState home = StartMenu();
		// Wired after home's Awake, so the event is new when the first click comes.
		home.AddEvent("btnLike", UiButtonEventLink.eTypes.onClick, home.Goto, UiManager.eStates.stateLike);
		Assert.False(home.IS_ACTIVE);

		// The click lands while home is still coming in, so the screen stays stateHome.
		btnLike.GetComponent<UIButton>().Click();
		Player.Frames(30);
		Assert.Equal(UiManager.eStates.stateHome, UiManager.ui_eStateNow);

		// After 30 frames home is active, and the same click goes to stateLike.
		btnLike.GetComponent<UIButton>().Click();
		Player.Frames(30);
		Assert.Equal(UiManager.eStates.stateLike, UiManager.ui_eStateNow);
	}

	[Fact]
	public void DialogButtonClosesTheDialog()
	{
		UiState home = StartMenu();
		UiStateDialog dialog = UiManager.GetDialog("DialogNotEnough");
		// as the hangar wires DialogNotEnough
		home.AddEvent(dialog.GetButtonById("btnGetCoins"), UiButtonEventLink.eTypes.onClick, home.Goto, UiManager.eStates.stateLike);
		Player.Frames(30);
		Assert.False(dialog.visible);

		UiManager.ShowDialog("DialogNotEnough");
		Player.Frames(30);
		Assert.True(dialog.visible);

		btnGetCoins.GetComponent<UIButton>().Click();
		Player.Frames(30);
		Assert.False(dialog.visible);
		// The closed dialog sits at local y −80000.
		Assert.Equal(-80000f, dialog.transform.localPosition.y);
	}
}
