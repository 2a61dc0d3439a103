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
	
	public void ClaimPackage()
	{
	}
}
