using GameAnalyticsSDK;

/// <summary>
/// Sends the game's real-money purchases to GameAnalytics as business events.
/// </summary>
public static class StaticAnalytics_GameAnalytics
{
    public static void Purchase(string _content, string _receipt, string _currency, string _type, int _cents, string _location, string _signature)
    {
        GameAnalytics.NewBusinessEventGooglePlay(_currency, _cents, _type, _content, _location, _receipt, _signature);
    }
}
