// Stand-in for Steamworks.NET and its SteamManager: Steam is not here. Billing: it authorises
// nothing by itself, and Steam counts as not initialised unless a test sets it.
using System.Collections.Generic;

public static class SteamManager
{
	public static bool Initialized;
}

namespace Steamworks
{
	public struct MicroTxnAuthorizationResponse_t
	{
		public ulong m_ulOrderID;
		public byte m_bAuthorized;
	}

	public class Callback<T>
	{
		public delegate void DispatchDelegate(T _param);
		internal static List<DispatchDelegate> handlers = new List<DispatchDelegate>();
		public static Callback<T> Create(DispatchDelegate _func)
		{
			handlers.Add(_func);
			return new Callback<T>();
		}
	}

	public static class SteamUserStats
	{
		public static HashSet<string> achieved = new HashSet<string>();
		public static bool SetAchievement(string _name) { return achieved.Add(_name); }
		public static bool StoreStats() { return true; }
	}
}
