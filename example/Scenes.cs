// Unity's part of the game: the two scenes (init, main) as their builders make them, the game's
// data assets, and the store prices. Tests call Start or Launch and then step the frames.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>One frame at the 60 fps the game asks for.</summary>
	public const float Frame = 1f / 60f;

	public static MetaList Relics, Cats, Skins, Zones;
	public static DailySystem Daily;
	public static SkinMeta[] Seasonal;

	public static readonly Type[] Popups =
	{
		typeof(SkinPopup), typeof(CatPopup), typeof(SocialCatPopup), typeof(FishingPopup), typeof(LevelPopup), typeof(QuitPopUp),
		typeof(RelicPopup), typeof(SeasonPopup), typeof(RatePopup), typeof(BoxPopup), typeof(ResourcesPopup),
	};

	/// <summary>
	/// Registers the scenes and loads init, as the player's launch does. A launch is a new process:
	/// the engine is reset and the game's statics go back to their initial values, as Unity's
	/// domain reload does; the saved prefs stay.
	/// </summary>
	public static void Start()
	{
		Host.Reset();
		FreshStatics();
		Filler.Clear();
		Host.RegisterScene("init", BuildInit);
		Host.RegisterScene("main", BuildMain);
		Host.LoadScene("init");
	}

	/// <summary>
	/// Gives the game's static fields the values of a new process: a second copy of the game's
	/// assembly is loaded, its static initialisers run, and its numbers, texts, enums, nulls and
	/// empty collections are copied over.
	/// </summary>
	static void FreshStatics()
	{
		const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		var context = new AssemblyLoadContext("launch", true);
		Assembly fresh = context.LoadFromAssemblyPath(typeof(Director).Assembly.Location);
		foreach (Type t in typeof(Director).Assembly.GetTypes())
		{
			Type freshType = fresh.GetType(t.FullName);
			if (t.ContainsGenericParameters || freshType == null)
				continue;
			foreach (FieldInfo f in t.GetFields(statics))
			{
				if (f.IsLiteral || f.IsInitOnly)
					continue;
				object v;
				try { v = freshType.GetField(f.Name, statics).GetValue(null); }
				catch (TargetInvocationException) { continue; }
				if (v == null || v is string || v.GetType().IsPrimitive)
					f.SetValue(null, v);
				else if (v.GetType().IsEnum)
					f.SetValue(null, Enum.ToObject(f.FieldType, Convert.ToInt64(v)));
				else if (v is System.Collections.ICollection c && c.Count == 0 && !f.FieldType.IsArray)
					f.SetValue(null, Activator.CreateInstance(f.FieldType));
			}
		}
		context.Unload();
	}

	/// <summary>Start, then frames until the game has started: past the loading and the intro (false if not within maxSeconds).</summary>
	public static bool Launch(Action _onFrame = null, float _maxSeconds = 60f)
	{
		Start();
		for (float t = 0; t < _maxSeconds && !Started; t += Frame)
		{
			Host.Step(Frame);
			_onFrame?.Invoke();
		}
		return Started;
	}

	static bool Started => Curtain.instance == null && UIController.uiState != UIState.PreGame && UIController.uiState != UIState.IntroFX;

	static void BuildInit()
	{
		Filler.Root<InitEntry>();
		Filler.Root<Curtain>();
		Filler.Root<Belnoren.Beacon>();
		Filler.FillRoots();
	}

	static void BuildMain()
	{
		CreateData();
		Filler.Refs["Director.relicList"] = Relics;
		Filler.Refs["Director.catList"] = Cats;
		Filler.Refs["Director.skinList"] = Skins;
		Filler.Refs["Director.world"] = Zones;
		Filler.Refs["Director.dailySystem"] = Daily;
		Filler.Refs["GameControl.seasonalSkins"] = Seasonal;
		Filler.Refs["RatePopup.blondie"] = Cats.allMetas[8];
		Filler.Sizes["SailorPool.cats"] = Cats.allMetas.Length;
		Filler.Sizes["SailorPool.skins"] = Skins.allMetas.Length;
		Filler.Sizes["PageFiller.itemTransformList"] = 4;

		// Director first: its Start loads the data every other Start reads.
		Filler.Root<Director>();
		Camera cam = Filler.Root<Camera>();
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Filler.Root<EventSystem>();
		UIController ui = Filler.Root<UIController>();
		GameControl game = Filler.Root<GameControl>();
		PopupPool pool = Filler.Root<PopupPool>();
		SailorPool sailors = Filler.Root<SailorPool>();
		Filler.Root<CatUIController>();
		Filler.Root<CatExpressionsCentral>();
		Filler.Root<NewTutorial>();
		Filler.Root<FishLimitCatUI>();
		Filler.Root<Tutorial>();
		Filler.Root<BottleSlots>();
		Filler.Root<BottleSystem>();
		Filler.Root<BubblePool>();
		Filler.Root<CoinPool>();
		Filler.Root<Purchases>();
		Filler.Root<BackStackAndroid>();
		Filler.Root<QuestNotification>();
		Filler.Root<Veil>();
		Filler.Root<HShare>();
		Filler.Root<Testling>();
		Filler.Root<BoxCatsHUD>();
		Filler.FillRoots();

		pool.pools = Popups.Select(t => new PopupPool.Pool { tag = t.Name + "Pool", prefab = Filler.Prefab(t).gameObject, size = 1 }).ToList();

		// Boat z * 4 + level seats level + 1 cats in a row, 1.5 units apart.
		for (int b = 0; b < game.boatPrefabs.Length; b++)
		{
			Boat boat = game.boatPrefabs[b];
			boat.slots = boat.slots.Take(b % 4 + 1).ToArray();
			for (int s = 0; s < boat.slots.Length; s++)
				boat.slots[s].transform.localPosition = new Vector3(s * 1.5f - 2.25f, 0f, 0f);
		}

		// A cat's arms sit either side of its body, the right one mirrored.
		foreach (Cat cat in sailors.cats.Append(sailors.maniqui))
		{
			cat.armLRend.transform.localPosition = new Vector3(-0.4f, 0f, 0f);
			cat.armRRend.transform.localPosition = new Vector3(0.4f, 0f, 0f);
			cat.armRRend.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		// The sea is two tiles, 10 units wide, side by side.
		game.currentZone.sea[1].localPosition = new Vector3(-10f, 0f, 0f);

		Market store = game.storePrefab;
		for (int i = 0; i < store.shellProducts.Length; i++)
			Sku(store.shellProducts[i], "sailorcats.shells" + i);
		for (int i = 0; i < store.baitProducts.Length; i++)
			Sku(store.baitProducts[i], "sailorcats.baits" + i);
		// Daily product 1 is the daily skin (DailySystem.SkinProductPlacement), sold as daily3.
		for (int i = 0; i < store.dailyProducts.Length; i++)
			Sku(store.dailyProducts[i], "sailorcats.daily" + (i == 1 ? 3 : i == 3 ? 1 : i));

		// The main menu holds the options panel under its title; the store and the map show their titles.
		Label(ui.mainMenu.transform, "options", 0);
		Filler.Fill(Child(ui.mainMenu.transform, "Options").AddComponent<Options>(), 1);
		Label(store.transform, "store_canvas", 2);
		Label(ui.mapMenu.transform, "map_canvas", 0);
		LayOutEditors(ui);
		// The arrow over the first needy cat sits in a holder of its own, which the game moves.
		ui.tutorialArrow.transform.SetParent(Child(ui.transform, "tutorialArrowHolder").transform);
		// The upgrade menu shows the next level's costs.
		Filler.Fill(Child(ui.upgradeMenu.transform, "UpgradePager").AddComponent<UpgradePager>(), 1);

		// The map: zone z is a square 1.8 units wide, four in a row, wound counterclockwise.
		MapController map = ui.mapMenu.GetComponent<MapController>();
		for (int z = 0; z < 8; z++)
		{
			var outline = (Transform[])typeof(MapController).GetField("zone" + z).GetValue(map);
			float x = z % 4 * 2 - 3, y = z < 4 ? 2 : -2;
			outline[0].localPosition = new Vector3(x - 0.9f, y - 0.9f, 0f);
			outline[1].localPosition = new Vector3(x + 0.9f, y - 0.9f, 0f);
			outline[2].localPosition = new Vector3(x + 0.9f, y + 0.9f, 0f);
			outline[3].localPosition = new Vector3(x - 0.9f, y + 0.9f, 0f);
		}
	}

	static GameObject Child(Transform _parent, string _name)
	{
		GameObject go = new GameObject(_name);
		go.AddComponent<RectTransform>();
		go.transform.SetParent(_parent);
		return go;
	}

	/// <summary>A label that shows a fixed text of the language files, by section and index.</summary>
	static void Label(Transform _parent, string _section, int _id)
	{
		GameObject go = Child(_parent, "title");
		go.AddComponent<Text>();
		LocalizedText label = go.AddComponent<LocalizedText>();
		label.index = _section;
		label.id = _id;
	}

	/// <summary>In the editors, each used cell under its seat, the unused cells below, the trash to the right.</summary>
	static void LayOutEditors(UIController _ui)
	{
		CatEditorController cats = _ui.editCatsMenu.GetComponent<CatEditorController>();
		EditorController skins = _ui.editSkinsMenu.GetComponent<EditorController>();
		foreach (var (pager, trash) in new (EditPager, Image)[] { (cats.editPager, cats.trash), (skins.editPager, skins.trash) })
		{
			for (int i = 0; i < 4; i++)
			{
				pager.usedPageFillerEdit.itemTransformList[i].transform.localPosition = new Vector3(i * 1.5f - 2.25f, -2f, 0f);
				pager.unusedPageFillerEdit.itemTransformList[i].transform.localPosition = new Vector3(i * 1.5f - 2.25f, -3.5f, 0f);
			}
			trash.transform.localPosition = new Vector3(2.5f, -1f, 0f);
		}
	}

	static void Sku(StoreProduct _product, string _sku)
	{
		_product.sku = _sku;
		_product.currency = StoreProduct.Currency.RealMoney;
	}

	/// <summary>
	/// The game's data assets: 24 relics a zone, the zone cats and four more, skins 0-172 (the 24
	/// seasonal ones at 100-123, the boats' final skins at 130-137, the relic skins at 140-147),
	/// eight zones with their boats, the daily quests of three tiers, and the store prices.
	/// </summary>
	public static void CreateData()
	{
		var relics = new Meta[8 * 24];
		for (int i = 0; i < relics.Length; i++)
			New<RelicMeta>(relics, i, "Relic " + i).zone = (RelicMeta.Zone)(i / 24);

		string[] names = { "Misha", "Tom", "Luna", "Nala", "Simba", "Kiki", "Coco", "Max", "Milo", "Leo", "Oreo", "Zoe" };
		var cats = new Meta[names.Length];
		for (int i = 0; i < cats.Length; i++)
			New<CatMeta>(cats, i, names[i]);

		var skins = new Meta[173];
		for (int i = 0; i < skins.Length; i++)
			New<SkinMeta>(skins, i, "Skin " + i).rarity = (SkinMeta.SkinRarity)(i % 4);
		Seasonal = new SkinMeta[24];
		for (int i = 0; i < 24; i++)
		{
			Seasonal[i] = (SkinMeta)skins[100 + i];
			Seasonal[i].achievementType = SkinMeta.Achievement.Seasonal;
			Seasonal[i].month = i / 2 + 1;
			Seasonal[i].special = true;
		}
		((SkinMeta)skins[73]).special = true;
		((SkinMeta)skins[170]).achievementType = SkinMeta.Achievement.InstallHappyHop;
		((SkinMeta)skins[171]).achievementType = SkinMeta.Achievement.Cloud;
		((SkinMeta)skins[172]).achievementType = SkinMeta.Achievement.Rate;

		var zones = new Meta[8];
		for (int z = 0; z < zones.Length; z++)
		{
			ZoneMeta zone = New<ZoneMeta>(zones, z, ((RelicMeta.Zone)z).ToString());
			zone.boat = New<BoatMeta>(new Meta[1], z, "Boat " + z);
			zone.boat.coinCosts = new[] { 1000, 3000, 8000 }.Select(c => c * (z + 1)).ToArray();
			zone.boat.woodCosts = new[] { 800, 2500, 6000 }.Select(c => c * (z + 1)).ToArray();
			zone.boat.finalSkin = (SkinMeta)skins[130 + z];
			zone.boat.finalSkin.achievementType = SkinMeta.Achievement.UpgradeBoat;
			zone.boat.nameLocalizationId = z;
			zone.zoneCat = (CatMeta)cats[z];
			zone.zonerelic = (RelicMeta)relics[z * 24];
			zone.relicSkin = (SkinMeta)skins[140 + z];
			zone.relicSkin.achievementType = SkinMeta.Achievement.FindRelics;
			zone.logoColors = new[] { Color.white, Color.cyan };
		}

		Daily = ScriptableObject.CreateInstance<DailySystem>();
		Daily.questsLevel1 = Quests(1);
		Daily.questsLevel2 = Quests(2);
		Daily.questsLevel3 = Quests(3);
		Relics = List(relics);
		Cats = List(cats);
		Skins = List(skins);
		Zones = List(zones);

		decimal[] shells = { 0.99m, 1.99m, 4.99m, 9.99m, 19.99m, 49.99m }, baits = { 0.99m, 1.99m, 2.99m };
		decimal[] daily = { 1.99m, 2.99m, 99.99m, 1.99m, 2.99m, 2.99m, 4.99m, 3.99m };
		for (int i = 0; i < shells.Length; i++)
			StoreHost.SetPrice("sailorcats.shells" + i, shells[i], "USD");
		for (int i = 0; i < baits.Length; i++)
			StoreHost.SetPrice("sailorcats.baits" + i, baits[i], "USD");
		for (int i = 0; i < daily.Length; i++)
			StoreHost.SetPrice("sailorcats.daily" + i, daily[i], "USD");
	}

	static T New<T>(Meta[] _into, int _id, string _name) where T : Meta
	{
		T m = ScriptableObject.CreateInstance<T>();
		m.id = m.index = _id;
		m.name = _name;
		m.sprite = new Sprite { name = _name };
		_into[_id % _into.Length] = m;
		return m;
	}

	static MetaList List(Meta[] _metas)
	{
		MetaList l = ScriptableObject.CreateInstance<MetaList>();
		l.allMetas = _metas;
		return l;
	}

	/// <summary>A quest of each type, the targets growing with the tier.</summary>
	static DailyMeta[] Quests(int _tier)
	{
		return Enum.GetValues<QuestType>().Select(q =>
		{
			DailyMeta d = ScriptableObject.CreateInstance<DailyMeta>();
			d.quest = q;
			d.targetQuantityFinal = _tier * (q == QuestType.FishShells ? 5 : 1);
			d.name = q + " " + d.targetQuantityFinal;
			return d;
		}).ToArray();
	}
}
