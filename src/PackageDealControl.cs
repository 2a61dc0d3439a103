using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The membership's panel in the diamonds tab, with the claim of the day's diamonds.
/// </summary>
public class PackageDealControl : MonoBehaviour
{
	public GameObject claimButton;
	
	/// <summary>
	/// The panel shows while a membership package (id 5 and up) is selected.
	/// </summary>
	public void IfShow()
	{
		gameObject.SetActive(ShopControl.Instance.diamondIDtoPurchase>=5);
	}
	
	/// <summary>
	/// The claim button is on while the membership runs and today's diamonds are unclaimed.
	/// </summary>
	public void UpdateActions()
	{
		claimButton.SetActive(GlobalData.inventory.membership>Main_Sync.localRunningClock &&
		                      GlobalData.inventory.memberClaimDate.Date!=Main_Sync.localRunningClock.Date);
	}
	
	/// <summary>
	/// Claims today's diamonds from the game server, which refuses a second claim on its date.
	/// </summary>
	public void ClaimPackage()
	{
		StartCoroutine(IceCommon.Request("claimPackage", new WWWForm(), ClaimComplete));
	}
	
	void ClaimComplete(string _isError, string _json)
	{
		if(_isError!=null)
		{
			DebugUI.Log_UI("Claim failed: "+_isError);
			return;
		}
		JObject _data = JObject.Parse(_json);
		ShopControl.Instance.UpdateDiamondsValues((int)_data["diamonds"]);
		GlobalData.inventory.memberClaimDate = (DateTime)_data["memberClaimDate"];
		DialogueBox.Instance.Notify("Shop", string.Format(IceCommon.GetText("MainScreen_Shop_Buy_Diamonds_Success"), GlobalData.globalSetting.memberPerDay), "OK");
		UpdateActions();
	}
}
