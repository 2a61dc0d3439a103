using UnityEngine;

public class SteamInitTxnNetwork : MonoBehaviour
{
	public void InitTxn(int _id, GameObject _target)
	{
	}
}
