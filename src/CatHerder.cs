/// <summary>
/// Skin ids with a fixed meaning for the cats.
/// </summary>
public static class CatHerder
{
    public static class CatSkins
    {
        /// <summary>
        /// The skin the rate popup gives (RatePopup dresses its cat with skin 172).
        /// </summary>
        public const int NoSkin = 172;
    }
}
