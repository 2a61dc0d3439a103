using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Google Play store's last answers: the products' details and the owned, unconsumed purchases.
/// </summary>
public class IceGooglePlayStore : MonoBehaviour
{
	public static List<GoogleSkuInfo> products;
	public static List<GooglePurchase> purchases;
}
