using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Sends item purchases, and the receipts of real-money ones, to the game server and passes its
/// answer to the shop and the target.
/// </summary>
public class PurchaseItemNetwork : MonoBehaviour
{
	public void Purchase(string _item, string _level, string _currency, GameObject _target)
	{
		// Coins and rubies are paid with the player's own balances, so there is no receipt.
		if(_currency=="coins" || _currency=="diamonds")
		{
			SendServerRequest(_item, _level, _currency, "", "", _target);
		}
		// Real money goes through the store first; its result reaches the shop through IceGooglePlayStore.
		else if(_currency=="cash")
		{
			GoogleIAB.purchaseProduct(Conf_Shop.GoogleDiamondsPrefix + _level);
		}
	}
	
	public void SendServerRequest(string _item, string _level, string _currency, string _receipt, string _signature, GameObject _target)
	{
		WWWForm _form = new WWWForm();
		_form.AddField("item", _item);
		_form.AddField("level", _level);
		_form.AddField("currency", _currency);
		_form.AddField("receipt", _receipt);
		_form.AddField("signature", _signature);
		onRequestComplete _callback = delegate(string _isError, string _json)
		{
			if(_isError!=null)
			{
				_target.SendMessage("PurchaseFailed", _json);
				return;
			}
			JObject _data = JObject.Parse(_json);
			// A receipt the server refuses is answered with its error.
			if((string)_data["error"]=="sameReceipt")
			{
				_target.SendMessage("SameReceiptExist");
				return;
			}
			if((string)_data["error"]=="itemIDNotMatch")
			{
				_target.SendMessage("ItemIDNotMatch", (string)_data["reason"]);
				return;
			}
			// The shop counts up from the old balances, so GlobalData is not set before these calls.
			ShopControl.Instance.UpdateNewCoinsValue((int)_data["coins"]);
			ShopControl.Instance.UpdateDiamondsValues((int)_data["diamonds"]);
			ShopControl.Instance.UpdateNewRubiesValue((int)_data["rubies"]);
			if(_currency=="money")
				_target.SendMessage("PurchaseDiamondsSuccess", _data.ToObject<PurchaseItemDataObject>());
			else
				_target.SendMessage(_item=="coins" ? "PurchaseCoinsSuccess" : "PurchaseRubiesSuccess");
		};
		StartCoroutine(IceCommon.Request("purchaseItem", _form, _callback));
	}
}
