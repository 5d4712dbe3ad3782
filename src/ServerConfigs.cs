/// <summary>
/// Remote tuning values. No config server can be reached here, so Initialize fetches nothing and
/// every ServerInt and ServerFloat keeps its default.
/// </summary>
public static class ServerConfigs
{
    public enum ProviderType { Any }

    public static void Initialize()
    {
    }
}
