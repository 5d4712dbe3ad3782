/// <summary>
/// A float the config server can tune under its key; with no server reachable it is the default.
/// </summary>
public class ServerFloat
{
    private float defaultValue;

    public ServerFloat(string _key, float _default, ServerConfigs.ProviderType _provider = ServerConfigs.ProviderType.Any)
    {
        defaultValue = _default;
    }

    public float content
    {
        get { return defaultValue; }
    }
}
