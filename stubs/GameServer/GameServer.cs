// Stand-in for the game's server, which is not here: a small HTTP server on a loopback port. It
// holds one player's account and the shop's settings, loaded from the data file account.json, and
// computes each answer from the request and that account. A refused request gets status 400 and
// the reason as its text.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json.Linq;

public class GameServer
{
	public JObject data;
	HttpListener listener = new HttpListener();

	public GameServer(string _dataFile)
	{
		data = JObject.Parse(File.ReadAllText(_dataFile));
	}

	/// <summary>Listens on a free loopback port and returns the server's address.</summary>
	public string Start()
	{
		TcpListener _probe = new TcpListener(IPAddress.Loopback, 0);
		_probe.Start();
		string _url = "http://127.0.0.1:" + ((IPEndPoint)_probe.LocalEndpoint).Port + "/";
		_probe.Stop();
		listener.Prefixes.Add(_url);
		listener.Start();
		Task.Run(Serve);
		return _url;
	}

	public void Stop()
	{
		listener.Close();
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext _context;
			try { _context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			NameValueCollection _form = HttpUtility.ParseQueryString(new StreamReader(_context.Request.InputStream).ReadToEnd());
			string _answer;
			try
			{
				lock (data)
					_answer = Answer(_context.Request.Url.AbsolutePath.Trim('/'), _form).ToString();
			}
			catch (Exception _e)
			{
				_context.Response.StatusCode = 400;
				_answer = _e.Message;
			}
			byte[] _bytes = Encoding.UTF8.GetBytes(_answer);
			_context.Response.OutputStream.Write(_bytes, 0, _bytes.Length);
			_context.Response.Close();
		}
	}

	JToken Answer(string _action, NameValueCollection _form)
	{
		switch (_action)
		{
			case "sync":
				JObject _sync = (JObject)data.DeepClone();
				_sync["serverTime"] = DateTime.Now;
				return _sync;
		}
		throw new InvalidOperationException("Unknown request " + _action);
	}
}
