/*
 * Checks Localization lookups by section and index in languages 0 and 1, plural and capitalized
 * forms, the "ERR" result for id 0, and LocalizedText labels that fill in once Localization is
 * initialized and follow language changes.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
	/// <summary>
	/// Each call uses a new save folder so the language pref starts clean, stores the choice, and
	/// reloads the text tables for it.
	/// </summary>
	static void Language(int _lang)
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		Options.language.SetValue(_lang);
		Localization.Initialize();
	}

	[Fact]
	public void TextBySectionAndIndexInBothLanguages()
	{
		Language(0);
		Assert.Equal("Zone 0", Localization.GetText("zones", 0));
		Assert.Equal("December", Localization.GetText("months", 11));
		Language(1);
		Assert.Equal(1, Localization.currentLang);
		Assert.Equal("Zona 0", Localization.GetText("zones", 0));
		Assert.Equal("diciembre", Localization.GetText("months", 11));
	}

	[Fact]
	public void PluralPickedByFlag()
	{
		Language(0);
		Assert.Equal("Find {0} more relic to unlock this zone", Localization.GetText("map_canvas", 1));
		// The same entry with the flag set to true gives its plural form.
		Assert.Equal("Find {0} more relics to unlock this zone", Localization.GetText("map_canvas", 1, true));
	}

	[Fact]
	public void CapitalizedWrapsCapitalsInSizeTags()
	{
		Language(0);
		// GetCapitalized wraps the capital Z in a size tag of the given size, so "Zone 2" becomes
		// "<size=40>Z</size>one 2".
		Assert.Equal("<size=40>Z</size>one 2", Localization.GetCapitalized(2, 40, false, "zones"));
	}

	[Fact]
	public void IdZeroGivesErr()
	{
		Language(0);
		Assert.Equal("ERR", Localization.GetText(0));
	}

	[Fact]
	public void LocalizedTextWaitsForInitializeAndFollowsLanguage()
	{
		Host.Reset();
		Language(0);
		// With initialized false, the label's first frame finds no text and stays empty. The
		// Initialize call below then fills it without any explicit refresh.
		Localization.initialized = false;
		GameObject go = new GameObject("label");
		Text text = go.AddComponent<Text>();
		LocalizedText label = go.AddComponent<LocalizedText>();
		label.index = "zones";
		label.id = 5;
		Host.Step(0.02f);
		Assert.Equal("", text.text);

		Localization.Initialize();
		Assert.Equal("Zone 5", text.text);

		Options.language.SetValue(1);
		// A language change takes Initialize and then RefreshAll before existing labels show the
		// new text.
		Localization.Initialize();
		LocalizedText.RefreshAll();
		Assert.Equal("Zona 5", text.text);

		label.capitalized = true;
		label.Refresh();
		// A capitalized label picks size 130 itself; the test passes no size.
		Assert.Equal("<size=130>Z</size>ona 5", text.text);
	}
}
