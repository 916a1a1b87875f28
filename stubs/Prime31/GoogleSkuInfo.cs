// Stands in for Prime31's GoogleSkuInfo: a product as the billing service lists it.
public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
