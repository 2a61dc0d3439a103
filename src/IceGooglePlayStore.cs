using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Google Play store's last answers: the products' details and the owned, unconsumed purchases.
/// It passes the store's purchase results on to the shop.
/// </summary>
public class IceGooglePlayStore : MonoBehaviour
{
	public static List<GoogleSkuInfo> products;
	public static List<GooglePurchase> purchases;
	
	void Start()
	{
		GoogleIAB.queryInventorySucceededEvent += delegate(List<GooglePurchase> _purchases, List<GoogleSkuInfo> _products)
		{
			purchases = _purchases;
			products = _products;
		};
		GoogleIAB.purchaseSucceededEvent += delegate(GooglePurchase _purchase) { ShopControl.Instance.AndroidPurchaseSuccessful(_purchase); };
		GoogleIAB.purchaseFailedEvent += delegate(string _msg) { ShopControl.Instance.PurchaseFailed(_msg); };
		GoogleIAB.purchaseCancelledEvent += delegate(string _msg) { ShopControl.Instance.PurchaseCancelled(_msg); };
		// Asked once at the start, so the prices are known when the shop opens.
		GoogleIAB.queryInventory(Conf_Shop.googleProductSkus);
	}
}
