/*
 * Shop screen that lists in-app purchase items from iAp in a scrolling grid and applies a bought
 * item to LocalStorage. Enter builds the list from the item prefab. If the store is not
 * initialized or there is no connection, it shows a native alert instead, and pressing the alert's
 * button returns to the previous screen. Clicking an item starts iAp.purchase. isBuyingProcess
 * blocks further purchases until the failure callback, the delayed success coroutine or Leave
 * clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UiState_buyCoins : UiState
{
	UiFxTitleMessage fxTitle;
	public Transform itemPrefab;
	UILabel txtCoins;
	UiFxCoinTravel mCoinFx;
	UiFxSpinner fxSpinner;
	bool isBuyingProcess=false;
	
	public override void Init ()
	{
		AddEvent ("btnBack", UiButtonEventLink.eTypes.onClick, GoBack);
		AddEvent ("btnDebugBuy", UiButtonEventLink.eTypes.onClick, OnDebugBuy);

		fxTitle = transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>();

		txtCoins = transform.Find("_TL/txtCoins").GetComponent<UILabel>();

		mCoinFx = GetComponentInChildren<UiFxCoinTravel>();
		fxSpinner = GetComponentInChildren<UiFxSpinner>();
		fxSpinner.Hide();

		// The mask's clip width is the screen width converted to UI units. With a manualHeight of
		// 600 on a 1280 x 720 screen, hA = 1280 * 600 / 720 ≈ 1066.7.
		float h = UIRoot.list[0].manualHeight;		
		float w = Screen.width;
		float hx = Screen.height;

		float hA = w*(h/hx);
		Transform objMask = transform.Find("Mask");
		UIPanel sMask = objMask.GetComponent<UIPanel>();
		sMask.clipRange = new Vector4(sMask.clipRange.x,sMask.clipRange.y,hA,sMask.clipRange.w);
		
		// Removing the handler before adding it keeps the static handler registered once, even if
		// Init runs more than once.
		EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClicked;
		EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClicked;


	}

	static void OnAlertButtonClicked(string obj){ UiManager.GoBack(); }

	public void GoBackScene(params object[] args){
		iAp.Cancel();
		GoBack(); 
	}


	void OnDebugBuy(params object[] args){
		LocalStorage.coinsTotal+=1000;
	}



	public override void Enter ()
	{
		isBuyingProcess = false;
		fxSpinner.Hide();
		fxSpinner.InitHidden();

		GoogleAnalyticsHelper.TrackEvent("menu","iAp");

		//init 
		Transform objMask = transform.Find("Mask");
		objMask.gameObject.SetActive(true);

		txtCoins.text = Translate.FormatNumber(LocalStorage.coinsTotal);

		// The translated title is split on '|' into parts for the title effect.
		fxTitle.TweenMessage(Translate.Get("bTitle").Split('|'), 0, true);
	
		if(iAp.initilized && Application.internetReachability != NetworkReachability.NotReachable)
			InitList();
		else
			SetWarningPopupNoStore();


	}

	void SetWarningPopupNoStore(){

		itemPrefab.gameObject.SetActive(false);

		EtceteraAndroid.showAlert ( Translate.Get("bErrorMessageTitle"),Translate.Get("bErrorMessageBody"), Translate.Get("bErrorMessageButton") );
	}

	public override void Leave ()
	{
		StopAllCoroutines ();
		isBuyingProcess = false;

		Transform objMask = transform.Find("Mask");
		objMask.gameObject.SetActive(false);

		fxSpinner.Hide();
	}
	
	void InitList ()
	{

		UIGrid uiGrid = GetComponentInChildren<UIGrid>();
		UIDraggablePanel uiDP = transform.Find("Mask").GetComponent<UIDraggablePanel>();

		itemPrefab.gameObject.SetActive(true);
		// The prefab is moved out of the grid and parked at x = 5000, so the cleanup below keeps
		// it.
		itemPrefab.parent = transform;
		itemPrefab.transform.position = new Vector3(5000,0,0);
		 
		//delete all other items
		foreach (Transform child in uiGrid.transform) {
			if (child != itemPrefab) {
				Destroy(child.gameObject);
			}
		}
		
		for (int i=0; i<iAp.items.Count; i++) {
			RenderShopItem(iAp.items[i], uiGrid, i);
		}

		uiDP.ResetPosition();

	}

	void RenderShopItem (iApItem iItem, UIGrid grid, int nr)
	{
		Transform tItem = (Transform)Instantiate(itemPrefab.transform, Vector3.zero,Quaternion.identity);
		tItem.parent = grid.transform;
		tItem.localScale = Vector3.one;
		// Items are placed 220 units apart along x, so item 2 sits at x = 440.
		tItem.localPosition = new Vector3(nr*220,0,0);
		tItem.name ="item"+nr;
		tItem.gameObject.layer = grid.gameObject.layer;
		
		NGUITools.SetActive(tItem.gameObject,true);
		
		tItem.Find("txtTitle").GetComponent<UILabel>().text = iItem.title;
		tItem.Find("txtTitleSub").GetComponent<UILabel>().text = iItem.subheadline;
		tItem.Find("txtPrice").GetComponent<UILabel>().text = iItem.priceFormat;
		tItem.Find("sprBkg").GetComponent<UISprite>().transform.localPosition = Vector3.zero;

		Debug.Log("SprBkg: "+tItem.Find("sprBkg").GetComponent<UISprite>().name);
		
		ShowItemsCount(tItem,iItem.iconAmountDisplay);
		
		UISprite spr = tItem.Find("sprIcon").GetComponent<UISprite>();
		
		if (iItem.type == iApItem.eType.coins) {
			spr.spriteName = "ui_shop_icon_coin";
		} else if (iItem.type == iApItem.eType.spaceBalls) {
			spr.spriteName = "ui_shop_icon_balls";
		}
		
		UiButtonEventLink btnLink = tItem.GetComponent<UiButtonEventLink>();
		// The click callback receives the item and its transform as args[0] and args[1], and
		// OnItemClicked casts them back.
		btnLink.setEvent (UiButtonEventLink.eTypes.onClick, OnItemClicked,new object[]{iItem, tItem});	
		
	}

	void ShowItemsCount (Transform tr, int count)
	{
		//single
		for (int i=0; i<6; i++) {
			UISprite sprIcon = tr.Find("sprIconMore"+i).GetComponent<UISprite>();
			
			// Of the six extra icons, only the first count - 1 are shown. A count of 3 shows icons
			// 0 and 1, a count of 1 or less shows none, and any count above 6 shows all six.
			if(i<count-1){
				sprIcon.alpha = 1;
			}else{
				sprIcon.alpha = 0;
			}
		}

	}

	void OnItemClicked(params object[] args)
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{ 
			// Only one purchase may run at a time; further clicks are ignored until the flag is
			// cleared.
			if (!isBuyingProcess) {
				isBuyingProcess = true;

				iApItem iItem = (iApItem)args[0];
				Transform tr = (Transform)args[1];
				
				fxSpinner.Show();

				iAp.purchase(iItem.sku
				,()=>{
					
					fxSpinner.Hide();
					
					GoogleAnalyticsHelper.TrackEvent("purchase",iItem.type.ToString(),iItem.amount);
					UiLog.Log("PURCHASE SUCCESSFULL ?? ");
					StartCoroutine(IConfirmedPurchase(iItem, tr));

				}, ()=>{
					
					// On failure the flag clears at once, so another item can be tried.
					fxSpinner.Hide();
					isBuyingProcess = false;
				});
			}
		}else{
			
			SetWarningPopupNoStore();
		}
	}

	IEnumerator IConfirmedPurchase(iApItem iItem, Transform tr){
		
		// After a successful purchase, the flag clears 0.2 s of real time later.
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.2f));
		isBuyingProcess = false;
	

		if (iItem.type == iApItem.eType.coins) {
			
			
			mCoinFx.FxCoinTravelBack(tr.gameObject,iItem.amount);
			// The label tweens from the old total to the new one before the stored total is
			// updated. The coroutine then waits as long as the coin effect takes for that amount.
			mCoinFx.FxTextTween(txtCoins,"#","#",LocalStorage.coinsTotal,LocalStorage.coinsTotal+iItem.amount);
			LocalStorage.coinsTotal+=iItem.amount;
			float timeTotal = mCoinFx.GetTimeTotalForAmount(iItem.amount);
			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(timeTotal));
		} else if (iItem.type == iApItem.eType.spaceBalls) {
			
			LocalStorage.spaceBallsTotal += iItem.amount;
			UiManager.Goto(UiManager.eStates.stateLucky);
			
		}
	}
	
}
