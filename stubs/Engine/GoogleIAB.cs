// Stand-in for the Google Play billing plug-in: the store is not here. Billing: answers unpaid.
public class GooglePurchase
{
	public string productId;
	public string originalJson;
	public string signature;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
	public string priceCurrencyCode;
}

public static class GoogleIAB
{
	public static void queryInventory(string[] _skus) { }
	public static void consumeProduct(string _sku) { }
}
