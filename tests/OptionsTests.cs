/*
 * Switches each setting through the Options panel, checks its effect at once, then relaunches on
 * the same save to check the settings were kept.
 */
using Area730.Notifications;
using UnityEngine;
using Xunit;

public class OptionsTests
{
	[Fact]
	public void ThePanelSwitchesLanguageMusicNotificationsAndSignInAndTheyAreKeptAfterARestart()
	{
		Play.Launch();
		UIController.instance.ShowMenu();
		Play.Wait(0.1f);
		Options options = Options.instance;
		LocalizedText title = Object.FindObjectOfType<LocalizedText>();
		int lang = Options.language.content;
		// Notifications are scheduled at launch; after NotificationsButton and a 1.1 s wait, none
		// may remain scheduled.
		Assert.NotEmpty(AndroidNotifications.scheduled);

		options.LanguageButton();
		// The label's text changes to the other language, and the relaunch expects 1 - lang, so
		// language here toggles between 0 and 1.
		Assert.Equal(lang == 0 ? "Opciones" : "Options", title.text.text);
		options.MusicButton();
		Assert.Equal(0f, MelvovexAudio.musicVolume);
		options.NotificationsButton();
		Play.Wait(1.1f);
		Assert.Empty(AndroidNotifications.scheduled);
		options.ConnectButton();
		Play.Wait(0.1f);
		Assert.True(GCenter.logged);
		Assert.Equal(lang == 0 ? "Conectado" : "Connected", options.connectText.text);

		Assert.True(Scenes.Launch());
		Assert.Equal(1 - lang, Localization.currentLang);
		Assert.Equal(0f, MelvovexAudio.musicVolume);
		Assert.Empty(AndroidNotifications.scheduled);
		Assert.True(GCenter.logged);
	}
}
