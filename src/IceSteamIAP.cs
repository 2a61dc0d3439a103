using Newtonsoft.Json;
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
	
	void Start()
	{
		if(!SteamManager.Initialized)
			return;
		onRequestComplete _callback = delegate(string _isError, string _json)
		{
			if(_isError!=null)
			{
				DebugUI.Log_UI("Steam user info failed: "+_json);
				return;
			}
			steamUserInfo = JsonConvert.DeserializeObject<UserInfo>(_json);
		};
		StartCoroutine(IceCommon.Request("steamUserInfo", new WWWForm(), _callback));
	}
}
