// Stands in for the GameAnalytics SDK (GameAnalyticsSDK): nothing is sent; every recorded event
// with its parameters is written to the log. Events sent before Initialize are dropped, as the
// SDK does. As in the SDK, its component is what the GameAnalytics prefab carries.
using System.Collections.Generic;
using System.Text.Json;

namespace GameAnalyticsSDK
{
	public class GameAnalytics : UnityEngine.MonoBehaviour
	{
		static bool initialized;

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
			UnityEngine.Debug.Log("[GameAnalytics] business " + JsonSerializer.Serialize(p));
		}
	}
}
