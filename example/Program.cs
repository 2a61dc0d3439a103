// The program's start: plays Unity's part for the shop screen. It opens the shop, then reads typed
// button presses, one a line, "<object name> <method> [argument]", sends each by SendMessage, runs
// the frames and prints the labels and objects whose text or state changed.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Program
{
	static Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

	public static void Main()
	{
		ShopScene.Open();
		Show();
		string _line;
		while ((_line = Console.ReadLine()) != null)
		{
			string[] _press = _line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (_press.Length < 2)
				continue;
			int _number;
			object _argument = _press.Length < 3 ? null : int.TryParse(_press[2], out _number) ? _number : (object)_press[2];
			Console.WriteLine("> " + _line);
			GameObject _go = GameObject.Find(_press[0]);
			try
			{
				if (_go == null)
					throw new ArgumentException("No active object " + _press[0]);
				_go.SendMessage(_press[1], _argument);
			}
			catch (Exception _e)
			{
				Console.WriteLine((_e is TargetInvocationException ? _e.InnerException : _e).Message);
			}
			ShopScene.Run(Show);
		}
		ShopScene.server.Stop();
	}

	/// <summary>Prints each object whose label text, active state or position has changed.</summary>
	static void Show()
	{
		foreach (GameObject _go in Host.Objects)
		{
			UILabel _label = _go.GetComponent<UILabel>();
			string _state = (_go.activeSelf ? "" : "(hidden) ") + (_label != null ? _label.text.Replace("\n", " | ") : "");
			if (_go.transform.localPosition.ToString() != Vector3.zero.ToString())
				_state += " at " + _go.transform.localPosition;
			string _old;
			if (shown.TryGetValue(_go, out _old) ? _old != _state : _state != "")
			{
				string _path = _go.name;
				for (Transform _t = _go.transform.parent; _t != null; _t = _t.parent)
					_path = _t.gameObject.name + "/" + _path;
				Console.WriteLine(_path + ": " + (_state == "" ? "(shown)" : _state.Trim()));
			}
			shown[_go] = _state;
		}
	}
}
