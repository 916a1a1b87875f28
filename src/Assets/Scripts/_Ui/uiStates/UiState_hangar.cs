/*
 * Runs the hangar shop screen. It wires the tab, navigation and dialog buttons, rebuilds a
 * horizontal grid of item cards, and handles clicks on those cards. The grid shows the current
 * vehicle's consumables or upgrades, or the full vehicle list. Consumables are bought or refunded
 * in one click, and their state is copied to every vehicle config that has the same id. Upgrades
 * and vehicles go through PurchaseCheck, which fills the confirmation dialog and parks the pending
 * item in the confirm_ fields that OnClickConfirmPurchase reads later. On Enter a coroutine
 * re-buys the consumables saved in LocalStorage.lastSelectedConsumeables, and StartGame stops it
 * and finishes the same re-buy synchronously before leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class UiState_hangar : UiState
{

    /// <summary>
    /// Template card that RenderShopItem clones once per shop item. Init reparents it under this
    /// screen and parks it at x = 5000 so the template itself stays out of view.
    /// </summary>
    public Transform itemPrefab;
    /// <summary>
    /// Played on a one-click consumable buy, on each purchase made by the intro re-buy, and on a
    /// confirmed upgrade or vehicle purchase.
    /// </summary>
    public AudioClip sfxEquipped;

    /// <summary>
    /// Last tab drawn. UpdateView redraws this tab with resetScroll false, so a purchase refreshes
    /// the cards in place without jumping the scroll or retitling.
    /// </summary>
    private ShopItem.eType mLastTabView;
    /// <summary>
    /// Found once in Init by a scene-wide search and may be null, so every use goes through the
    /// Unity object bool check first.
    /// </summary>
    private Ui3dBuggyView mBuggyView;
    private UiFxCoinTravel mCoinFx;
    private UiFxTitleMessage fxTitle;
    /// <summary>
    /// True while the saved consumable list is being re-bought. During that time OnItemClicked
    /// ignores user clicks and only redraws.
    /// </summary>
    private bool isAutoBuying = false;

    // confirmation 
    private string confirm_goId;
    /// <summary>
    /// Together with confirm_goId above, this is the pending purchase: PurchaseCheck stores it and
    /// OnClickConfirmPurchase uses it. The card is kept by its grid name rather than by reference,
    /// because UpdateView destroys and recreates every card right after PurchaseCheck, so only a
    /// fresh Find by name reaches the live clone.
    /// </summary>
    private ShopItem confirm_sItem;
    private UILabel confirm_txtCoins;


    public UiState_hangar () : base()
    {

    }

    // =========================================
    // INIT
    // =========================================
    public override void Init()
    {
        // wire buttons
        this.AddEvent("btnBack", UiButtonEventLink.eTypes.onClick, GotoHome);
        // The extra argument is the target state that Goto receives when the button fires.
        this.AddEvent("btnSelectZone", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateLevelSelect);
        this.AddEvent("btnStart", UiButtonEventLink.eTypes.onClick, StartGame);
        this.AddEvent("btnGetCoins", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateBuyCoins);
        // The PC slider is hidden here, on every ShowTab and again in Destroy.
        this.transform.Find("_BL/sliderPC").gameObject.SetActive(false);

        // Each tab button passes its ShopItem.eType as the extra argument, which ShowTab(params
        // object[]) reads back from args[0].
        this.AddEvent("btnTabA", UiButtonEventLink.eTypes.onClick, ShowTab, ShopItem.eType.consumable);
        this.AddEvent("btnTabB", UiButtonEventLink.eTypes.onClick, ShowTab, ShopItem.eType.upgrade);
        this.AddEvent("btnTabC", UiButtonEventLink.eTypes.onClick, ShowTab, ShopItem.eType.vehicle);

        // These buttons belong to shared dialogs fetched from UiManager. Cancel and OK only close
        // all dialogs, the coin buttons switch screens, and the confirm-buy button runs
        // OnClickConfirmPurchase on the pending confirm_ state.
        this.AddEvent(UiManager.GetDialog("DialogNotEnough").GetButtonById("btnGetCoins"), UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateBuyCoins);
        this.AddEvent(UiManager.GetDialog("DialogNotEnough").GetButtonById("btnCancel"), UiButtonEventLink.eTypes.onClick, OnDialogClose);
        this.AddEvent(UiManager.GetDialog("DialogNotEnoughPc").GetButtonById("btnWinCoins"), UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateLucky);
        this.AddEvent(UiManager.GetDialog("DialogNotEnoughPc").GetButtonById("btnCancel"), UiButtonEventLink.eTypes.onClick, OnDialogClose);
        this.AddEvent(UiManager.GetDialog("DialogLocked").GetButtonById("btnOk"), UiButtonEventLink.eTypes.onClick, OnDialogClose);
        this.AddEvent(UiManager.GetDialog("DialogConfirmBuy").GetButtonById("btnDialogConfirmBuyBuy"), UiButtonEventLink.eTypes.onClick, OnClickConfirmPurchase);
        this.AddEvent(UiManager.GetDialog("DialogConfirmBuy").GetButtonById("btnDialogConfirmBuyCancel"), UiButtonEventLink.eTypes.onClick, OnDialogClose);

        // File coin fx
        this.mCoinFx = this.GetComponentInChildren<UiFxCoinTravel>();
            
        // hide item prefab
        this.itemPrefab.parent = this.transform;
        // Moved far off to the side rather than deactivated, so clones made from it start active.
        this.itemPrefab.position = new Vector3(5000, 0, 0);

        // buggy
        this.mBuggyView = (Ui3dBuggyView)FindObjectOfType(typeof(Ui3dBuggyView));

        // title fx
        this.fxTitle = this.transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>();

        // set UnityGUI panel Datum Settings
        float manualHeight = UIRoot.list[0].manualHeight;
        
        
        // This is the screen width in the UI root's virtual units: the root is scaled to
        // manualHeight, so width scales by the same ratio. Example: a 1024 x 768 screen with
        // manualHeight 640 gives 1024 * 640 / 768 ≈ 853.3.
        float w = Screen.width;
        float h = Screen.height;
        float realWidth = w * (manualHeight / h);

        // get NGUI Clip UI Panel
        UIPanel nguiClip = this.transform.Find("Mask").GetComponent<UIPanel>();
        // Only the clip width (z) is replaced. x, y and height (w) are kept, so the scrolling mask
        // spans the whole screen width at any aspect ratio.
        Vector4 clip = new Vector4(
            nguiClip.clipRange.x, nguiClip.clipRange.y, realWidth, nguiClip.clipRange.w
        );
        nguiClip.clipRange = clip;
    }



    /// <summary>
    /// Forgets the pending purchase, so a confirm click that arrives after leaving fails the null
    /// check in OnClickConfirmPurchase and only logs. The 3D buggy is hidden while other screens
    /// are shown.
    /// </summary>
    public override void Leave()
    {
        UiManager.CloseAllDialogs();
        this.confirm_goId = null;
        this.confirm_sItem = null;
        this.confirm_txtCoins = null;
        if(this.mBuggyView) this.mBuggyView.Hide();
    }



    public override void Destroy()
    {
        this.transform.Find("_BL/sliderPC").gameObject.SetActive(false);
    }



    /// <summary>
    /// Stops the intro re-buy coroutine so it cannot keep spending coins after the screen changes,
    /// then buys any saved consumables still pending in one synchronous pass before GotoGame. Items
    /// the coroutine already bought have buyLevel 0 and fail the -1 test in RebuyLastItemsConfirm,
    /// so they are not charged twice.
    /// </summary>
    private void StartGame (params object[] args){
        this.StopAllCoroutines();
        this.RebuyLastItemsConfirm();

        this.GotoGame(args);
    }



    // =========================================
    // ENTER
    // =========================================

    public override void Enter()
    {
        // Any dialog left open from an earlier visit is closed before the intro re-buy starts.
        UiManager.CloseAllDialogs();
        // Cleared here because StopAllCoroutines in StartGame can end IIntroBuy before it resets
        // the flag itself.
        this.isAutoBuying = false;

        // setup buggy
        this.SetActiveBuggyView();

        // run intro buy
        this.StartCoroutine(IIntroBuy());
    }

    /// <summary>
    /// Re-buys the saved consumables with visible effects. It draws the consumable tab, waits 0.25
    /// s, then buys each saved index if the item is unbought, unlocked for the current level and
    /// affordable, pausing 0.5 s after each purchase. Items that fail the test are skipped and the
    /// loop goes on, so a cheaper later item can still be bought after a costly one is skipped. The
    /// saved list is emptied at the end however many were bought.
    /// </summary>
    private IEnumerator IIntroBuy () 
    {
        this.ShowTab(ShopItem.eType.consumable, true);
        this.UpdateView();
        UILabel txtCoins = this.transform.Find("_TL/txtCoins").GetComponent<UILabel>();
        // Both tween values are the current total, so the counter starts from the real balance
        // before any purchase animation changes it.
        this.mCoinFx.FxTextTween(txtCoins, "#", "#", LocalStorage.coinsTotal, LocalStorage.coinsTotal);

        this.isAutoBuying = true;

        yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(0.25f));

        List<ShopItem> allItems = Shop.vehicleConfig.GetItems( ShopItem.eType.consumable );
        int[] listLastBought    = LocalStorage.lastSelectedConsumeables;

        Debug.Log("LAST ITEMS BOUGHT: " + listLastBought.Length + " x ");

        // insert items in order by SAVED INDEXX
        // insert items only while money lasts
        for (var i = 0; i < listLastBought.Length; i++) {
            // Saved values are indices into the current vehicle's consumable list and must be
            // below allItems.Count. The same index is also the card's name suffix, because ShowTab
            // renders that list in order as item0, item1 and so on.
            int idx = listLastBought[i];

            // Because the test below requires buyLevel == -1, coinCosts[buyLevel + 1] is
            // coinCosts[0], the same price that is then deducted.
            ShopItem sItem = allItems[idx];

            Debug.Log("... Rebuy " + sItem.name);

            // check if we have coins 
            // no need to check if is locked because would not happen
            if (sItem.buyLevel == -1 && 
                sItem.levelRequirement <= LocalStorage.level 
                && LocalStorage.coinsTotal >= sItem.coinCosts[sItem.buyLevel + 1]
            ) {
                // select view object with code hack - to bad we cant access this things other wise
                Transform t = this.transform.Find("Mask/Grid/item" + idx);

                // If the card cannot be found, the whole re-buy stops. Later saved items stay
                // unbought, but the list is still cleared below.
                if (t != null) {
                    GameObject go = t.gameObject;

                    this.mCoinFx.FxCoinTravel(go, sItem.coinCosts[ 0 ]);
                    // The counter tweens from the old total to the total minus coinCosts[0], and
                    // the stored total drops right after. Example: a total of 500 and a cost of
                    // 120 tweens 500 → 380 and stores 380.
                    this.mCoinFx.FxTextTween(txtCoins, "#", "#", LocalStorage.coinsTotal, LocalStorage.coinsTotal - sItem.coinCosts[ 0 ]); 
                    LocalStorage.coinsTotal -= sItem.coinCosts[ 0 ];

                    GoogleAnalyticsHelper.TrackEvent("itemConsumeable", sItem.name);

                    sItem.buyLevel = 0;
                    sItem.enabled = true;

                    // Marks the same id as bought in every vehicle config, so switching vehicles
                    // keeps the consumable selection in step.
                    foreach (ShopVehicleConfig sVConfig in Shop.items_vehicleConfigs) {
                        // only consumables to help for other vehicles
                        List<ShopItem> lSItems = sVConfig.GetItems(ShopItem.eType.consumable);

                        foreach (ShopItem si in lSItems) {
                            if(si.id == sItem.id) {
                                si.buyLevel = 0;
                                si.enabled  = true;
                            }
                        }
                    }


                    // Saved after each item, so a purchase persists even if the coroutine is
                    // stopped before the loop ends.
                    Shop.SaveData();
                    Sfx.Play( this.sfxEquipped );

                    // Redraws the current tab so the bought card shows its ACTIVATED swatch during
                    // the 0.5 s pause.
                    this.UpdateView();

                    yield return StartCoroutine( CoroutineTools.WaitForRealSeconds( 0.5f ) );

                    Debug.Log("YES CAN BUY!!!");

                } else {
                    break; // blok to avoid infinite loop when transform is null
                }

            }
        }

        // remove data
        LocalStorage.lastSelectedConsumeables = new int[0];

        // From here on, user clicks on cards are handled normally again.
        this.isAutoBuying = false;

        yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(1.0f));
    }


    /// <summary>
    /// Applies the same buy rule as IIntroBuy but without effects, card lookups or waits, so it
    /// finishes in one call and never stops early on a missing card. The loop runs only when the
    /// saved list is non-empty, and the list is cleared either way.
    /// </summary>
    private void RebuyLastItemsConfirm() {
        List<ShopItem> allItems = Shop.vehicleConfig.GetItems( ShopItem.eType.consumable );
        int[] listLastBought    = LocalStorage.lastSelectedConsumeables;

        if (listLastBought.Length > 0) {
            this.isAutoBuying = true;

            // insert items in order by SAVED INDEXX
            // insert items only while money lasts
            for (var i = 0; i < listLastBought.Length; i++) {
                int idx = listLastBought[i];

                ShopItem sItem = allItems[idx];

                Debug.Log("... Rebuy " + sItem.name);

                // check if we have coins 
                // no need to check if is locked because would not happen
                if (sItem.buyLevel == -1 && 
                    sItem.levelRequirement <= LocalStorage.level 
                    && LocalStorage.coinsTotal >= sItem.coinCosts[sItem.buyLevel + 1]
                ) {
                    // This is coinCosts[0], the same value the affordability test used, because
                    // buyLevel was -1.
                    LocalStorage.coinsTotal -= sItem.coinCosts[ 0 ];

                    // analytics
                    GoogleAnalyticsHelper.TrackEvent("itemConsumeable", sItem.name);

                    sItem.buyLevel = 0;
                    sItem.enabled = true;

                    foreach (ShopVehicleConfig sVConfig in Shop.items_vehicleConfigs) {
                        // only consumables to help for other vehicles
                        List<ShopItem> lSItems = sVConfig.GetItems(ShopItem.eType.consumable);

                        foreach (ShopItem si in lSItems) {
                            if(si.id == sItem.id) {
                                si.buyLevel = 0;
                                si.enabled  = true;
                            }
                        }
                    }

                    Shop.SaveData();

                    Debug.Log("YES CAN BUY!!!");
                }
            }

            this.isAutoBuying = false;
        }

        // Cleared so the next Enter has nothing left to re-buy.
        LocalStorage.lastSelectedConsumeables = new int[0];
    }


    /// <summary>
    /// Redraws the last tab without resetting the scroll or title; purchase and click paths call
    /// this to refresh cards.
    /// </summary>
    private void UpdateView () 
    {
        this.ShowTab(this.mLastTabView, false);
    }


    // =========================================
    // CLICK EVENT METHODS
    // =========================================
    private void OnDialogClose (params object[] args) 
    {
        // Shared by every cancel and OK button wired in Init.
        UiManager.CloseAllDialogs();
    }



    // ___________________________________________________________
    private void ShowTab(params object[] args)
    {
        UiManager.CloseAllDialogs();
        // args[0] is the boxed eType supplied in Init, and the click also closes any open dialog
        // before the tab switch.
        this.ShowTab((ShopItem.eType) (int) args[0]);
    }   



    // ___________________________________________________________
    private void ShowTab(ShopItem.eType type)
    {
        this.ShowTab(type, true);
    }   



    /// <summary>
    /// Rebuilds the grid for one tab. It highlights the tab button, destroys the existing cards and
    /// renders one card per item in list order. When resetScroll is true it also scrolls back to
    /// the start and swaps the title text.
    /// </summary>
    private void ShowTab(ShopItem.eType type, bool resetScroll)
    {
        this.StopCoroutine("IIntroBuy");

        // reset buttons: bkg + orange text
        string[] buttons = new string[] {"_L/btnTabA", "_L/btnTabB", "_L/btnTabC"};
        // Parallel to buttons: the position of the chosen type in this array picks which button is
        // highlighted.
        ShopItem.eType[] typeMatch = new ShopItem.eType[] { 
            ShopItem.eType.consumable, ShopItem.eType.upgrade, ShopItem.eType.vehicle
        };

        for (int i = 0; i < buttons.Length; i++){
            Transform sBtn = this.transform.Find(buttons[i]);
            // The selected tab shows sprA; the other two show sprB.
            if(Array.IndexOf(typeMatch, type) == i){
                sBtn.Find("sprB").gameObject.SetActive(false);
                sBtn.Find("sprA").gameObject.SetActive(true);
            } else {
                sBtn.Find("sprB").gameObject.SetActive(true);
                sBtn.Find("sprA").gameObject.SetActive(false);
            }
        }

        // Stored before rendering so UpdateView can redraw this same tab later.
        this.mLastTabView = type;
        UIGrid mGrid = GetComponentInChildren<UIGrid>();
        UIDraggablePanel mDraggablePanel = this.transform.Find("Mask").GetComponent<UIDraggablePanel>();

        // remove menuItems
        foreach (Transform child in mGrid.transform)
        {
            // Old cards are removed before new ones are added. RenderShopItem places new cards by
            // index itself, so the grid does not need repositioning.
            Destroy(child.gameObject);
        }

        // create container for view
        List<ShopItem> itemList = new List<ShopItem>();

        // add menuItems: is vehicles -> add all items
        // else display only from current vehicle type
        if (type == ShopItem.eType.vehicle)
        {
            // The vehicle tab lists vehicles from all configs. The other tabs list only the items
            // of the currently selected vehicle config.
            itemList = Shop.GetVehicleList();
        }
        else
        {
            itemList = Shop.vehicleConfig.GetItems(type);
        }

        // The loop index becomes the card name item<i> and its x position.
        for (int i = 0; i < itemList.Count; i++)
        {
            RenderShopItem(itemList[i], mGrid, i);
        }

        if (resetScroll)
        {
            mDraggablePanel.ResetPosition();

            // change title!
            if (type == ShopItem.eType.consumable)
            {
                // Translated titles hold several parts separated by '|', which TweenMessage
                // receives as an array.
                fxTitle.TweenMessage(Translate.Get("hTabMessagePowerups").Split('|'), 0, true);
            }
            else if (type == ShopItem.eType.upgrade)
            {
                fxTitle.TweenMessage(Translate.Get("hTabMessageUpgrades").Split('|'), 0, true);
            }
            else if (type == ShopItem.eType.vehicle)
            {
                fxTitle.TweenMessage(Translate.Get("hTabMessageVehicles").Split('|'), 0, true);
            }
        }

        this.transform.Find("_BL/sliderPC").gameObject.SetActive(false);
    }




    // ___________________________________________________________
    // Mad Skills over 9000: Fixed rendering
    private void RenderShopItem(ShopItem sItem, UIGrid grid, int nr)
    {
        // Clones the template card into the grid and fills in the name, icon, price, alphas and
        // swatch from the item's state. Placement is manual at 250 units per index, so item 3 sits
        // at x = 750. The name item<nr> is what IIntroBuy and OnClickConfirmPurchase later look up
        // under Mask/Grid.
        Transform sObj = (Transform) Transform.Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
        sObj.parent = grid.transform;
        sObj.localScale = Vector3.one;
        sObj.localPosition = new Vector3(nr * 250, 0, 0);
        sObj.name = "item" + nr;
        // The layer is copied from the grid so the clone renders with the rest of the grid.
        sObj.gameObject.layer = grid.gameObject.layer;

        // settup texts
        UILabel textName = sObj.Find("txtName").GetComponent<UILabel>();
        textName.text = sItem.name;

        UILabel txtLevel = sObj.Find("txtLevel").GetComponent<UILabel>();

        // icon
        UISprite spriteThumbnail = sObj.Find("sprThumbnail").GetComponent<UISprite>();
        // texId is used directly as the sprite name in the atlas.
        spriteThumbnail.spriteName = sItem.texId;
        spriteThumbnail.MakePixelPerfect();
        spriteThumbnail.MarkAsChanged();



        // swatch and pricing
        UILabel txtPrice = sObj.Find("txtPrice").GetComponent<UILabel>();
        // Locked items (levelRequirement above LocalStorage.level) show the next stage's price and
        // a half-transparent price background, and upgrades also get the stage-0 flap. Otherwise
        // the else branch picks the look from the item type and buy state.
        UISprite sprPriceBkg = sObj.Find("sprBkg").GetComponent<UISprite>();

        // locked?
        if (sItem.levelRequirement > LocalStorage.level)
        {
            // get buy state level_0
            txtPrice.text = this.GetCoinPriceString(sItem, 1);
            sprPriceBkg.alpha = 0.5f;

            if (sItem.type == ShopItem.eType.upgrade)
            {
                // argInt -1 makes ItemSetupSwatch use the flap sprite ending in _upgrade_0.
                ItemSetupSwatch(sObj, eSwatchType.upgradeX, -1);
            }

            txtLevel.text = "LEVEL " + NumberFormat.MakeDigits(sItem.buyLevel + 1, 2);
        }
        else
        {
            // Cleared first; only the upgrade branch below writes a level text for unlocked items.
            txtLevel.text = string.Empty;

            // available
            // turqoise
            txtPrice.text = this.GetCoinPriceString(sItem);

            if (sItem.type == ShopItem.eType.consumable)
            {
                // no level display here
                txtLevel.text = string.Empty;


                // An unbought consumable is dimmed and shows its description with the divider
                // line. A bought one shows ACTIVATED.
                if (sItem.buyLevel == -1)
                {
                    //not bought -> alpha
                    sprPriceBkg.alpha              = 0.5f;
                    spriteThumbnail.alpha = 0.5f;

                    ItemSetupSwatch(sObj, eSwatchType.none, sItem.description);
                }
                else
                {
                    // bought
                    sprPriceBkg.alpha = 1;
                    spriteThumbnail.alpha = 1;
                    ItemSetupSwatch(sObj, eSwatchType.activated);
                }
            }
            else if (sItem.type == ShopItem.eType.upgrade)
            {
                // level display - swatch upgrade
                txtLevel.text = "LEVEL " + NumberFormat.MakeDigits(sItem.buyLevel + 1, 2);

                // Upgrades have three states: unbought (-1), maxed (buyLevel == coinCosts.Length -
                // 1) and in between. With 5 prices, buyLevel 4 is maxed.
                if (sItem.buyLevel == -1)
                {
                    // get buy state level_0
                    txtPrice.text = this.GetCoinPriceString(sItem, 1);

                    //not bought -> alpha
                    sprPriceBkg.alpha              = 0.5f;
                    spriteThumbnail.alpha = 0.5f;
                    ItemSetupSwatch(sObj, eSwatchType.upgradeX, -1);

                }
                else if (sItem.buyLevel == sItem.coinCosts.Length - 1)
                {

                    // bought
                    sprPriceBkg.alpha = 1;
                    spriteThumbnail.alpha = 1;
                    // For a maxed item the price text keeps the offset-0 value set above, which is
                    // the last price. The fixed 4 always selects the _upgrade_5 flap, whatever the
                    // number of stages.
                    ItemSetupSwatch(sObj, eSwatchType.upgradeX, 4);

                }
                else
                {
                    // get buy state level_0
                    txtPrice.text = this.GetCoinPriceString(sItem, 1);

                    sprPriceBkg.alpha = 1;
                    spriteThumbnail.alpha = 1;
                    ItemSetupSwatch(sObj, eSwatchType.upgradeX, sItem.buyLevel);

                }
            }
            else if (sItem.type == ShopItem.eType.vehicle)
            {
                // no level display here
                txtLevel.text = string.Empty;

                // An unbought vehicle shows its price and the turquoise PURCHASE flap.
                if (sItem.buyLevel == -1)
                {
                    // purchase with orange (costs x)
                    txtPrice.text = this.GetCoinPriceString(sItem);

                    //not bought -> alpha
                    sprPriceBkg.alpha              = 0.5f;
                    spriteThumbnail.alpha = 0.5f;
                    ItemSetupSwatch(sObj, eSwatchType.purchase);
                }
                else
                {
                    
                    // enabled separates the bought vehicle marked active from bought ones that are
                    // offered for EQUIP; both hide the price.
                    if (sItem.enabled)
                    {
                        // remove text -> bought and active
                        txtPrice.text = string.Empty;

                        // bought and activated
                        sprPriceBkg.alpha = 1;
                        spriteThumbnail.alpha = 1;
                        ItemSetupSwatch(sObj, eSwatchType.activated);
                    }
                    else
                    {
                        // remove text -> bought and active
                        txtPrice.text = string.Empty;

                        // not activated
                        sprPriceBkg.alpha = 1;
                        spriteThumbnail.alpha = 1;

                        ItemSetupSwatch(sObj, eSwatchType.equip);
                    }
                }
            }
        }

        // set up button event links
        UiButtonEventLink btn = sObj.GetComponent<UiButtonEventLink>();
        // The trailing true reaches OnItemClicked as args[2] (isUser). sItem and the card
        // GameObject arrive as args[0] and args[1].
        btn.setEvent(UiButtonEventLink.eTypes.onClick, this.OnItemClicked, sItem, sObj.gameObject, true);
    }

    /// <summary>
    /// Styles for a card's bottom flap. upgradeX also takes a stage number that selects the flap
    /// sprite.
    /// </summary>
    public enum eSwatchType {
        none, 
        activated,
        equip,
        purchase,
        upgradeX
    }

    /// <summary>
    /// The overloads fill the unused int with 0 and the unused string with string.Empty, then call
    /// the full form.
    /// </summary>
    private void ItemSetupSwatch( Transform tBase, eSwatchType type ) 
    {
        this.ItemSetupSwatch(tBase, type, 0, string.Empty);
    }


    private void ItemSetupSwatch( Transform tBase, eSwatchType type, int arg ) 
    {
        this.ItemSetupSwatch(tBase, type, arg, string.Empty);
    }


    private void ItemSetupSwatch( Transform tBase, eSwatchType type, string arg ) 
    {
        this.ItemSetupSwatch(tBase, type, 0, arg);
    }


    private void ItemSetupSwatch( Transform tBase, eSwatchType type, int argInt, string argStr ) 
    {
        // Every call first empties both labels, sets the description alpha to 0.85 and hides the
        // description line. Each case then sets only what it needs.
        UISprite sprFlap            = tBase.Find("sprFlap").GetComponent<UISprite>();
        UILabel txtSwatchDesc       = tBase.Find("txtSwatchDescription").GetComponent<UILabel>();
        UILabel txtSwatchLabel      = tBase.Find("txtSwatchLabel").GetComponent<UILabel>();
        txtSwatchDesc.alpha = 0.85f;

        UISprite sprLineDescription = tBase.Find("sprLineDescription").GetComponent<UISprite>();
        sprLineDescription.alpha = 0;
            
        txtSwatchLabel.text           = string.Empty;
        txtSwatchDesc.text            = string.Empty;

        switch (type) {
            case eSwatchType.none:
                // none hides the flap and shows the description text with its line instead.
                sprFlap.alpha         = 0;
                txtSwatchDesc.text    = argStr;
                sprLineDescription.alpha = 1;
                break;

            case eSwatchType.activated:
                txtSwatchLabel.text     = "ACTIVATED";
                break;

            case eSwatchType.upgradeX:
                // The sprite suffix is argInt + 1: -1 gives _upgrade_0 and 4 gives _upgrade_5.
                sprFlap.spriteName    = "ui_hanger_itm_flap_upgrade_" + (argInt + 1);
                break;

            case eSwatchType.equip:
                sprFlap.spriteName    = "ui_hanger_itm_flap_red";
                txtSwatchLabel.text     = "EQUIP";
                break;

            case eSwatchType.purchase:
                sprFlap.spriteName    = "ui_hanger_itm_flap_turqoise";
                txtSwatchLabel.text   = "PURCHASE";
                break;

            default:
                // Reached by no member of eSwatchType, since every value has its own case.
                Debug.Log("INVALID SWATCH CASE");
                break;
        }
    }

    // get coin price + format to display w/ upgrade mode
    private string GetCoinPriceString (ShopItem sItem) 
    {
        return this.GetCoinPriceString(sItem, 0);
    }

    private string GetCoinPriceString (ShopItem sItem, int stageOffset) 
    {
        // The selected price is passed through Translate.FormatNumber for display.
        return Translate.FormatNumber( this.GetCoinPriceInt(sItem, stageOffset) );
    }

    private int GetCoinPriceInt (ShopItem sItem) 
    {
        return this.GetCoinPriceInt(sItem, 0);
    }

    private int GetCoinPriceInt (ShopItem sItem, int stageOffset) 
    {
        // The index buyLevel + stageOffset is clamped to the range 0 to coinCosts.Length - 1.
        // Examples with 5 prices: buyLevel -1 and offset 0 gives -1, which becomes 0; buyLevel 4
        // and offset 1 gives 5, which becomes 4.
        return sItem.coinCosts[ System.Math.Max(0, System.Math.Min(sItem.coinCosts.Length-1, sItem.buyLevel+stageOffset)) ];
    }



    // ___________________________________________________________
    // ITEM CLICK METHOD
    // note!  there's a !!!parameter isUSer!!! -> we have to check for AUTOBUY and only show no hints, else if not => wrong.
    private void OnItemClicked(params object[] args)
    {
        // Handles a card click. During the intro re-buy a user click only redraws. Otherwise
        // locked items open DialogLocked, consumables toggle between bought and refunded, upgrades
        // below max and unbought vehicles go to PurchaseCheck, and owned vehicles are selected at
        // once. Every path that does not return early ends in UpdateView.
        ShopItem sItem = (ShopItem) args[0];
        GameObject go = (GameObject) args[1];
        bool isUser = (bool) args[2];

        Debug.Log("IS USER: " + isUser + ", isAutoBuying: " + this.isAutoBuying);

        // open new window
        if (isUser && this.isAutoBuying)
        {
            // The early return skips every purchase path, so a user click cannot overlap the
            // automatic re-buy.
            this.UpdateView();
            return;
        }

        if (sItem.levelRequirement > LocalStorage.level)
        {
            // show hint that is locked
            Transform td = UiManager.GetDialogTransform("DialogLocked");
            if (td != null)
            {
                UiFxTitleMessage fxt = td.Find("_title").GetComponent<UiFxTitleMessage>();
                UILabel ttxt = td.Find("txtMessageTop").GetComponent<UILabel>();
                // The dialog shows levelRequirement + 1, so a stored requirement of 4 is passed to
                // MakeDigits as 5.
                ttxt.text = Translate.Get("hDialogLockedMessageTop").Replace("#", NumberFormat.MakeDigits(sItem.levelRequirement + 1, 2));
                fxt.TweenMessage(Translate.Get("hDialogLockedTitle").Split('|'), 0, true);
            }

            UiManager.ShowDialog("DialogLocked");

        }
        else
        {
            
            // get labels
            UILabel txtCoins = this.transform.Find("_TL/txtCoins").GetComponent<UILabel>();

            Debug.Log("BUY: TYPE: " + sItem.type);

            // is powerup
            if (sItem.type == ShopItem.eType.consumable)
            {
                // is not up after buy
                if (sItem.buyLevel == -1)
                {
                    // With buyLevel at -1, this compares against coinCosts[0], the same amount
                    // deducted below.
                    if (LocalStorage.coinsTotal >= sItem.coinCosts[sItem.buyLevel + 1])
                    {

                        // BUY powerup

                        // fx - coin to buggy
                        this.mCoinFx.FxCoinTravel(go, sItem.coinCosts[0]);

                        // fx - update # in total counter
                        this.mCoinFx.FxTextTween(txtCoins, "#", "#", LocalStorage.coinsTotal, LocalStorage.coinsTotal - sItem.coinCosts[0]);

                        // calc
                        LocalStorage.coinsTotal -= sItem.coinCosts[0];

                        if (sItem.type == ShopItem.eType.consumable)
                        {
                            GoogleAnalyticsHelper.TrackEvent("itemConsumeable", sItem.name);
                        }

                        // order items: save permanently for ALL Vehicles!  
                        // why: because in a session we can switch vehicles and then we don't have the correct saved order
                        foreach (ShopVehicleConfig sVConfig in Shop.items_vehicleConfigs)
                        {
                            // only consumables to help for other vehicles
                            List<ShopItem> lSItems = sVConfig.GetItems(ShopItem.eType.consumable);

                            foreach (ShopItem si in lSItems)
                            {
                                if (si.id == sItem.id)
                                {
                                    si.buyLevel = 0;
                                    si.enabled = true;
                                }
                            }
                        }

                        // sound - BUY!!!
                        Sfx.Play(this.sfxEquipped);

                        // save state
                        Shop.SaveData();

                        // fx - title message
                        fxTitle.TweenMessage(Translate.Get("hHintUnbuy").Split('|'), 0, true);
                    }
                    else
                    {
                        // display no coins alert
                        UiManager.ShowDialog("DialogNotEnough");

                        // Fills the dialog with the coins required, coinCosts[buyLevel + 1], which
                        // is coinCosts[0] for an unbought consumable.
                        Transform tNoCoins = UiManager.GetDialogTransform("DialogNotEnough");
                        if (tNoCoins != null)
                        {
                            UiFxTitleMessage fxt = tNoCoins.Find("_title").GetComponent<UiFxTitleMessage>();
                            UILabel tCost = tNoCoins.Find("txtCost").GetComponent<UILabel>();
                            fxt.TweenMessage(Translate.Get("hDialogNotEnoughCoinsTitle").Split('|'), 0, true);
                            tCost.text = Translate.Get("hDialogNotEnoughCoinsCoinsRequired").Replace("#", Translate.FormatNumber(sItem.coinCosts[sItem.buyLevel + 1]));

                            UISprite sVehicle = tNoCoins.Find("sprVehicle").GetComponent<UISprite>();
                            UISprite sWarning = tNoCoins.Find("sprIconWarning").GetComponent<UISprite>();

                            // on vehicle: show selected vehicle, else show warning triangle
                            if (sItem.type == ShopItem.eType.vehicle)
                            {
                                sVehicle.gameObject.SetActive(true);
                                sWarning.gameObject.SetActive(false);

                                string label = sItem.id.ToLower();
                                if (label.IndexOf("velocity") != -1)
                                {
                                    sVehicle.spriteName = "ui_hangar_dialog_buy_velocity";
                                }
                                else if (label.IndexOf("assault") != -1)
                                {
                                    sVehicle.spriteName = "ui_hangar_dialog_buy_assault";
                                }
                                else if (label.IndexOf("deluxe") != -1)
                                {
                                    sVehicle.spriteName = "ui_hangar_dialog_buy_deluxe";
                                }
                                else if (label.IndexOf("rover") != -1)
                                {
                                    sVehicle.spriteName = "ui_hangar_dialog_buy_rover";
                                }
                            }
                            else
                            {
                                sVehicle.gameObject.SetActive(false);
                                sWarning.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    // not buy powerups

                    // fx - coin travel back to bank - backwards + travel back!
                    this.mCoinFx.FxCoinTravelBack(go, sItem.coinCosts[sItem.buyLevel]);

                    // fx - update # in total counter - travel back
                    this.mCoinFx.FxTextTween(txtCoins, "#", "#", LocalStorage.coinsTotal, LocalStorage.coinsTotal + sItem.coinCosts[sItem.buyLevel]);

                    // calc
                    sItem.enabled = false;
                    // The refund uses coinCosts[buyLevel], which is coinCosts[0] for a bought
                    // consumable (buyLevel 0), so buying and then refunding returns exactly the
                    // price paid.
                    LocalStorage.coinsTotal += sItem.coinCosts[sItem.buyLevel];
                    // reset buyLevel: for ALL Vehicles, as it was bought
                    foreach (ShopVehicleConfig sVConfig in Shop.items_vehicleConfigs)
                    {
                        foreach (ShopItem si in sVConfig.GetItems(ShopItem.eType.consumable))
                        {
                            if (si.id == sItem.id)
                            {
                                // Reset in every vehicle config, mirroring the purchase, so the
                                // refund applies across all vehicles.
                                si.buyLevel = -1;
                                si.enabled = false;
                            }
                        }
                    }

                    // save state
                    Shop.SaveData();

                    // fx - reset to title
                    this.fxTitle.TweenMessage(Translate.Get("hTabMessagePowerups").Split('|'), 0, true);
                }
            }


            // is upgrade - autoMode
            else if (sItem.type == ShopItem.eType.upgrade)
            {
                // A purchase is offered only while a next stage exists. With 5 prices, buyLevel -1
                // to 3 qualifies, and 4 (maxed) only redraws.
                if (sItem.buyLevel < sItem.coinCosts.Length - 1)
                {

                    this.PurchaseCheck(go, sItem, txtCoins);
                }
            }


            // is vehicle
            else if (sItem.type == ShopItem.eType.vehicle)
            {
                // unlock
                if (sItem.buyLevel == -1)
                {
                    // Unlocking goes through the confirm dialog like upgrades; selecting an owned
                    // vehicle needs no coins.
                    this.PurchaseCheck(go, sItem, txtCoins);
                }
                // select
                else
                {
                    // Selecting an owned vehicle switches Shop.vehicleConfig, so the later
                    // UpdateView and SetActiveBuggyView reflect the new vehicle.
                    Shop.SetVehicle(sItem);
                    Shop.SaveData();
                }

                this.SetActiveBuggyView();
            }
        }

        // update interface - names, costs, etc. 
        this.UpdateView();
    }
        

    

    // _________________________________
    private void SetActiveBuggyView () 
    {
        // Shows the model for the current vehicle config's type and does nothing when no buggy
        // view was found.
        if(this.mBuggyView) this.mBuggyView.ShowBuggy( Shop.vehicleConfig.type );
    }


    // _________________________________
    private void PurchaseCheck (GameObject go, ShopItem sItem, UILabel txtCoins) 
    {
        // The price is that of the next stage, coinCosts[buyLevel + 1]: -1 gives index 0 for an
        // unbought item, and 2 gives index 3 for an upgrade at stage 2. When affordable,
        // DialogConfirmBuy is filled and the pending purchase is recorded. Otherwise
        // DialogNotEnough shows the missing price. No coins are spent here.
        if (LocalStorage.coinsTotal >= sItem.coinCosts[sItem.buyLevel + 1])
        {
            Transform t = UiManager.GetDialogTransform("DialogConfirmBuy");
            if (t != null){
                UiFxTitleMessage fxt = t.Find("_title").GetComponent<UiFxTitleMessage>();
                UILabel tDesc = t.Find("txtDesc").GetComponent<UILabel>();
                UILabel tCost = t.Find("txtCost").GetComponent<UILabel>();
                fxt.TweenMessage(Translate.Get("hDialogConfirmPurchaseTitle").Split('|'), 0, true);

                string desc = sItem.description;
                if (sItem.type == ShopItem.eType.upgrade) {
                    // +1 and e.g. 007 
                    desc = desc.Replace("#", NumberFormat.MakeDigits((sItem.buyLevel + 1) + 1, 2));
                }

                tDesc.text = desc;
                tCost.text = Translate.Get("hDialogConfirmPurchasePriceFormat").Replace("#", Translate.FormatNumber(sItem.coinCosts[sItem.buyLevel + 1]));

                UISprite sVehicle = t.Find("sprVehicle").GetComponent<UISprite>();

                // on vehicle show selected vehicle else display nothing
                if (sItem.type == ShopItem.eType.vehicle) {
                    sVehicle.gameObject.SetActive(true);
                    // The sprite is chosen by a substring of the lower-cased id, with the first
                    // match winning. If none match, the sprite is left as it was.
                    string label = sItem.id.ToLower();

                    if (label.IndexOf("velocity") != -1) {
                        sVehicle.spriteName = "ui_hangar_dialog_buy_velocity";
                    } else if (label.IndexOf("assault") != -1) {
                        sVehicle.spriteName = "ui_hangar_dialog_buy_assault";
                    } else if (label.IndexOf("deluxe") != -1) {
                        sVehicle.spriteName = "ui_hangar_dialog_buy_deluxe";
                    } else if (label.IndexOf("rover") != -1) {
                        sVehicle.spriteName = "ui_hangar_dialog_buy_rover";
                    }

                    Debug.Log("id: " + sItem.id);
                } else {
                    sVehicle.gameObject.SetActive(false);
                }

                UISprite sbar = t.Find("sprBar").GetComponent<UISprite>();
                UISprite sUpgradeIcon = t.Find("sprUpgradeIcon").GetComponent<UISprite>();
                UILabel ttLevel = t.Find("txtUpgradeLevel").GetComponent<UILabel>();

                string[] bars = new string[] {};

                if (sItem.type == ShopItem.eType.upgrade) {
                    sUpgradeIcon.gameObject.SetActive(true);
                    sbar.gameObject.SetActive(true);
                    ttLevel.gameObject.SetActive(true);

                    // At buyLevel 1 the bar sprite is bar_2 and the level label is built from 3.
                    sbar.spriteName = "ui_hangar_dialog_bar_" + (sItem.buyLevel + 1);
                    ttLevel.text = NumberFormat.MakeDigits(sItem.buyLevel + 2, 2);


                    // upgrade seter
                    string label = sItem.id.ToLower();

                    // Same first-substring-wins rule as the vehicle sprite; an id with no match
                    // keeps the previous icon.
                    if (label.IndexOf("engine") != -1) {
                        sUpgradeIcon.spriteName = "ui_hanger_upgrade_icon_engine";
                    } else if (label.IndexOf("boost") != -1) {
                        sUpgradeIcon.spriteName = "ui_hanger_upgrade_icon_boost";
                    } else if (label.IndexOf("shocks") != -1) {
                        sUpgradeIcon.spriteName = "ui_hanger_upgrade_icon_suspension";
                    } else if (label.IndexOf("tyres") != -1) {
                        sUpgradeIcon.spriteName = "ui_hanger_upgrade_icon_tyres";
                    }

                    Debug.Log ("ID: " + sItem.id);
                } else {
                    sbar.gameObject.SetActive(false);
                    ttLevel.gameObject.SetActive(false);
                    sUpgradeIcon.gameObject.SetActive(false);
                }
            }

            // Recorded and shown even when the dialog transform was not found, so confirm can
            // still act on this item.
            this.confirm_goId      = go.name;
            this.confirm_sItem     = sItem;
            this.confirm_txtCoins  = txtCoins;

            UiManager.ShowDialog("DialogConfirmBuy");

        }
        else
        {
            // display no coins alert
            UiManager.ShowDialog("DialogNotEnough");

            Transform tNoCoins = UiManager.GetDialogTransform("DialogNotEnough");
            if (tNoCoins != null)
            {
                UiFxTitleMessage fxt = tNoCoins.Find("_title").GetComponent<UiFxTitleMessage>();
                UILabel tCost = tNoCoins.Find("txtCost").GetComponent<UILabel>();
                fxt.TweenMessage(Translate.Get("hDialogNotEnoughCoinsTitle").Split('|'), 0, true);
                tCost.text = Translate.Get("hDialogNotEnoughCoinsCoinsRequired").Replace("#", Translate.FormatNumber(sItem.coinCosts[sItem.buyLevel + 1]));

                UISprite sVehicle = tNoCoins.Find("sprVehicle").GetComponent<UISprite>();
                UISprite sWarning = tNoCoins.Find("sprIconWarning").GetComponent<UISprite>();

                // on vehicle: show selected vehicle, else show warning triangle 
                if (sItem.type == ShopItem.eType.vehicle) {
                    sVehicle.gameObject.SetActive(true);
                    sWarning.gameObject.SetActive(false);

                    string label = sItem.id.ToLower();
                    if (label.IndexOf("velocity") != -1) {
                        sVehicle.spriteName = "ui_hangar_dialog_buy_velocity";
                    } else if (label.IndexOf("assault") != -1) {
                        sVehicle.spriteName = "ui_hangar_dialog_buy_assault";
                    } else if (label.IndexOf("deluxe") != -1) {
                        sVehicle.spriteName = "ui_hangar_dialog_buy_deluxe";
                    } else if (label.IndexOf("rover") != -1) {
                        sVehicle.spriteName = "ui_hangar_dialog_buy_rover";
                    }
                }
                else
                {
                    sVehicle.gameObject.SetActive(false);
                    sWarning.gameObject.SetActive(true);
                }
            }
        }
    }


    // _______________
    private void OnClickConfirmPurchase(params object[] args) 
    {
        // !!!! DO NOT close all dialogs - after that nothing else works!
        Debug.Log("CONFIRM PURCHASE");

        // set level get coins and set view
        if (this.confirm_sItem != null && this.confirm_goId != null && this.confirm_txtCoins != null && this.transform.Find("Mask/Grid/" + this.confirm_goId) != null) {
            
            // get coin price
            int coinPrice = confirm_sItem.coinCosts[confirm_sItem.buyLevel + 1];
            
            // for refreshing - doesnt update
            string itemPath = "Mask/Grid/" + this.confirm_goId;
            // The lookup is by name because the card present when PurchaseCheck ran has since been
            // destroyed by UpdateView. The redrawn card keeps the name item<nr> because it renders
            // the same list at the same index.
            Transform g = this.transform.Find(itemPath);

            if (g != null) {
                GameObject go = g.gameObject;
                
                // fx - coin to buggy
                mCoinFx.FxCoinTravel(go.gameObject, confirm_sItem.coinCosts[confirm_sItem.buyLevel + 1]);

                // fx - update # in total counter
                mCoinFx.FxTextTween(
                    confirm_txtCoins, 
                    "#", 
                    "#", 
                    LocalStorage.coinsTotal, 
                    LocalStorage.coinsTotal - coinPrice
                );

                // calc
                confirm_sItem.buyLevel += 1;
                // buyLevel is raised only after coinPrice and the fly-in amount were read at the
                // old level. Example: buyLevel 1 charges coinCosts[2] and leaves buyLevel 2.
                confirm_sItem.enabled = true;

                // save this upgrade
                Shop.SaveData();

                // close window
                UiManager.CloseAllDialogs();
            }

            // sound - BUY!!!
            Sfx.Play( this.sfxEquipped );

            // update ui coins record
            LocalStorage.coinsTotal -= coinPrice;

            // Reported with the new buyLevel + 1, so a first upgrade (-1 → 0) is reported as _1x.
            if (confirm_sItem.type == ShopItem.eType.upgrade) {
                //Analytics
                GoogleAnalyticsHelper.TrackEvent("itemUpgrade_" + Shop.vehicleConfig.type, confirm_sItem.name + "_" + (confirm_sItem.buyLevel + 1) + "x" );
            }

            // A bought vehicle becomes the active one, so the analytics call reads the new
            // vehicleConfig type.
            if (confirm_sItem.type == ShopItem.eType.vehicle) {
                Shop.SetVehicle(confirm_sItem);
                GoogleAnalyticsHelper.TrackEvent("itemVehicle", Shop.vehicleConfig.type.ToString());
            }

            // update view only if done so true else false that we dont get a mess of informations blah
            this.UpdateView();
            // update buggy
            this.SetActiveBuggyView();

        } else {
            // fail
            Debug.Log("confirm_go " + this.confirm_goId);
            // On the failure path nothing is charged or saved; only the pending fields are logged.
            Debug.Log("confirm_txtCoins " + this.confirm_txtCoins);
            Debug.Log("confirm_sItem " + this.confirm_sItem);
        }
    }
}
