// Stand-in for NGUI, the UI plug-in: the label, the localization and the scroll panel types that
// the game's scripts use, with only the members they call. Not NGUI's code.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color;
}

public class UIDraggablePanel : MonoBehaviour { }

/// <summary>Reads the language file Resources/[language].txt of "key = value" lines.</summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new GameObject("Localization").AddComponent<Localization>();
				mInstance.currentLanguage = "English";
			}
			return mInstance;
		}
	}

	/// <summary>Setting it loads that language and sends OnLocalize to every object.</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			mDictionary.Clear();
			foreach (string _line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", value + ".txt")))
			{
				int _i = _line.IndexOf('=');
				if (_i > 0)
					mDictionary[_line.Substring(0, _i).Trim()] = _line.Substring(_i + 1).Trim().Replace("\\n", "\n");
			}
			foreach (GameObject _go in Host.Objects)
				_go.SendMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>A key the file lacks comes back as it is.</summary>
	public string Get(string _key)
	{
		string _value;
		return mDictionary.TryGetValue(_key, out _value) ? _value : _key;
	}
}
