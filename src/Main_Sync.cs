using System;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Syncs GlobalData from the game server, and keeps the server's time running in
/// localRunningClock between syncs.
/// </summary>
public class Main_Sync : MonoBehaviour
{
	public static DateTime localRunningClock;
	
	void Start()
	{
		StartCoroutine(IceCommon.Request("sync", new WWWForm(), SyncComplete));
	}
	
	void SyncComplete(string _isError, string _json)
	{
		if(_isError!=null)
		{
			DebugUI.Log_UI("Sync failed: "+_isError);
			return;
		}
		JObject _data = JObject.Parse(_json);
		localRunningClock = (DateTime)_data["serverTime"];
		// Each key of the answer fills the GlobalData field of the same name.
		foreach(FieldInfo _field in typeof(GlobalData).GetFields())
		{
			if(_data[_field.Name]!=null)
				_field.SetValue(null, _data[_field.Name].ToObject(_field.FieldType));
		}
	}
	
	void Update()
	{
		localRunningClock = localRunningClock.AddSeconds(Time.deltaTime);
	}
}
