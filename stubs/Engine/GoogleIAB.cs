// Stand-in for the Google Play billing plug-in: the store is not here. Billing: answers unpaid. A
// purchase fails unless a test's own call has set the next one paid or cancelled. It answers at once,
// through its events, from a small catalogue and the purchases it holds.
using System;
using System.Collections.Generic;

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
	// The catalogue: each product's price in GBP.
	static Dictionary<string, string> catalogue = new Dictionary<string, string> {
		{ "diamonds0", "0.89" }, { "diamonds1", "3.99" }, { "diamonds2", "7.99" }, { "diamonds3", "15.99" }, { "diamonds4", "39.99" }, { "diamonds5", "7.99" } };
	// The owned purchases not consumed yet.
	internal static List<GooglePurchase> owned = new List<GooglePurchase>();
	// Only a test's own call sets it: "paid" or "cancelled" for the next purchase.
	internal static string nextPurchase;
	static int orders;

	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;

	public static void queryInventory(string[] _skus)
	{
		List<GoogleSkuInfo> _products = new List<GoogleSkuInfo>();
		foreach (string _sku in _skus)
			if (catalogue.ContainsKey(_sku))
				_products.Add(new GoogleSkuInfo { productId = _sku, price = catalogue[_sku], priceCurrencyCode = "GBP" });
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(new List<GooglePurchase>(owned), _products);
	}

	public static void purchaseProduct(string _sku)
	{
		string _next = nextPurchase;
		nextPurchase = null;
		if (_next == "cancelled")
			purchaseCancelledEvent("The user cancelled the purchase");
		else if (_next != "paid")
			purchaseFailedEvent("The payment was not made");
		else
		{
			// The receipt names its product and an order id.
			GooglePurchase _purchase = new GooglePurchase { productId = _sku, signature = string.Empty,
				originalJson = "{\"productId\":\"" + _sku + "\",\"orderId\":\"GPA." + (++orders) + "\"}" };
			owned.Add(_purchase);
			purchaseSucceededEvent(_purchase);
		}
	}

	public static void consumeProduct(string _sku)
	{
		owned.RemoveAll(p => p.productId == _sku);
	}

	/// <summary>A new scene starts with no listeners, no owned purchases and nothing paid.</summary>
	internal static void Reset()
	{
		owned.Clear();
		nextPurchase = null;
		queryInventorySucceededEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
		purchaseCancelledEvent = null;
	}
}
