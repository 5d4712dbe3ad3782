using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The options panel of the main menu, and the player's options, kept as prefs. The language
/// defaults to the device language. Each button sets its pref and brings the game in line.
/// </summary>
public class Options : MonoBehaviour
{
    public static Options instance;

    public static PrefBool connected = new PrefBool("connected", Pref.MergeType.Local, false);
    public static PrefInt language = new PrefInt("language", Pref.MergeType.Local, Localization.GetLang());
    public static PrefBool music = new PrefBool("music", Pref.MergeType.Local, true);
    public static PrefBool notificationsEnabled = new PrefBool("notificationsEnabled", Pref.MergeType.Local, true);

    public Text musicText, notificationsText, languageText, connectText;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        RefreshOptions();
    }

    public void MusicButton()
    {
        music.SetValue(!music.content);
        RefreshOptions();
    }

    /// <summary>
    /// Off takes the pending reminders away; on schedules them again.
    /// </summary>
    public void NotificationsButton()
    {
        notificationsEnabled.SetValue(!notificationsEnabled.content);
        if (notificationsEnabled.content)
        {
            NotificationsManager.Remake();
        }
        else
        {
            NotificationsManager.CancelAll();
        }
        RefreshOptions();
    }

    public void LanguageButton()
    {
        language.SetValue((language.content + 1) % Localization.langCount);
        RefreshOptions();
    }

    /// <summary>
    /// Signs in or out; the pref keeps the choice for the next launch.
    /// </summary>
    public void ConnectButton()
    {
        connected.SetValue(!GCenter.logged);
        GCenter.Toggle();
        RefreshOptions();
    }

    public void LeaderboardButton()
    {
        GCenter.ShowLeaderboard(0);
    }

    public void AchievementsButton()
    {
        GCenter.ShowAchievements();
    }

    /// <summary>
    /// Brings the game in line with the prefs and shows each option's state on its button.
    /// </summary>
    public void RefreshOptions()
    {
        RefreshOptionsStatic();
        musicText.text = Localization.GetText("options", music.content ? 1 : 2);
        notificationsText.text = Localization.GetText("options", notificationsEnabled.content ? 1 : 2);
        languageText.text = Localization.GetText("options", 5);
        connectText.text = Localization.GetText("options", GCenter.logged ? 3 : 4);
    }

    /// <summary>
    /// Brings the game in line with the option prefs after they changed (a save merge, a button): a new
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
