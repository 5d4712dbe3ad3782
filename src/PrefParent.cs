/// <summary>
/// A saved value made of several prefs, each under its own key.
/// </summary>
public class PrefParent
{
}
