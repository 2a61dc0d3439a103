using UnityEngine;

/// <summary>
/// Asks the game server to open a Steam order; Steam then asks the user and answers through
/// MicroTxnAuthorizationResponse_t.
/// </summary>
public class SteamInitTxnNetwork : MonoBehaviour
{
	public void InitTxn(int _id, GameObject _target)
	{
		WWWForm _form = new WWWForm();
		_form.AddField("item", _id.ToString());
		onRequestComplete _callback = delegate(string _isError, string _json)
		{
			if(_isError!=null)
				_target.SendMessage("PurchaseFailed", _json);
		};
		StartCoroutine(IceCommon.Request("steamInitTxn", _form, _callback));
	}
}
