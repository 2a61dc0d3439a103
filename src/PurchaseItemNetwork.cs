using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Sends item purchases to the game server and passes its answer to the shop and the target.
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
			// The shop counts up from the old balances, so GlobalData is not set before these calls.
			JObject _data = JObject.Parse(_json);
			ShopControl.Instance.UpdateNewCoinsValue((int)_data["coins"]);
			ShopControl.Instance.UpdateDiamondsValues((int)_data["diamonds"]);
			ShopControl.Instance.UpdateNewRubiesValue((int)_data["rubies"]);
			_target.SendMessage(_item=="coins" ? "PurchaseCoinsSuccess" : "PurchaseRubiesSuccess");
		};
		StartCoroutine(IceCommon.Request("purchaseItem", _form, _callback));
	}
}
