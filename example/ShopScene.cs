using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Plays Unity's part for the "Main" level: starts the game server stand-in, lets Main_Sync sync and
/// IceSteamIAP fetch, builds the level's objects with every field wired as the scene would, and runs
/// the frames.
/// The example's start and the tests share it.
/// </summary>
public static class ShopScene
{
	public static GameServer server;
	// Sizes of the scene's arrays, by field name.
	static Dictionary<string, int> sizes = new Dictionary<string, int> {
		{ "shopTrans", 6 }, { "diamondsValueLabels", 6 }, { "diamodnsOffLabels", 6 }, { "cpDes", 6 }, { "buttonLabels", 2 } };

	/// <summary>Opens the shop as the home screen's shop button does; _account may first change the server's data.</summary>
	public static ShopControl Open(Action<JObject> _account = null)
	{
		Host.Reset();
		if (server != null)
			server.Stop();
		server = new GameServer(Path.Combine(AppContext.BaseDirectory, "account.json"));
		if (_account != null)
			_account(server.data);
		Conf_Master.serverURL = server.Start();
		Application.loadedLevelName = "Main";
		new GameObject("Main_Sync").AddComponent<Main_Sync>();
		new GameObject("SteamIAP").AddComponent<IceSteamIAP>();
		Run();
		Wire(new GameObject("Clerk").AddComponent<ClerkGirlControl>());
		Wire(new GameObject("DialogueBox").AddComponent<DialogueBox>());
		Wire(new GameObject("NewCardsDisplay").AddComponent<NewCardsDisplayControl>());
		Wire(new GameObject("Home").AddComponent<MainControl>());
		ShopControl _shop = (ShopControl)Wire(new GameObject("Shop").AddComponent<ShopControl>());
		_shop.transform.localPosition = new Vector3(-3000, -1500, -2000);
		_shop.itemDesColors = new Color[] { new Color(1, 1, 1), new Color(1, 0, 0) };
		for (int i = 0; i < _shop.shopTrans.Length; i++)
			_shop.shopTrans[i].localPosition = new Vector3(1500 * (i + 1), 0, 0);
		Run();
		_shop.gameObject.SendMessage("InitialShop");
		Run();
		return _shop;
	}

	/// <summary>Runs frames of 0.1 s: 20 of them, and more while anything waits on the server or on time.</summary>
	public static void Run(Action _afterFrame = null)
	{
		for (int i = 0; i < 600 && (i < 20 || Host.Waiting); i++)
		{
			if (Host.Waiting)
				Thread.Sleep(5);
			Host.RunFrame(0.1f);
			if (_afterFrame != null)
				_afterFrame();
		}
	}

	/// <summary>Gives each empty public field its own child object named after the field.</summary>
	static MonoBehaviour Wire(MonoBehaviour _behaviour)
	{
		foreach (FieldInfo _field in _behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type _type = _field.FieldType.IsArray ? _field.FieldType.GetElementType() : _field.FieldType;
			if (_field.GetValue(_behaviour) != null || _type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(_type))
				continue;
			if (!_field.FieldType.IsArray)
			{
				_field.SetValue(_behaviour, Child(_behaviour, _field.Name, _type));
				continue;
			}
			Array _array = Array.CreateInstance(_type, sizes[_field.Name]);
			for (int i = 0; i < _array.Length; i++)
				_array.SetValue(Child(_behaviour, _field.Name + i, _type), i);
			_field.SetValue(_behaviour, _array);
		}
		return _behaviour;
	}

	static object Child(MonoBehaviour _parent, string _name, Type _type)
	{
		GameObject _go = new GameObject(_name);
		_go.transform.parent = _parent.transform;
		if (_type == typeof(GameObject))
			return _go;
		if (_type == typeof(Transform))
			return _go.transform;
		Component _c = _go.AddComponent(_type);
		return _c is MonoBehaviour ? Wire((MonoBehaviour)_c) : _c;
	}
}
