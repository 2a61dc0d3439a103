using UnityEngine;

public class PurchasePackNetwork : MonoBehaviour
{
	public void Purchase(int _packID)
	{
	}
}
