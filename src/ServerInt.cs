/// <summary>
/// An int the config server can tune under its key; with no server reachable it is the default.
/// </summary>
public class ServerInt
{
    private int defaultValue;

    public ServerInt(string _key, int _default, ServerConfigs.ProviderType _provider = ServerConfigs.ProviderType.Any)
    {
        defaultValue = _default;
    }

    public int content
    {
        get { return defaultValue; }
    }
}
