/*
 * A data record for one store product, holding its sku, type, amount and display texts, filled in
 * by iAp.
 */
using UnityEngine;

public class iApItem {

	public string sku;
	public enum eType{
		coins,
		spaceBalls
	};
	public eType type;
	public string priceFormat;
	
	public int iconAmountDisplay;
	public string title;
	public string subheadline;
	public int amount;
	
}
