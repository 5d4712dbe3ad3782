using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

// Economy rules: shells spent through the store's exchange, and the skin counts and signs.
// Each test starts GeneralStats on fresh data in a fresh PlayerPrefs folder.
[Collection("Game")]
public class EconomyTests
{
	static T Asset<T>(int id) where T : Meta
	{
		T m = ScriptableObject.CreateInstance<T>();
		m.id = id;
		m.index = id;
		return m;
	}

	static MetaList List(params Meta[] metas)
	{
		MetaList l = ScriptableObject.CreateInstance<MetaList>();
		l.allMetas = metas;
		return l;
	}

	static DailyMeta[] Quests(int count)
	{
		DailyMeta[] q = new DailyMeta[count];
		for (int i = 0; i < count; i++)
		{
			q[i] = ScriptableObject.CreateInstance<DailyMeta>();
			q[i].quest = (QuestType)(i % 5);
			q[i].targetQuantityFinal = 3;
		}
		return q;
	}

	// Eight zones, each with a boat and a cat, the perk skins (whose analytics are skipped) and a
	// daily asset with enough quests for the tutorial quests 1, 1 and 3.
	static void StartGame()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		Market.instance = null;
		Meta[] zones = new Meta[8], cats = new Meta[8];
		for (int i = 0; i < 8; i++)
		{
			ZoneMeta zone = Asset<ZoneMeta>(i);
			zone.boat = Asset<BoatMeta>(i);
			zone.boat.coinCosts = new[] { 100 * (i + 1), 200 * (i + 1), 300 * (i + 1) };
			zone.boat.woodCosts = new[] { 50 * (i + 1), 100 * (i + 1), 150 * (i + 1) };
			zone.zoneCat = Asset<CatMeta>(i);
			zones[i] = zone;
			cats[i] = zone.zoneCat;
		}
		Meta[] skins = { Asset<SkinMeta>(73), Asset<SkinMeta>(168), Asset<SkinMeta>(169), Asset<SkinMeta>(170), Asset<SkinMeta>(171), Asset<SkinMeta>(172) };
		DailySystem daily = ScriptableObject.CreateInstance<DailySystem>();
		daily.questsLevel1 = Quests(2);
		daily.questsLevel2 = Quests(2);
		daily.questsLevel3 = Quests(4);
		GeneralStats.Initialize(List(), List(cats), List(skins), List(zones), daily);
	}

	static T Part<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	// A store with the exchange popup's parts, and one shell trade product (nothing granted, so no
	// reward popup is needed) priced at _price shells.
	static StoreProduct ShellTrade(int _price)
	{
		GameObject go = new GameObject("market");
		go.SetActive(false);
		Market market = Part<Market>(go);
		market.popup = new GameObject("popup");
		market.popup.SetActive(false);
		market.popupFromCurrency = Part<Image>(go);
		market.popupToCurrency = Part<Image>(go);
		market.popupDescription = Part<Text>(go);
		market.popupFromQty = Part<Text>(go);
		market.popupToQty = Part<Text>(go);
		market.popupFromCurrencyText = Part<Text>(go);
		market.popupToCurrencyText = Part<Text>(go);
		market.currenciesSprites = new Sprite[3];
		Market.instance = market;

		GameObject p = new GameObject("product");
		p.SetActive(false);
		StoreProduct product = Part<StoreProduct>(p);
		product.description = Part<Text>(p);
		product.extraImages = new[] { Part<Image>(p), Part<Image>(p) };
		product.extraSprites = new Sprite[3];
		product.succesfullBuyAction = new UnityEvent();
		product.PrepareResource(StoreProduct.Currency.Shells, StoreProduct.Currency.RealMoney, _price, 0, 0);
		return product;
	}

	[Fact]
	public void ShellTradeOpensTheExchangeAndChargesThePriceOnConfirm()
	{
		StartGame();
		GeneralStats.AddHard(25);
		int sessionHard = StaticAnalytics.session_hard.content;
		StoreProduct product = ShellTrade(10);

		product.Buy();
		Assert.True(Market.instance.popup.activeSelf);
		Assert.Equal("10", Market.instance.popupFromQty.text);
		Assert.Equal(25, GeneralStats.hardCoins.content);

		Market.instance.Exchange();
		Assert.False(Market.instance.popup.activeSelf);
		Assert.Equal(15, GeneralStats.hardCoins.content);
		Assert.Equal(sessionHard - 10, StaticAnalytics.session_hard.content);
	}

	[Fact]
	public void ShellTradeAboveTheBalanceOpensNothingAndChargesNothing()
	{
		StartGame();
		GeneralStats.AddHard(9);
		StoreProduct product = ShellTrade(10);

		product.Buy();
		Assert.False(Market.instance.popup.activeSelf);
		Assert.Equal(9, GeneralStats.hardCoins.content);
	}

	[Fact]
	public void AddOneCountsNewCopiesDownAndSeenCopiesUpToFour()
	{
		StartGame();
		SkinMeta skin = GeneralStats.idSkins[170];

		skin.AddOne();
		skin.AddOne();
		Assert.Equal(-2, skin.state.content);
		Assert.Equal(170, GeneralStats.lastSkinId.content);
		skin.CleanNew();
		Assert.Equal(2, skin.state.content);
		skin.Equipped();
		Assert.Equal(1, skin.left);
		for (int i = 0; i < 5; i++) skin.AddOne();
		Assert.Equal(4, skin.state.content);

		SkinMeta fresh = GeneralStats.idSkins[169];
		for (int i = 0; i < 6; i++) fresh.AddOne();
		Assert.Equal(-4, fresh.state.content);
	}

	[Fact]
	public void AddUniqueKeepsOneCopyAndRemembersOnlyTheFirst()
	{
		StartGame();
		SkinMeta skin = GeneralStats.idSkins[171];

		skin.AddUnique();
		Assert.Equal(-1, skin.state.content);
		Assert.Equal(171, GeneralStats.lastSkinId.content);
		GeneralStats.lastSkinId.SetValue(-1);
		skin.AddUnique();
		skin.CleanNew();
		skin.AddUnique();
		Assert.Equal(1, skin.state.content);
		Assert.Equal(-1, GeneralStats.lastSkinId.content);
	}
}
