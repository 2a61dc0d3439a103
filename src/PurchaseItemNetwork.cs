using UnityEngine;

public class PurchaseItemNetwork : MonoBehaviour
{
	public void Purchase(string _item, string _level, string _currency, GameObject _target)
	{
	}
	
	public void SendServerRequest(string _item, string _level, string _currency, string _receipt, string _signature, GameObject _target)
	{
	}
}
