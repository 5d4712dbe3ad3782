// Stands in for the DeltaDNA analytics SDK (DeltaDNA): nothing is sent; the started state and
// every recorded event with its parameters are kept in order (DDNA.Instance.events) and written to
// the log. Events recorded before StartSDK are dropped, as the SDK does.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace DeltaDNA
{
	public class Logger
	{
		public enum Level { DEBUG }
	}

	public class Product
	{
		internal readonly Dictionary<string, object> contents = new Dictionary<string, object>();

		public Product SetRealCurrency(string type, int amount)
		{
			contents["realCurrency"] = new Dictionary<string, object> { { "realCurrencyType", type }, { "realCurrencyAmount", amount } };
			return this;
		}

		public Product AddVirtualCurrency(string name, string type, int amount)
		{
			List(contents, "virtualCurrencies").Add(new Dictionary<string, object> { { "virtualCurrencyName", name }, { "virtualCurrencyType", type }, { "virtualCurrencyAmount", amount } });
			return this;
		}

		public Product AddItem(string name, string type, int amount)
		{
			List(contents, "items").Add(new Dictionary<string, object> { { "itemName", name }, { "itemType", type }, { "itemAmount", amount } });
			return this;
		}

		static List<object> List(Dictionary<string, object> _d, string _key)
		{
			if (!_d.TryGetValue(_key, out object l)) _d[_key] = l = new List<object>();
			return (List<object>)l;
		}
	}

	public class GameEvent
	{
		public string name { get; }
		/// <summary>Parameters in the order added; a Product is kept as its contents.</summary>
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public GameEvent(string _name) { name = _name; }

		public GameEvent AddParam(string key, object value)
		{
			parameters[key] = value is Product p ? p.contents : value;
			return this;
		}

		public override string ToString() { return name + " " + JsonSerializer.Serialize(parameters); }
	}

	public class DDNA
	{
		public static readonly DDNA Instance = new DDNA();

		public string ClientVersion { get; set; }
		bool started;
		public string sessionID { get; private set; }
		public readonly List<GameEvent> events = new List<GameEvent>();

		public void SetLoggingLevel(Logger.Level level) { }

		public void StartSDK(string envKey, string collectURL, string engageURL)
		{
			started = true;
			UnityEngine.Debug.Log("[DDNA] started " + envKey + " client " + ClientVersion);
		}

		public void NewSession()
		{
			sessionID = Guid.NewGuid().ToString();
			UnityEngine.Debug.Log("[DDNA] new session " + sessionID);
		}

		public void RecordEvent(GameEvent gameEvent)
		{
			if (!started)
			{
				UnityEngine.Debug.Log("[DDNA] not started, dropped " + gameEvent.name);
				return;
			}
			events.Add(gameEvent);
			UnityEngine.Debug.Log("[DDNA] " + gameEvent);
		}
	}
}
