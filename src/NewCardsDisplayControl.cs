using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the cards a pack gave; its close button hides it and sends CloseCardsDisplay to the caller.
/// </summary>
public class NewCardsDisplayControl : MonoBehaviour
{
	public static NewCardsDisplayControl Instance;
	public UILabel cardsLabel;
	GameObject caller;
	
	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}
	
	public void Initialize(List<int> _cards, int _packID, GameObject _caller)
	{
		caller = _caller;
		cardsLabel.text = string.Format(IceCommon.GetText("NewCards_Title"), _packID) + "\n" + string.Join(", ", _cards);
		gameObject.SetActive(true);
	}
	
	void Close()
	{
		gameObject.SetActive(false);
		caller.SendMessage("CloseCardsDisplay");
	}
}
