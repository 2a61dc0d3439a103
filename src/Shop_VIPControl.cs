using UnityEngine;

/// <summary>
/// Shows whether the player is a member, and until when.
/// </summary>
public class Shop_VIPControl : MonoBehaviour
{
	public UILabel memberLabel;
	
	public void Initial()
	{
		if(GlobalData.inventory.membership>Main_Sync.localRunningClock)
			memberLabel.text = string.Format(IceCommon.GetText("MainScreen_Shop_VIP_Member"), GlobalData.inventory.membership.ToString("yyyy-MM-dd"));
		else
			memberLabel.text = IceCommon.GetText("MainScreen_Shop_VIP_NotMember");
	}
}
