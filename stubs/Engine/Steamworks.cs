// Stand-in for Steamworks.NET and its SteamManager: Steam is not here. Billing: it authorises
// nothing by itself, and Steam counts as not initialised unless a test sets it.
using System;
using System.Collections.Generic;
using System.Linq;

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
		public static Callback<T> Create(DispatchDelegate _func)
		{
			SteamCallbacks.handlers.Add(_func);
			return new Callback<T>();
		}
	}

	/// <summary>The registered callbacks; only a test's own call delivers a result to them.</summary>
	internal static class SteamCallbacks
	{
		internal static List<Delegate> handlers = new List<Delegate>();
		internal static void Deliver<T>(T _param)
		{
			foreach (Callback<T>.DispatchDelegate _handler in handlers.OfType<Callback<T>.DispatchDelegate>().ToArray())
				_handler(_param);
		}
	}

	public static class SteamUserStats
	{
		public static HashSet<string> achieved = new HashSet<string>();
		public static bool SetAchievement(string _name) { return achieved.Add(_name); }
		public static bool StoreStats() { return true; }
	}
}
