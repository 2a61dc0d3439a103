using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Buys a card pack from the game server; the new cards go to the shop's PurchasePackSuccess.
/// </summary>
public class PurchasePackNetwork : MonoBehaviour
{
	public void Purchase(int _packID)
	{
		DialogueBox.Instance.Create("Shop", IceCommon.GetText("Connecting"));
		WWWForm _form = new WWWForm();
		_form.AddField("pack", _packID.ToString());
		StartCoroutine(IceCommon.Request("purchasePack", _form, PurchaseComplete));
	}
	
	void PurchaseComplete(string _isError, string _json)
	{
		// The notice takes the place of "Connecting".
		if(_isError!=null)
		{
			DialogueBox.Instance.Notify("Shop", IceCommon.GetText("MainScreen_Shop_Dialogue_PurchaseFailed"), "OK");
			return;
		}
		JObject _data = JObject.Parse(_json);
		ShopControl.Instance.UpdateNewCoinsValue((int)_data["coins"]);
		ShopControl.Instance.UpdateDiamondsValues((int)_data["diamonds"]);
		ShopControl.Instance.gameObject.SendMessage("PurchasePackSuccess", _data["cards"].ToObject<List<int>>());
	}
}
