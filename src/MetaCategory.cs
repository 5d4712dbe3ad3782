/// <summary>
/// Categories a meta can belong to.
/// </summary>
public static class MetaCategory
{
    public enum Collection { None }
}
