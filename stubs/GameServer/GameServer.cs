// Stand-in for the game's server, which is not here: a small HTTP server on a loopback port. It
// holds one player's account and the shop's settings, loaded from the data file account.json, and
// computes each answer from the request and that account. A refused request gets status 400 and
// the reason as its text.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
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
	Random random = new Random();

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
			case "purchaseItem":
			{
				string _item = _form["item"];
				int _level = int.Parse(_form["level"]);
				if (_form["currency"] == "money")
					return Money(_level, _form["receipt"]);
				JToken _setting = data["globalSetting"];
				// Coins are paid in diamonds, rubies in coins or diamonds; only diamonds get the discount.
				if (_item == "rubies" && _form["currency"] == "coins")
					Pay("coins", (int)_setting["rubiesBagCoinsCost"][_level]);
				else
					Pay("diamonds", Discounted((int)_setting[_item + "BagCost"][_level]));
				Add(_item, (int)_setting[_item + "BagValue"][_level]);
				return Balances();
			}
			case "purchasePack":
			{
				string _pack = _form["pack"];
				JToken _cost = data["globalSetting"]["cardPackCost"][_pack];
				if ((bool)data["packsLimit"][_pack] && (int)data["packsQuantity"][_pack] <= 0)
					throw new InvalidOperationException("Pack " + _pack + " is out of stock");
				if ((int)_cost["cash"] > 0)
					Pay("diamonds", Discounted((int)_cost["cash"]));
				else
					Pay("coins", (int)_cost["coins"]);
				data["packsQuantity"][_pack] = (int)data["packsQuantity"][_pack] - 1;
				JArray _pool = (JArray)data["cardPool"][_pack];
				JArray _cards = new JArray();
				for (int i = 0; i < (int)data["cardsPerPack"]; i++)
					_cards.Add(_pool[random.Next(_pool.Count)]);
				JObject _answer = Balances();
				_answer["cards"] = _cards;
				return _answer;
			}
			case "claimPackage":
			{
				JToken _inventory = data["inventory"];
				DateTime _now = DateTime.Now;
				if ((DateTime)_inventory["membership"] <= _now)
					throw new InvalidOperationException("No membership running");
				if (((DateTime)_inventory["memberClaimDate"]).Date == _now.Date)
					throw new InvalidOperationException("Already claimed today");
				Add("diamonds", (int)data["globalSetting"]["memberPerDay"]);
				_inventory["memberClaimDate"] = _now;
				return new JObject { { "diamonds", _inventory["diamonds"] }, { "memberClaimDate", _now } };
			}
			case "steamUserInfo":
				if (data["steamUser"] == null)
					throw new InvalidOperationException("No Steam user");
				return data["steamUser"];
			case "steamInitTxn":
			{
				// The order ids this server makes; each remembers the bag it was opened for.
				JObject _orders = (JObject)data["steamOrders"];
				string _order = (1000 + _orders.Count).ToString();
				_orders[_order] = int.Parse(_form["item"]);
				return new JObject { { "orderid", _order } };
			}
		}
		throw new InvalidOperationException("Unknown request " + _action);
	}

	/// <summary>
	/// Credits a diamond bag or membership bought with real money. The receipt is a Google receipt,
	/// which names its product, or a Steam order this server opened; each is accepted once.
	/// </summary>
	JObject Money(int _id, string _receipt)
	{
		JArray _used = (JArray)data["usedReceipts"];
		if (_used.Any(r => (string)r == _receipt))
			return new JObject { { "error", "sameReceipt" } };
		string _bought = _receipt.StartsWith("{") ? (string)JObject.Parse(_receipt)["productId"] : "diamonds" + data["steamOrders"][_receipt];
		if (_bought != "diamonds" + _id)
			return new JObject { { "error", "itemIDNotMatch" }, { "reason", "The receipt is for " + _bought + ", not diamonds" + _id + "." } };
		_used.Add(_receipt);
		JToken _setting = data["globalSetting"], _player = data["player"], _inventory = data["inventory"];
		// A bag gives the first-time, then the double, then the plain value; a membership its plain value.
		string _values = _id >= 5 || !(bool)_player["firstBonus"] && !(bool)_player["doubleBonus"] ? "diamondBagValue"
			: (bool)_player["firstBonus"] ? "diamondBagValueFirstTime" : "diamondBagValueBonus";
		int _diamonds = (int)_setting[_values][_id];
		Add("diamonds", _diamonds);
		if (_id >= 5)
		{
			DateTime _end = (DateTime)_inventory["membership"];
			_inventory["membership"] = (_end > DateTime.Now ? _end : DateTime.Now).AddDays((int)_setting["membership"]);
		}
		else
			_player["doubleBonus"] = false;
		_player["firstBonus"] = false;
		// The player's guild gets one honour for every ten diamonds.
		int _honours = data["guild"] is JObject ? _diamonds / 10 : 0;
		if (_honours > 0)
			data["guild"]["contribution"] = (int)data["guild"]["contribution"] + _honours;
		JObject _answer = Balances();
		_answer["honours"] = _honours;
		_answer["membership"] = _inventory["membership"];
		return _answer;
	}

	/// <summary>The price less the settings' itemDiscount, the discount rounded down, as the game reckons it.</summary>
	int Discounted(int _price)
	{
		return _price - (int)(_price * (float)data["globalSetting"]["itemDiscount"]);
	}

	void Pay(string _currency, int _cost)
	{
		if ((int)data["inventory"][_currency] < _cost)
			throw new InvalidOperationException("Not enough " + _currency);
		Add(_currency, -_cost);
	}

	void Add(string _currency, int _amount)
	{
		data["inventory"][_currency] = (int)data["inventory"][_currency] + _amount;
	}

	JObject Balances()
	{
		JToken _inventory = data["inventory"];
		return new JObject { { "coins", _inventory["coins"] }, { "diamonds", _inventory["diamonds"] }, { "rubies", _inventory["rubies"] } };
	}
}
