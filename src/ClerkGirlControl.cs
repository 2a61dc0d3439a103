using UnityEngine;

/// <summary>
/// The shop's clerk. Each action is a line of hers from the language file: 7 normal thanks,
/// 8 great thanks, 11 greeting.
/// </summary>
public class ClerkGirlControl : MonoBehaviour
{
	public static ClerkGirlControl Instance;
	public UILabel speechLabel;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void Show(bool _show)
	{
		gameObject.SetActive(_show);
	}
	
	public void Action(int _action)
	{
		speechLabel.text = IceCommon.GetText("Clerk_Action" + _action);
	}
}
