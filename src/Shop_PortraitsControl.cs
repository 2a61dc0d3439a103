using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The portraits tab: one entry per portrait on sale, four to a row.
/// </summary>
public class Shop_PortraitsControl : MonoBehaviour
{
	List<GameObject> portraits = new List<GameObject>();
	
	public IEnumerator Initial()
	{
		// Entries already laid out stay; only new ids get one.
		for(int i=portraits.Count;i<Conf_Master.portraitsID.Count;i++)
		{
			GameObject _go = new GameObject("Portrait" + Conf_Master.portraitsID[i]);
			_go.transform.parent = transform;
			_go.transform.localPosition = new Vector3(i%4*160, -(i/4)*200, 0);
			_go.AddComponent<UILabel>().text = "#" + Conf_Master.portraitsID[i];
			portraits.Add(_go);
		}
		yield return null;
	}
}
