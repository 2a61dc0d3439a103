using UnityEngine;

/// <summary>
/// The Steam user's info for purchases; null until it has been fetched.
/// </summary>
public class IceSteamIAP : MonoBehaviour
{
	public class UserInfo
	{
		public string currency;
	}
	
	public static UserInfo steamUserInfo;
}
