/*
 * Wraps a billing plugin for in-app purchases, with all state kept in static fields. Init creates
 * a persistent host object, builds the item list, subscribes to plugin events and starts billing.
 * Once billing is reported as supported, it queries the inventory for the item SKUs, and the
 * success handler copies prices into the items. If there is no network or the query fails, a
 * coroutine on the host repeats Init until initilized becomes true. purchase stores the callbacks
 * and the target SKU, and the success and failure handlers call them and then clear them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class iAp:MonoBehaviour
{
	
	/// <summary>
	/// InitInventory sets this to false, and only a successful inventory query sets it to true. The
	/// retry coroutine keeps calling Init while it is false.
	/// </summary>
	static public bool initilized = false;
	
	//BILLING
	static bool pluginSupportGoogle = false;
	static bool pluginSupportApple = false;
	
	static public List<iApItem> items;
	
	
	static List<GooglePurchase> _androidProducts;
	static List<GoogleSkuInfo> _androidSkuList;
	
	/// <summary>
	/// The callbacks and target SKU for the single pending purchase. They stay set until a matching
	/// success or any failure clears them.
	/// </summary>
	static Action mPurchase_onPurchaseOk;
	static Action mPurchase_onPurchaseFail;
	static string mPurchase_targetSku;
	
	static void SetEvents()
	{
		GoogleIABManager.billingSupportedEvent += OnBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSuccessful;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIABManager.queryInventorySucceededEvent += OnProductListReceived;
		GoogleIABManager.queryInventoryFailedEvent += OnProductListRequestFailedEvent;
	}
	
	public static void RemoveEvents()
	{
		GoogleIABManager.billingSupportedEvent -= OnBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSuccessful;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
		GoogleIABManager.queryInventorySucceededEvent -= OnProductListReceived;
		GoogleIABManager.queryInventoryFailedEvent -= OnProductListRequestFailedEvent;	
	}
	
	static void DestroyEventTargets()
	{
		mPurchase_onPurchaseOk = null;
		mPurchase_onPurchaseFail = null;
		mPurchase_targetSku = null;
	}
	
	static void OnPurchaseSuccessful( GooglePurchase purchase )
	{
		
		UiLog.Log("OnPurchaseSuccessful: "+purchase.packageName+", "+purchase.productId+", target SKU: "+mPurchase_targetSku);
		// Every product that arrives here is consumed, whether or not it matches the pending SKU.
		// The success callback runs, and the pending state is cleared, only on a match.
		GoogleIAB.consumeProduct( purchase.productId );
		if(purchase.productId == mPurchase_targetSku)
		{
			UiLog.Log("OnPurchaseSuccessful: YES SKU AND productID match");
		
			if(mPurchase_onPurchaseOk != null) mPurchase_onPurchaseOk();
		
			DestroyEventTargets();
		}
	}
	
	static void OnProductListReceived( List<GooglePurchase> androidProducts, List<GoogleSkuInfo> androidSkuList )
	{
		UiLog.Log("RECEIVED INVENTORY: PRODUCTS: "+androidProducts.Count+", SKU: "+androidSkuList.Count, UiLog.eSourceType.iAp);
		_androidProducts = androidProducts;
		_androidSkuList = androidSkuList;
		// Marks initialisation as done, which ends the retry loop in IReInitialise at its next
		// check.
		initilized = true;
		// For each returned SKU, the price is copied into the first item with the same sku. SKUs
		// with no matching item are ignored, and items with no returned SKU keep an empty
		// priceFormat.
		foreach(GoogleSkuInfo skuInfo in androidSkuList)
		{
			UiLog.Log("- GoogleSkuInfo: "+skuInfo.productId+", "+skuInfo.price);
			foreach(iApItem item in items)
			{
				if(item.sku == skuInfo.productId)
				{
					UiLog.Log("- - LOADED PRICE "+item.sku);
					item.priceFormat = skuInfo.price;
					break;
				}
			}
		}
	}
	
	static void OnProductListRequestFailedEvent(string error)
	{
		
		UiLog.Log("iAp > productListRequestFailedEvent "+error);
		ReInitInTime(20f);
	}
	
	/// <summary>
	/// The wait used by IReInitialise. Each shown caller of ReInitInTime sets it to 20 before any
	/// wait starts, so the initial 30 is replaced before use.
	/// </summary>
	private static float tReInit = 30f;
	static void OnPurchaseFailed(string error)
	{
		
		Debug.Log("iAp > OnPurchaseFailed");
		UiLog.Log("OnPurchaseFailed: "+error);
		// If a purchase was pending, its SKU is consumed before the failure callback runs. All
		// pending state is then cleared, whether or not a callback was set.
		if(mPurchase_targetSku != null)
		{
			UiLog.Log("Consume SKU: "+mPurchase_targetSku);
			GoogleIAB.consumeProduct(mPurchase_targetSku);
		}
		if(mPurchase_onPurchaseFail != null) mPurchase_onPurchaseFail();
		DestroyEventTargets();
		Debug.Log("iAp > finished failing");
	}
	
	static void OnBillingSupportedEvent()
	{
		UiLog.Log("BILLING IS SUPPORTED",UiLog.eSourceType.iAp);
		pluginSupportGoogle = true;
	}
	
	static void OnBillingNotSupportedEvent(string msg)
	{
		UiLog.Log("BILLING IS NOT SUPPORTEDED",UiLog.eSourceType.iAp);
		pluginSupportGoogle = false;
	}
	
	public static void Init()
	{
		UiLog.Log("iAp.Init()", UiLog.eSourceType.iAp);
		// The host object must exist before ReInitInTime can start its coroutine on it.
		CreateInstance();
		
		// Only LAN or carrier data connections go on to billing setup. Without either, another
		// attempt is scheduled in 20 seconds.
		if(Application.internetReachability ==  NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			InitInventory();
			// The identifiers follow the order of items, which InitInventory has just rebuilt.
			string[] productIdentifiers = new string[items.Count];
		
			for(int i=0;i<productIdentifiers.Length;i++)
			{
				productIdentifiers[i] = items[i].sku;
			}

			for(int i=0;i<productIdentifiers.Length;i++)
			{
				UiLog.Log("SKU: -"+productIdentifiers[i],UiLog.eSourceType.iAp);
			}
			// listen for events
			iAp.SetEvents();	
			GoogleIAB.init( Const.ANDROID_PUBLIC_KEY );
			// The inventory is queried only after billing is reported as supported. The lambda
			// captures the productIdentifiers array from this call.
			GoogleIABManager.billingSupportedEvent += ()=>{
				
				GoogleIAB.queryInventory(productIdentifiers);
			
			};
		}
		else
		{
			ReInitInTime(20f);
		}
	}
	
	public static void InitInventory()
	{
			initilized = false;
			items = new List<iApItem>();
			// Get turns "#x" into "#X", and the Replace then gives the title "9X". The value 9 is
			// also the item amount.
			SetupItem("spaceball",Translate.Get("bItemSpaceBallsTitle").Replace("#",9.ToString()),Translate.Get("bItemSpaceBallsLabel"),iApItem.eType.spaceBalls,9,1);
			// Title and amount both come from the second argument, so FormatNumber gives this item
			// the title "20000". The SKU string is stored separately and is not parsed.
			SetupCoinPack("coin10000",20000,Translate.Get("bItemHeroCoinsLabel"),2);
			SetupCoinPack("coin25000",50000,Translate.Get("bItemHeroCoinsLabel"),3);
			SetupCoinPack("coin75000",100000,Translate.Get("bItemHeroCoinsLabel"),4);
			SetupCoinPack("coin125000",250000,Translate.Get("bItemHeroCoinsLabel"),5);
			SetupCoinPack("coin250000",500000,Translate.Get("bItemHeroCoinsLabel"),5);
			SetupCoinPack("coin500000",1000000,Translate.Get("bItemHeroCoinsLabel"),5);
	}
	
	static void SetupCoinPack(string sku,int amount,string subHeadline, int iconAmountDisplay)
	{
		SetupItem(sku,Translate.FormatNumber(amount),subHeadline,iApItem.eType.coins,amount,iconAmountDisplay);
	}
	
	static void SetupItem(string sku, string title, string subHeadline, iApItem.eType type, int val,int iconAmountDisplay)
	{
		iApItem item = new iApItem();
		item.sku = sku;
		item.title = title;
		item.subheadline = subHeadline;
		item.type = type;
		item.amount = val;
		item.priceFormat = string.Empty;
		item.iconAmountDisplay = iconAmountDisplay;
		items.Add(item);
	}
	
	public static void Cancel()
	{
		
	}
	
	public static void purchase(string sku, Action OnPurchaseOk, Action OnPurchaseFail)
	{
		// When billing is not supported, nothing is stored and neither callback is called.
		if(isAvailable())
		{
			// Overwrites any earlier pending purchase, so starting a second one before the first
			// finishes replaces the first one's callbacks and SKU.
			mPurchase_onPurchaseOk = OnPurchaseOk;
			mPurchase_onPurchaseFail = OnPurchaseFail;
			mPurchase_targetSku = sku;
			UiLog.Log("GoogleIAB.purchaseProduct(\""+sku+"\");",UiLog.eSourceType.iAp);
			GoogleIAB.purchaseProduct(sku);
		}
	}
	
	
	public static bool isAvailable()
	{
		
		return pluginSupportGoogle;
	}
	
	
	//BUISNESS
	public void Awake()
	{
		Debug.Log("Created iAp instance!!");
	}
	
	static iAp instance = null;
	static void CreateInstance()
	{
		if(iAp.instance == null)
		{
			// A dedicated GameObject kept across scene loads hosts the retry coroutine. Only the
			// first call creates it.
			GameObject go1 = new GameObject();
			DontDestroyOnLoad(go1);
			
			iAp.instance = go1.AddComponent<iAp>();
		}
	}
	
	static void ReInitInTime(float  time)
	{
		// The wait is updated even when a retry loop is already running, and that loop uses the
		// new value at its next wait. The flag keeps it to one loop, so when Init inside the loop
		// schedules another attempt, it only changes tReInit.
		tReInit = time;
		if(isRenitInTime == false)
		{
			instance.StartCoroutine(instance.IReInitialise());
		}
		isRenitInTime = true;
	}
	
	static bool isRenitInTime = false;
	/// <summary>
	/// Waits tReInit seconds. If the inventory still has not loaded, it unhooks the plugin events
	/// so that SetEvents inside Init does not add a second set of handlers, calls Init again and
	/// starts a fresh wait. Once initilized is true, it clears the flag so a later failure can
	/// start a new loop.
	/// </summary>
	IEnumerator IReInitialise()
	{
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tReInit));
		if(initilized == false)
		{
			UiLog.Log("ReInitInTime iAP AGAIN IN "+tReInit+" s",UiLog.eSourceType.iAp);
			RemoveEvents();
			Init();
			StartCoroutine(IReInitialise());
		}
		else
		{
			isRenitInTime = false;
		}
	}
}
