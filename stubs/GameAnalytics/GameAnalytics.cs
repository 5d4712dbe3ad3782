// Stands in for the GameAnalytics SDK (GameAnalyticsSDK): nothing is sent; the started state and
// every recorded event with its parameters are kept in order (GameAnalytics.events) and written to
// the log. Events sent before Initialize are dropped, as the SDK does.
using System.Collections.Generic;
using System.Text.Json;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static bool initialized { get; private set; }
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();

		public static void Initialize()
		{
			initialized = true;
			UnityEngine.Debug.Log("[GameAnalytics] initialized");
		}

		/// <summary>A real-money purchase with its Google Play receipt and signature.</summary>
		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			if (!initialized)
			{
				UnityEngine.Debug.Log("[GameAnalytics] not initialized, dropped business " + itemId);
				return;
			}
			var p = new Dictionary<string, object> {
				{ "currency", currency }, { "amount", amount }, { "itemType", itemType }, { "itemId", itemId },
				{ "cartType", cartType }, { "receipt", receipt }, { "signature", signature } };
			events.Add(new KeyValuePair<string, Dictionary<string, object>>("business", p));
			UnityEngine.Debug.Log("[GameAnalytics] business " + JsonSerializer.Serialize(p));
		}
	}
}
