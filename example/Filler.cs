// Fills a component's inspector references the way a scene holds them: for each serialized field
// (public or [SerializeField], not static, not [NonSerialized], not [HideInInspector]) left null,
// an object of the scene (a root of that type, or an ancestor for a game type) or a new child
// object with the needed component; arrays sized from a table; prefabs as assets that
// Instantiate clones; blank sprites and materials; straight animation curves from 0 to 1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public static class Filler
{
	public const int DefaultSize = 3;

	/// <summary>Array and list sizes by "Type.field"; others get DefaultSize.</summary>
	public static readonly Dictionary<string, int> Sizes = new()
	{
		["Market.shells"] = 6, ["Market.shellProducts"] = 6, ["Market.dailyProducts"] = 8, ["Market.questIconsSprites"] = 5,
		["Market.wheelTitles"] = 2, ["Market.prizeQtys"] = 10, ["StoreProduct.extraImages"] = 2,
		["GameControl.boatPrefabs"] = 32, ["Boat.slots"] = 4, ["Skin.rends"] = 1, ["Zone.chestSprites"] = 8, ["Zone.sea"] = 2,
		["UIController.zoneSprites"] = 8, ["UIController.startingPosAvatar"] = 2, ["UIController.avatar"] = 2,
		["MapController.zones"] = 8, ["MapController.zoneUIs"] = 8, ["Director.disableAnim"] = 0, ["Director.disableAnimObjects"] = 0,
		["MapController.zone0"] = 4, ["MapController.zone1"] = 4, ["MapController.zone2"] = 4, ["MapController.zone3"] = 4,
		["MapController.zone4"] = 4, ["MapController.zone5"] = 4, ["MapController.zone6"] = 4, ["MapController.zone7"] = 4,
	};

	/// <summary>The component a GameObject field's object carries, or the subclass a typed field holds.</summary>
	public static readonly Dictionary<string, Type> Parts = new()
	{
		["Director.eventSystem"] = typeof(EventSystem), ["Director.anim"] = typeof(IntroFX),
		["UIController.mainMenu"] = typeof(MenuController), ["UIController.editCatsMenu"] = typeof(CatEditorController),
		["UIController.editSkinsMenu"] = typeof(EditorController), ["UIController.upgradeMenu"] = typeof(UpgradeController),
		["UIController.mapMenu"] = typeof(MapController), ["RelicPopup.relicMenu"] = typeof(RelicsPager1),
		["EditorController.editPager"] = typeof(EditPagerSkins), ["Beacon.consentPrefab"] = typeof(Belnoren.Consent),
		["Beacon.gameAnalyticsPrefab"] = typeof(GameAnalyticsSDK.GameAnalytics),
	};

	/// <summary>Fields that hold prefabs: assets outside the scene that the code Instantiates.</summary>
	public static readonly HashSet<string> Prefabs = new()
	{
		"Director.anim", "UIController.mainMenu", "UIController.editCatsMenu", "UIController.editSkinsMenu", "UIController.upgradeMenu",
		"UIController.mapMenu", "RelicPopup.relicMenu", "Beacon.gameAnalyticsPrefab", "Beacon.consentPrefab", "CoinPool.prefabs",
		"GameControl.boatPrefabs", "GameControl.storePrefab", "Market.shellProducts", "Market.baitProducts", "Market.resourcesProduct",
		"Market.dailyProducts", "SailorPool.cats", "SailorPool.maniqui", "SailorPool.skins",
	};

	/// <summary>Objects that start hidden until the code shows them.</summary>
	public static readonly HashSet<string> Inactive = new()
	{
		"Market.popup", "MapController.popup", "BottleSlots.popup", "QuestNotification.panel", "Veil.veil", "NewTutorial.tutorialVeil",
		"NewTutorial.bottleSlotArrow", "NewTutorial.upgradeMenuArrow",
	};

	/// <summary>Fields the game fills at run time, ones the scene builder sets itself, and ones the scene leaves empty (no boat has an arrival of its own: Zone sails them in).</summary>
	public static readonly HashSet<string> Skip = new() { "ScrollerCell.itemCat", "ScrollerCell.itemSkin", "PopupPool.pools", "Boat.spAnim" };

	/// <summary>References to data assets, by "Type.field".</summary>
	public static readonly Dictionary<string, object> Refs = new();

	/// <summary>Inspector values of the components made, by "Type.member".</summary>
	public static readonly Dictionary<string, object> Values = new() { ["InputField.characterLimit"] = 12, ["CatUIController.scratchTime"] = 2f };

	const int MaxDepth = 10;
	static readonly List<Component> roots = new();
	static readonly HashSet<Component> visited = new();

	/// <summary>The scene roots made so far (destroyed ones read null).</summary>
	public static IReadOnlyList<Component> Roots => roots;

	public static void Clear()
	{
		roots.Clear();
		visited.Clear();
	}

	/// <summary>A root object of the scene with component T; Fill it once every root exists.</summary>
	public static T Root<T>() where T : Component
	{
		var c = (T)Add(NewObject(typeof(T).Name, null, false), typeof(T));
		roots.Add(c);
		return c;
	}

	public static void FillRoots()
	{
		foreach (Component c in roots.ToArray())
			Fill(c, 0);
	}

	/// <summary>A prefab asset with component type, filled.</summary>
	public static Component Prefab(Type type)
	{
		Component c = Add(NewObject(type.Name, null, true), type);
		Fill(c, 1);
		return c;
	}

	public static void Fill(Component c, int depth)
	{
		if (depth > MaxDepth || !visited.Add(c))
			return;
		for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
					&& !f.IsDefined(typeof(HideInInspector)) && !Skip.Contains(t.Name + "." + f.Name))
					FillField(c, f, t.Name + "." + f.Name, depth);
	}

	static void FillField(Component c, FieldInfo f, string key, int depth)
	{
		Type ft = f.FieldType;
		object v = f.GetValue(c);
		if (Refs.TryGetValue(key, out object r))
			f.SetValue(c, r);
		else if (ft == typeof(AnimationCurve))
		{
			if (v == null || ((AnimationCurve)v).keys.Length == 0)
				f.SetValue(c, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
		}
		else if (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
		{
			Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
			bool objects = typeof(Object).IsAssignableFrom(et);
			if (!objects && !et.IsValueType)
				return;
			var list = (IList)v;
			if (list == null || objects && list.Count == 0)
			{
				int n = Sizes.TryGetValue(key, out int s) ? s : DefaultSize;
				if (ft.IsArray)
					list = Array.CreateInstance(et, n);
				else
				{
					list = (IList)Activator.CreateInstance(ft);
					for (int i = 0; i < n; i++)
						list.Add(null);
				}
			}
			for (int i = 0; objects && i < list.Count; i++)
				if (list[i] == null)
					list[i] = Make(et, key, c, f.Name + "[" + i + "]", depth);
			f.SetValue(c, list);
		}
		else if (typeof(Object).IsAssignableFrom(ft))
		{
			if (v == null)
				f.SetValue(c, Make(ft, key, c, f.Name, depth));
		}
		else if (v == null && ft.IsClass && ft != typeof(string) && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(ft))
			f.SetValue(c, Activator.CreateInstance(ft));
	}

	static object Make(Type t, string key, Component owner, string name, int depth)
	{
		if (t == typeof(Sprite) || t == typeof(Material) || t == typeof(Font))
		{
			var o = (Object)Activator.CreateInstance(t);
			o.name = name;
			return o;
		}
		if (typeof(ScriptableObject).IsAssignableFrom(t) || t == typeof(Component) || t == typeof(MonoBehaviour))
			return null;
		Parts.TryGetValue(key, out Type part);
		bool prefab = Prefabs.Contains(key);
		Type ct = t == typeof(GameObject) ? part : part ?? t;
		if (!prefab && ct != null)
		{
			foreach (Component root in roots)
				if (root != null && ct.IsInstanceOfType(root))
					return t == typeof(GameObject) ? root.gameObject : root;
			if (ct.Assembly != typeof(Object).Assembly)
				for (Transform p = owner.transform; p != null; p = p.parent)
					if (p.gameObject.GetComponent(ct) is Component a)
						return t == typeof(GameObject) ? a.gameObject : a;
		}
		GameObject go = NewObject(prefab && ct != null && !name.EndsWith("]") ? ct.Name : name, prefab ? null : owner.transform, prefab);
		Component made = ct == null ? null : Add(go, ct);
		if (made != null)
			Fill(made, depth + 1);
		if (Inactive.Contains(key))
			go.SetActive(false);
		return t == typeof(GameObject) ? go : made;
	}

	/// <summary>Every object gets a RectTransform, so UI code that casts a parent finds one.</summary>
	static GameObject NewObject(string name, Transform parent, bool prefab)
	{
		GameObject go = prefab ? Host.NewPrefab(name) : new GameObject(name);
		go.AddComponent<RectTransform>();
		if (parent != null)
			go.transform.SetParent(parent);
		return go;
	}

	/// <summary>Adds the component (a Transform is the object's own) and sets its inspector values.</summary>
	static Component Add(GameObject go, Type t)
	{
		Component c = typeof(Transform).IsAssignableFrom(t) ? go.AddComponent<RectTransform>() : go.AddComponent(t);
		foreach (var kv in Values)
			if (kv.Key.StartsWith(t.Name + "."))
			{
				string member = kv.Key.Substring(t.Name.Length + 1);
				if (t.GetField(member) is FieldInfo f)
					f.SetValue(c, kv.Value);
				else
					t.GetProperty(member).SetValue(c, kv.Value);
			}
		return c;
	}
}
