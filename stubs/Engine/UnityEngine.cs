// Stand-in for the Unity engine, the host of the game's scripts: only the members those scripts
// call, and Host, the frame loop Unity runs (Awake, Start once, Update, coroutines). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		/// <summary>
		/// Each component prints in full here, so zero gives "(0, 0, 0)", unlike Unity, which
		/// rounds each component to a fixed number of decimals.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float _r, float _g, float _b) { r = _r; g = _g; b = _b; a = 1; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public class WaitForEndOfFrame { }
	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float _seconds) { seconds = _seconds; }
	}

	public static class Time { public static float deltaTime; }
	public static class Application { public static string loadedLevelName = ""; }
	public static class Debug { public static void Log(object _message) { Console.Error.WriteLine(_message); } }

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		internal List<Transform> children = new List<Transform>();
		Transform mParent;
		public Transform parent
		{
			get { return mParent; }
			// Reparenting leaves localPosition as it was in this stub, unlike Unity, whose parent
			// setter keeps the world position and recalculates localPosition.
			set { if (mParent != null) mParent.children.Remove(this); mParent = value; if (value != null) value.children.Add(this); }
		}
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		/// <summary>
		/// The coroutine starts even on an inactive object and keeps running if the object is later
		/// hidden, unlike Unity, which refuses to start it there and stops it on deactivation.
		/// </summary>
		public void StartCoroutine(IEnumerator _routine) { Host.Step(new Host.Routine { routine = _routine }); }
	}

	public class GameObject
	{
		public string name;
		public Transform transform;
		bool mActive = true;
		List<Component> mComponents = new List<Component>();

		public GameObject(string _name)
		{
			name = _name;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy { get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool _value) { mActive = _value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type _type)
		{
			Component _c = (Component)Activator.CreateInstance(_type);
			_c.gameObject = this;
			mComponents.Add(_c);
			if (_c is MonoBehaviour)
			{
				Host.behaviours.Add((MonoBehaviour)_c);
				// Awake runs at once here even when the object is inactive, unlike Unity, which
				// holds Awake back until the object first becomes active.
				Host.Call((MonoBehaviour)_c, "Awake", null);
			}
			return _c;
		}
		public T GetComponent<T>() where T : Component { return (T)mComponents.Find(c => c is T); }

		public static GameObject Find(string _name) { return Host.objects.Find(o => o.name == _name && o.activeInHierarchy); }

		/// <summary>As Unity: every MonoBehaviour of an active object, public or private method, none or one argument.</summary>
		public void SendMessage(string _method, object _value = null, SendMessageOptions _options = SendMessageOptions.RequireReceiver)
		{
			bool _found = false;
			if (activeInHierarchy)
				foreach (Component _c in mComponents.ToArray())
					if (_c is MonoBehaviour)
						_found |= Host.Call((MonoBehaviour)_c, _method, _value);
			// A message with no receiver throws here, unlike Unity, which only logs an error and
			// goes on.
			if (!_found && _options == SendMessageOptions.RequireReceiver)
				throw new MissingMethodException("SendMessage " + _method + " has no receiver on " + name + "!");
		}
		public void SendMessage(string _method, SendMessageOptions _options) { SendMessage(_method, null, _options); }

		public void BroadcastMessage(string _method, object _value, SendMessageOptions _options)
		{
			SendMessage(_method, _value, _options);
			foreach (Transform _child in transform.children.ToArray())
				_child.gameObject.BroadcastMessage(_method, _value, _options);
		}
	}

	public class WWWForm
	{
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string _name, string _value) { fields[_name] = _value; }
	}

	/// <summary>A real HTTP POST of the form; a coroutine waits on it with yield return.</summary>
	public class WWW
	{
		static HttpClient client = new HttpClient();
		Task<string[]> mTask;
		public WWW(string _url, WWWForm _form) { mTask = Post(_url, _form); }
		static async Task<string[]> Post(string _url, WWWForm _form)
		{
			try
			{
				HttpResponseMessage _response = await client.PostAsync(_url, new FormUrlEncodedContent(_form.fields));
				string _text = await _response.Content.ReadAsStringAsync();
				return new string[] { _text, _response.IsSuccessStatusCode ? null : (int)_response.StatusCode + " " + _response.ReasonPhrase };
			}
			catch (Exception _e) { return new string[] { "", _e.Message }; }
		}
		public bool isDone { get { return mTask.IsCompleted; } }
		public string text { get { return mTask.Result[0]; } }
		public string error { get { return mTask.Result[1]; } }
	}

	/// <summary>
	/// Unity's frame loop, which the example and the tests run: each frame starts the behaviours
	/// not started yet, calls Update, then resumes the coroutines whose wait is over.
	/// </summary>
	public static class Host
	{
		internal class Routine { public IEnumerator routine; public object wait; public float waited; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
		/// <summary>True while a coroutine waits on the server or on time.</summary>
		public static bool Waiting { get { return routines.Exists(r => r.wait is WWW || r.wait is WaitForSeconds); } }
		// The old scene's objects, coroutines and plug-in listeners go with it.
		public static void Reset() { objects.Clear(); behaviours.Clear(); routines.Clear(); GoogleIAB.Reset(); Steamworks.SteamCallbacks.handlers.Clear(); }

		public static void RunFrame(float _deltaTime)
		{
			Time.deltaTime = _deltaTime;
			foreach (MonoBehaviour _b in behaviours.ToArray())
				if (_b.enabled && _b.gameObject.activeInHierarchy && !_b.started)
				{
					_b.started = true;
					Call(_b, "Start", null);
				}
			foreach (MonoBehaviour _b in behaviours.ToArray())
				if (_b.enabled && _b.gameObject.activeInHierarchy && _b.started)
					Call(_b, "Update", null);
			foreach (Routine _r in routines.ToArray())
			{
				WaitForSeconds _seconds = _r.wait as WaitForSeconds;
				WWW _www = _r.wait as WWW;
				if (_seconds != null && (_r.waited += _deltaTime) < _seconds.seconds || _www != null && !_www.isDone)
					continue;
				routines.Remove(_r);
				Step(_r);
			}
		}

		internal static void Step(Routine _r)
		{
			if (_r.routine.MoveNext())
			{
				_r.wait = _r.routine.Current;
				_r.waited = 0;
				routines.Add(_r);
			}
		}

		/// <summary>Calls the method by name if the behaviour has it; one that returns IEnumerator runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour _b, string _method, object _value)
		{
			for (Type _t = _b.GetType(); _t != typeof(MonoBehaviour); _t = _t.BaseType)
				foreach (MethodInfo _m in _t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int _count = _m.GetParameters().Length;
					if (_m.Name != _method || _count > 1)
						continue;
					object _result = _m.Invoke(_b, _count == 1 ? new object[] { _value } : null);
					if (_result is IEnumerator)
						_b.StartCoroutine((IEnumerator)_result);
					return true;
				}
			return false;
		}
	}
}
