// Stands in for Prime31's GoogleIAB, Google Play billing: billing is supported, an inventory query answers with the skus asked for, and a purchase fails unpaid unless a test has allowed the next one (AllowNextPurchase). Answers come through GoogleIABManager on a later frame.
using System.Collections.Generic;

public class GoogleIAB
{
	static bool mAllowNextPurchase = false;

	public static void init(string publicKey)
	{
		GoogleIABManager.Answer(() => GoogleIABManager.billingSupportedEvent?.Invoke());
	}

	// Nothing is owned; the store has no price to give
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		foreach (string sku in skus) skuInfos.Add(new GoogleSkuInfo { productId = sku, price = "" });
		GoogleIABManager.Answer(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), skuInfos));
	}

	public static void purchaseProduct(string sku)
	{
		if (mAllowNextPurchase)
		{
			mAllowNextPurchase = false;
			GooglePurchase purchase = new GooglePurchase { productId = sku };
			GoogleIABManager.Answer(() => GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase));
		}
		else
		{
			GoogleIABManager.Answer(() => GoogleIABManager.purchaseFailedEvent?.Invoke("Purchase of " + sku + " not paid"));
		}
	}

	// A purchase that succeeded was never owned here, so there is nothing to use up
	public static void consumeProduct(string sku)
	{
	}

	// Only a test calls this: the next purchase is paid
	public static void AllowNextPurchase()
	{
		mAllowNextPurchase = true;
	}
}
