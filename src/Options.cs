using UnityEngine;

/// <summary>
/// The player's options, kept as prefs. The language defaults to the device language.
/// </summary>
public class Options : MonoBehaviour
{
    public static Options instance;

    public static PrefBool connected = new PrefBool("connected", Pref.MergeType.Local, false);
    public static PrefInt language = new PrefInt("language", Pref.MergeType.Local, Localization.GetLang());
    public static PrefBool music = new PrefBool("music", Pref.MergeType.Local, true);
    public static PrefBool notificationsEnabled = new PrefBool("notificationsEnabled", Pref.MergeType.Local, true);

    private void Awake()
    {
        instance = this;
    }

    public void RefreshOptions()
    {
        RefreshOptionsStatic();
    }

    /// <summary>
    /// Brings the game in line with the option prefs after they changed (a save merge): a new
    /// language reloads the texts and refreshes the localized labels, and the music follows its pref.
    /// </summary>
    public static void RefreshOptionsStatic()
    {
        MelvovexAudio.musicVolume = music.content ? 1f : 0f;
        if (Localization.initialized && Localization.currentLang != language.content)
        {
            Localization.Initialize();
            if (LocalizedText.all != null)
            {
                LocalizedText.RefreshAll();
            }
        }
    }
}
