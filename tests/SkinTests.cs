using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Skins: the seasonal skins of the month, and the daily skin bought in the store.
public class SkinTests
{
	// The skin worn by the mannequin in the container.
	static SkinMeta Worn(Transform _container)
	{
		foreach (Transform cat in _container)
			foreach (Transform part in cat)
				if (part.GetComponent<Skin>() is Skin skin && skin.gameObject.activeSelf)
					return skin.meta;
		return null;
	}

	// The first launch of a month shows its two seasonal skins; a later launch that month does not.
	[Fact]
	public void TheSeasonPopupShowsThisMonthsTwoSeasonalSkinsOnceAMonth()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		Assert.True(Scenes.Launch());
		Play.Wait(0.1f);
		SeasonPopup popup = SeasonPopup.instance;
		Assert.True(popup.active);
		SkinMeta first = Worn(popup.catContainer1), second = Worn(popup.catContainer2);
		Assert.Equal(DateTime.Now.Month, first.month);
		Assert.Equal(DateTime.Now.Month, second.month);
		Assert.NotSame(first, second);
		Assert.Equal(Localization.GetText("season_popup", DateTime.Now.Month + 2), popup.titleText.text);
		popup.Close();

		// Later launches show the social-cat popup first (second session on); the back key closes it.
		void Relaunch()
		{
			Assert.True(Scenes.Launch());
			Play.Wait(0.1f);
			Assert.True(SocialCatPopup.instance.active);
			Host.KeyDown(KeyCode.Escape);
			Play.Wait(0.1f);
		}
		Relaunch();
		Assert.False(SeasonPopup.instance.active);
		Assert.Equal(UIState.Main, UIController.uiState);

		// Saved last month: the next launch shows this month's.
		GeneralStats.lastSeasonShowed.SetValue(GeneralStats.lastSeasonShowed.content - 1);
		Relaunch();
		Assert.True(SeasonPopup.instance.active);
	}

	[Fact]
	public void ABoughtDailySkinIsAddedAndShownNew()
	{
		Play.Launch();
		SkinMeta skin = GeneralStats.idSkins[DailySystem.dailySkinID.content];
		// This half-day's third deal is the skin (product 1).
		DailySystem.dailyProductsID.prefs[2].SetValue(1);
		UIController.instance.QuestButton();
		Play.Wait(0.1f);

		StoreHost.ApproveNextPurchase();
		Market.instance.dailyDeals[2].BuyButton();
		Play.Wait(0.5f);
		Assert.Equal(-1, skin.state.content);
		SkinPopup popup = UnityEngine.Object.FindObjectOfType<SkinPopup>();
		Assert.Equal(skin.GetName(), popup.titleText.text);
		Assert.True(popup.confeti.gameObject.activeSelf);
		Assert.NotEqual(skin.id, DailySystem.dailySkinID.content);
	}
}
