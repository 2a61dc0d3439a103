using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class IceCommon
{
	/// <summary>
	/// The text of _key in the current language; a missing key comes back as it is.
	/// </summary>
	public static string GetText(string _key)
	{
		return Localization.instance.Get(_key);
	}
	
	/// <summary>
	/// The price less GlobalData.globalSetting.itemDiscount, the discount rounded down.
	/// </summary>
	public static int GetDiscountedPrice(int _price)
	{
		return _price-(int)(_price*GlobalData.globalSetting.itemDiscount);
	}
	
	public static void UpdateLocalPurchasedCards(List<int> _cards)
	{
		GlobalData.purchasedCards.AddRange(_cards);
	}
	
	/// <summary>
	/// Posts _form to the game server's _action, as a coroutine, and hands the answer to _callback;
	/// isError is null when the server accepted the request, else the error.
	/// </summary>
	public static IEnumerator Request(string _action, WWWForm _form, onRequestComplete _callback)
	{
		WWW _www = new WWW(Conf_Master.serverURL + _action, _form);
		yield return _www;
		_callback(_www.error, _www.text);
	}
}
