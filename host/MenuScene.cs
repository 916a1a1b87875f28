/*
 * Builds the menu scene in code: a UI root, the game screen, then each menu screen and dialog with
 * the child objects its script looks up by path, and the 3D views. Scene.Screen and Scene.Dialog
 * make the objects at the paths before adding the script. A few fields, the item prefabs and help
 * titles, are set right after on the finished screen.
 */
using UnityEngine;

/// <summary>
/// Scene 1, the menu: the screens and dialogs under the UiManager, and the scene objects they find
/// </summary>
public static class MenuScene
{
	public static void Build()
	{
		Transform root = Scene.UiRoot();
		GameScene.GameScreen(root);

		Scene.Screen<UiState_home>(root, "stateHome",
			"btnStart btnSkip btnHome btnLucky btnSettings btnLike btnVersionNumber _TL/txtVersionNumber _L/_title "
			+ "_slide/_R/btnWinTrip _slide/_R/txtWinTripMessage _slide/_R/sprCan _slide/_R/btnLegal _slide/_BL/btnTmpClearSettings _slide/_BL/txtStory _slide/_B");

		// Each repeats the format per key, here for nine zones, btnZone0/bkg txtGroup0/txtHead and
		// so on up to btnZone8. Its trailing space keeps the joined paths apart.
		Scene.Screen<UiState_levelSelect>(root, "stateLevelSelect",
			"btnBack btnStart sprPlanet _TL/_title _TL/txtLsaCoins _TL/sprLsaCoinBig _TL/txtLsaCoinsLabel "
			+ Scene.Each("0 1 2 3 4 5 6 7 8", "btnZone{0}/bkg txtGroup{0}/txtHead txtGroup{0}/txtSub sprLsa{0}"));

		UiState_hangar hangar = Scene.Screen<UiState_hangar>(root, "stateHangar",
			"btnBack btnSelectZone btnStart btnGetCoins _BL/sliderPC _TL/_title _TL/txtCoins Mask/Grid fxCoinTravel "
			+ "_L/btnTabA/sprA _L/btnTabA/sprB _L/btnTabB/sprA _L/btnTabB/sprB _L/btnTabC/sprA _L/btnTabC/sprB "
			+ "btnItem/txtName btnItem/txtLevel btnItem/sprThumbnail btnItem/txtPrice btnItem/sprBkg "
			+ "btnItem/sprFlap btnItem/txtSwatchDescription btnItem/txtSwatchLabel btnItem/sprLineDescription");
		// btnItem was made by the btnItem/... paths above, so Find returns that object with its
		// labels and sprites already under it.
		hangar.itemPrefab = hangar.transform.Find("btnItem");

		UiState_buyCoins buyCoins = Scene.Screen<UiState_buyCoins>(root, "stateBuyCoins",
			"btnBack _TL/_title _TL/txtCoins Mask/Grid fxCoinTravel fxSpinner "
			+ "btnItem/txtTitle btnItem/txtTitleSub btnItem/txtPrice btnItem/sprBkg btnItem/sprIcon " + Scene.Each("0 1 2 3 4 5", "btnItem/sprIconMore{0}"));
		buyCoins.itemPrefab = buyCoins.transform.Find("btnItem");
		// a debug tool: only a debug build's scene holds it
		if (Const.IS_DEBUG) Scene.Children(buyCoins.transform, "btnDebugBuy");

		Scene.Screen<UiState_lucky>(root, "stateLucky",
			"btnBack btnBuyMoreGames _TL/_title _TL/txtCoins _TL/txtIntro _TR/txtSpaceBallsCount txtNextFreeGame fxCoinTravel "
			+ Scene.Each("0 1 2", "btnBall{0}/txtCoinWin btnBall{0}/sprCoin btnBall{0}/sprRing"));

		Scene.Screen<UiState_like>(root, "stateLike",
			"btnBack btnFacebook btnGotoYt btnGotoLsaWebsite _TL/_title _TL/txtCoins fxCoinTravel fxSpinner "
			+ "_BC/btnLikeForCoins _BC/txtLikeRewardValue _BC/txtShareForLabel _BC/sprCoinTiny "
			+ Scene.Each("0 1 2", "txtVisitFor{0} txtRewardValue{0} sprCoinTiny{0}"));

		// Each ends with a space, so "_tabViewHelp6/txtTitle " runs straight into
		// "_tabViewHelp1_pc". Every object whose name starts with _tabView gets a UIPanel.
		UiState_settings settings = Scene.Screen<UiState_settings>(root, "stateSettings",
			"btnHome _TL/_title _L/btnTabA/sprA _L/btnTabA/sprB _L/btnTabB/sprA _L/btnTabB/sprB _BR/btnNext _BR/btnPrevious "
			+ "_tabViewSound/SliderFx _tabViewSound/SliderMusic _tabViewSound/SliderTiltControl "
			+ Scene.Each("0 1 2 3 4 5 6", "_tabViewHelp{0}/txtTitle") + "_tabViewHelp1_pc _tabViewHelp2_pc _tabViewHelp3_pc _tabViewHelp4_pc");
		// the help pages' titles are static texts, set in the inspector
		string[] helpTitles = { "sHelpStoryTitle", "sHelpInterfaceTitle", "sHelpControlsA_Title", "sHelpControlsB_Title", "sHelpControlsC_Title", "sHelpHeroCoins_Title", "sHelpLsaCoins_Title" };
		// Index i pairs helpTitles[i] with the path _tabViewHelp{i}/txtTitle made by the keys 0 to
		// 6 above, so the array and those keys must stay seven long together.
		for (int i = 0; i < helpTitles.Length; i++)
		{
			settings.transform.Find("_tabViewHelp" + i + "/txtTitle").gameObject.AddComponent<TranslateLabel>().translateId = helpTitles[i];
		}

		Scene.Screen<UiState_product>(root, "stateProduct",
			"btnHome btnEnterApollo _TL/_title _TL/txtCoins _TL/txtStory _BR/txtLegal fxSpinner "
			+ "_BL/btnShareForCoins _BL/sprCoinTiny _BL/txtShareForLabel _BL/txtShareForValue");

		Scene.Screen<UiState_story>(root, "stateStory", "btnStart btnLucky btnSettings btnLike");

		// The dialog script is added after these children. The buttons here, given a UIButton by
		// their btn prefix, are the names the click command looks up on an open dialog.
		Scene.Dialog(root, "DialogNotEnough", "_title txtCost sprVehicle sprIconWarning btnGetCoins btnCancel");
		Scene.Dialog(root, "DialogNotEnoughPc", "btnWinCoins btnCancel");
		Scene.Dialog(root, "DialogLocked", "_title txtMessageTop btnOk");
		Scene.Dialog(root, "DialogConfirmBuy", "_title txtDesc txtCost sprVehicle sprBar sprUpgradeIcon txtUpgradeLevel btnDialogConfirmBuyBuy btnDialogConfirmBuyCancel");
		Scene.Dialog(root, "DialogNoBallsLeft", "_title txtMsgBottom btnOk btnBuyMoreBalls");
		Scene.Dialog(root, "DialogWon", "_title txtCoins txtMsgBottom btnOk");

		new GameObject("FbWrapper").AddComponent<FbWrapper>();
		new GameObject("Ui3dBuggyView").AddComponent<Ui3dBuggyView>();

		// three balls that break into their faces, seen by their own camera
		GameObject balls = new GameObject("Ui3dSpaceBalls");
		Scene.Make(balls.transform, "camera").AddComponent<Camera>();
		SpaceBall[] spaceBalls = new SpaceBall[3];
		// Three balls, spaceBall0 to spaceBall2, each get a flat strip mesh, a Diffuse material
		// and a SpaceBall. Each is stored at the index its name carries.
		for (int i = 0; i < 3; i++)
		{
			GameObject ball = Scene.Make(balls.transform, "spaceBall" + i);
			ball.AddComponent<MeshFilter>().mesh = Scene.FlatMesh();
			ball.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
			spaceBalls[i] = ball.AddComponent<SpaceBall>();
		}
		// The array is filled before Ui3dSpaceBalls is added, so the group's script is handed all
		// three balls.
		balls.AddComponent<Ui3dSpaceBalls>().spaceBalls = spaceBalls;
	}
}
