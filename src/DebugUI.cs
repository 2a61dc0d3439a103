/*
 * Forwards each message unchanged to Debug.Log, adding no prefix or formatting.
 */
using UnityEngine;

public static class DebugUI
{
	public static void Log_UI(string _msg)
	{
		Debug.Log(_msg);
	}
}
