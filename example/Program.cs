// The start: launches the game through its scenes (see Scenes), then reads one command a line
// from standard input and prints what changed. `--log` also prints what the game logs. A call's
// path runs from a type through fields (name or name[i]) to the method; an argument that is not a
// number, text or enum value is such a path too (call UIController.FocusToCat GameControl.leadCat
// GameControl.boat.slots[0]).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
	/// <summary>
	/// Kept from before Main redirects Console.Out, so Print still reaches the real standard output
	/// while everything the game writes goes into logs.
	/// </summary>
	static readonly TextWriter output = Console.Out;
	/// <summary>
	/// Collects what the game writes to Console.Out and Console.Error; Report empties it each time
	/// and prints it only with --log.
	/// </summary>
	static readonly StringWriter logs = new StringWriter();
	static bool showLog;
	/// <summary>
	/// The previous Snapshot; Report compares the current state against it and then replaces it.
	/// </summary>
	static Dictionary<string, string> last = new Dictionary<string, string>();
	/// <summary>
	/// How many entries of Host.Exceptions Report has already examined, so each entry is looked at
	/// once.
	/// </summary>
	static int errors;
	/// <summary>
	/// Exception texts already printed: one with the same type, message and first stack line shows
	/// once however often it recurs.
	/// </summary>
	static readonly HashSet<string> seen = new HashSet<string>();

	static void Main(string[] args)
	{
		showLog = args.Contains("--log");
		Console.SetOut(logs);
		Console.SetError(logs);
		int frames = 0;
		// Taken before launch, so changes made while the scenes start are reported as they happen.
		last = Snapshot();
		// The callback counts each call as a frame for the start message and reports what changed
		// since the previous call.
		bool main = Scenes.Launch(() => { frames++; Report(); });
		Print(main ? "Game started (" + frames + " frames, " + UIController.uiState + "). Commands: frames N, wait S, call Type.Method args, down/move/up x y, key K, show Type, gui, quit"
			: "The game did not start.");
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			// The command is echoed only for piped input, so a transcript shows which output
			// belongs to which command; typed input is already on screen.
			if (Console.IsInputRedirected)
				Print("> " + line.Trim());
			if (w[0] == "quit")
				break;
			try
			{
				Run(w);
			}
			catch (Exception e)
			{
				// Reflection wraps what an invoked method throws, so it is unwrapped to show the
				// game's own message.
				Exception x = e is TargetInvocationException t ? t.InnerException : e;
				// An ArgumentException, as thrown for a bad path, a missing method or an unknown
				// enum name, prints without a stack line; any other error adds the first stack
				// line to locate it.
				Print("  error: " + x.Message + (x is ArgumentException ? "" : " " + x.StackTrace?.Split('\n').FirstOrDefault()?.Trim()));
			}
			// Runs after a failed command as well, since the command may have changed state before
			// it threw.
			Report();
			if (Host.HasQuit)
			{
				Print("  the game quit (Application.Quit)");
				break;
			}
		}
	}

	static void Print(string _text)
	{
		output.WriteLine(_text);
	}

	static void Run(string[] w)
	{
		// Invariant culture, so 0.5 parses the same on any locale.
		float Arg(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "frames": Steps(int.Parse(w[1])); break;
			// Seconds become whole frames, rounded up: with a frame of 0.02 s, wait 0.05 gives 2.5
			// and steps 3 frames.
			case "wait": Steps(Mathf.CeilToInt(Arg(1) / Scenes.Frame)); break;
			// Coordinates are given in world units and turned into pixels, and one frame is
			// stepped so the game handles the input.
			case "down": Host.MouseDown(Pixel(Arg(1), 0), Pixel(Arg(2), 1)); Steps(1); break;
			case "move": Host.MouseMove(Pixel(Arg(1), 0), Pixel(Arg(2), 1)); Steps(1); break;
			case "up": Host.MouseUp(Pixel(Arg(1), 0), Pixel(Arg(2), 1)); Steps(1); break;
			case "key": Host.KeyDown(Enum.Parse<KeyCode>(w[1], true)); Steps(1); break;
			case "call": Call(w[1], w.Skip(2).ToArray()); Steps(1); break;
			case "show": Show(w[1]); break;
			case "gui":
				foreach (Host.GuiItem g in Host.Gui)
					Print("  " + (g.button ? "button" : "label") + " (" + g.rect.x + ", " + g.rect.y + ", " + g.rect.width + ", " + g.rect.height + ") " + g.text);
				break;
			default: Print("  unknown command"); break;
		}
	}

	static void Steps(int _n)
	{
		for (int i = 0; i < _n; i++)
			Host.Step(Scenes.Frame);
	}

	/// <summary>World units to screen pixels through the main camera.</summary>
	static float Pixel(float _world, int _axis)
	{
		// Assumes an orthographic camera: half the screen height in pixels spans orthographicSize
		// world units. Example: size 5 and height 1000 give 0.01 units per pixel, so world x 2
		// with the camera at x 0 and a width of 800 gives 2 / 0.01 + 400 = 600.
		Camera cam = Camera.main;
		float unit = cam.orthographicSize / (Screen.height / 2f);
		Vector3 c = cam.transform.position;
		return _axis == 0 ? (_world - c.x) / unit + Screen.width / 2f : (_world - c.y) / unit + Screen.height / 2f;
	}

	// ---- call and show: Type, then fields or properties (name or name[i]), then the method -----

	static Type FindType(string _name)
	{
		// Only the Game and Stubs assemblies are searched, Game first, so a game type wins over a
		// stub of the same name. A full-name match is tried before a short-name match, and a short
		// name never finds a nested type.
		var types = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name is "Game" or "Stubs")
			.OrderBy(a => a.GetName().Name != "Game").SelectMany(a => a.GetTypes());
		return types.FirstOrDefault(t => t.FullName == _name) ?? types.FirstOrDefault(t => t.Name == _name && !t.IsNested)
			?? throw new ArgumentException("no type " + _name);
	}

	/// <summary>The first active instance of a component type, or null.</summary>
	static object Instance(Type _type)
	{
		if (!typeof(Component).IsAssignableFrom(_type))
			return null;
		// FindObjectOfType<T>() is made generic at run time because the type is only known as a
		// value.
		object o = typeof(Object).GetMethod("FindObjectOfType", Type.EmptyTypes).MakeGenericMethod(_type).Invoke(null, null);
		// Unity's truth check treats a destroyed object as null.
		return o is Object u && u ? o : null;
	}

	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	/// <summary>What call reaches: a button calls public members only.</summary>
	const BindingFlags Public = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>Walks the path; returns the object reached (null with its type for a static class).</summary>
	static object Resolve(string[] _path, out Type _type, BindingFlags _flags)
	{
		_type = FindType(_path[0]);
		object o = null;
		// Whether the first member after the type is static decides the start. A static member
		// starts from null and the type; otherwise the walk starts from the active instance of
		// that component type.
		bool isStatic = _path.Length > 1 && (_type.GetField(Name(_path[1]), _flags)?.IsStatic ?? _type.GetProperty(Name(_path[1]), _flags)?.GetMethod.IsStatic ?? false);
		if (!isStatic)
			o = Instance(_type);
		for (int i = 1; i < _path.Length; i++)
		{
			Type t = o?.GetType() ?? _type;
			string name = Name(_path[i]);
			// Past the first segment a null value ends the walk; at the first segment, null is
			// allowed only for a static member.
			if (o == null && i > 1 || o == null && !isStatic)
				throw new ArgumentException((i > 1 ? _path[i - 1] + " is null" : "no active " + _type.Name));
			// A field is looked up before a property of the same name.
			o = t.GetField(name, _flags) is FieldInfo f ? f.GetValue(o) : t.GetProperty(name, _flags)?.GetValue(o) ?? throw new ArgumentException("no member " + name);
			if (_path[i].EndsWith("]"))
				o = ((IList)o)[int.Parse(_path[i].Substring(name.Length + 1).TrimEnd(']'))];
			// The next segment is looked up on the value's runtime type, not on its declared type.
			_type = o?.GetType() ?? typeof(object);
		}
		return o;
	}

	/// <summary>
	/// Strips an index, so slots[0] gives slots.
	/// </summary>
	static string Name(string _segment)
	{
		int b = _segment.IndexOf('[');
		return b < 0 ? _segment : _segment.Substring(0, b);
	}

	static void Call(string _path, string[] _args)
	{
		string[] parts = _path.Split('.');
		// Every part but the last is walked with public members only; the last part is the method
		// name.
		object target = Resolve(parts.Take(parts.Length - 1).ToArray(), out Type type, Public);
		string name = parts[parts.Length - 1];
		// Takes whichever matching public method reflection lists first whose parameter count
		// fits: at least the required parameters and at most all of them. An instance method also
		// needs a target.
		MethodInfo m = type.GetMethods(Public).FirstOrDefault(x => x.Name == name && (target != null || x.IsStatic)
			&& _args.Length <= x.GetParameters().Length && _args.Length >= x.GetParameters().Count(p => !p.IsOptional))
			?? throw new ArgumentException(target == null && Instance(type) == null && type.GetMethod(name, Public) != null
				? "no active " + type.Name : "no method " + name + " taking " + _args.Length + " arguments");
		ParameterInfo[] ps = m.GetParameters();
		// Missing trailing arguments take their defaults. An enum is parsed by name, ignoring
		// case; IConvertible types such as numbers, bool and string convert with the invariant
		// culture; anything else is resolved as a path, such as GameControl.boat.slots[0].
		object[] values = ps.Select((p, i) => i >= _args.Length ? p.DefaultValue : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, _args[i], true)
			: typeof(IConvertible).IsAssignableFrom(p.ParameterType) ? Convert.ChangeType(_args[i], p.ParameterType, CultureInfo.InvariantCulture)
			: Resolve(_args[i].Split('.'), out _, Public)).ToArray();
		object result = m.Invoke(m.IsStatic ? null : target, values);
		if (m.ReturnType != typeof(void))
			Print("  = " + Format(result));
	}

	static void Show(string _path)
	{
		// show uses All, so private members can be reached and listed, unlike with call.
		object o = Resolve(_path.Split('.'), out Type type, All);
		Print("  " + _path + (o == null ? " (static)" : " = " + Format(o)));
		// Fields are listed for a static class or for an instance of a Game class, walking base
		// types while they stay in Game. Only static fields are listed in the first case and only
		// instance fields in the second; names containing < are skipped.
		if (o == null || type.IsClass && !type.IsArray && type != typeof(string))
			for (Type t = type; t != null && t.Assembly.GetName().Name == "Game"; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly).Where(f => (o == null) == f.IsStatic && !f.Name.Contains('<')))
					Print("    " + f.Name + " = " + Format(f.GetValue(o)));
		if (o is Component c)
			foreach (var kv in Texts(c.transform, c.name))
				Print("    text " + kv.Key + ": " + kv.Value);
	}

	static string Format(object _v)
	{
		// A Unity object prints its name and type; a destroyed one prints as null.
		if (_v is Object u)
			return u ? u.name + " (" + u.GetType().Name + ")" : "null";
		// Anything with a content property prints its content, so a PrefString shows its stored
		// value.
		if (_v?.GetType().GetProperty("content") is PropertyInfo content)
			return Format(content.GetValue(_v));
		if (_v is IDictionary d)
			return d.Count + " entries";
		// A list shows at most 8 items and then its count: 10 items print the first 8 followed by
		// , ... (10).
		if (_v is IList l && !(_v is string))
			return "[" + string.Join(", ", l.Cast<object>().Take(8).Select(Format)) + (l.Count > 8 ? ", ... (" + l.Count + ")" : "") + "]";
		// An object with a public prefs field prints that field instead of its ToString.
		return _v == null ? "null" : _v.GetType().GetField("prefs") is FieldInfo p ? Format(p.GetValue(_v)) : _v.ToString();
	}

	// ---- what changed ------------------------------------------------------------------------

	static List<FieldInfo> prefFields;

	/// <summary>The state a player sees: UI state, open menus and popups, saved values, and texts.</summary>
	static Dictionary<string, string> Snapshot()
	{
		var s = new Dictionary<string, string>();
		s["uiState"] = UIController.uiState.ToString();
		s["open"] = string.Join(" > ", BackStackAndroid.stack.Where(i => i != null).Select(i => i.name.Replace("(Clone)", "")));
		// Computed once: every static field in the Pref assembly whose type name starts with Pref.
		// Generic type definitions are skipped because their static fields cannot be read.
		prefFields ??= typeof(Pref).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(All | BindingFlags.DeclaredOnly)).Where(f => f.IsStatic && f.FieldType.Name.StartsWith("Pref")).ToList();
		// SaveCentral.prefs is read by reflection. Each of its values, and each static field, may
		// hold one Pref, a collection of them, or an object whose prefs field holds them.
		var central = (IDictionary)typeof(SaveCentral).GetField("prefs", All).GetValue(null);
		foreach (object p in central.Values.Cast<object>().Concat(prefFields.Select(f => f.GetValue(null))))
			foreach (Pref pref in p is Pref one ? new[] { one } : (p as IEnumerable ?? p?.GetType().GetField("prefs")?.GetValue(p) as IEnumerable)?.OfType<Pref>() ?? Enumerable.Empty<Pref>())
				s[pref.key] = Format(pref);
		// Texts are gathered under Filler.Roots and under open menus that sit at the scene root.
		// Each root is taken once, and destroyed ones are dropped by the truth check.
		foreach (Component c in Filler.Roots.Concat(BackStackAndroid.stack.Where(i => i && i.transform.parent == null)).Where(c => c).Distinct())
			foreach (var kv in Texts(c.transform, c.name))
				s["text " + kv.Key] = kv.Value;
		return s;
	}

	/// <summary>The non-empty texts of the active Texts under t, by path.</summary>
	static IEnumerable<KeyValuePair<string, string>> Texts(Transform _t, string _path)
	{
		// An inactive object hides its whole subtree, so the walk stops there.
		if (!_t.gameObject.activeSelf)
			yield break;
		if (_t.GetComponent<Text>() is Text text && text.enabled && text.text.Length > 0)
			yield return new KeyValuePair<string, string>(_path.Replace("(Clone)", ""), text.text);
		foreach (Transform child in _t)
			foreach (var kv in Texts(child, _path + "/" + child.name))
				yield return kv;
	}

	/// <summary>
	/// Prints what changed since the last report: the UI state, the open menus, saved values (new
	/// ones silently), texts (a few at most, clocks left out; show lists them), log lines with --log,
	/// exceptions (once each).
	/// </summary>
	static void Report()
	{
		// The logs are taken and cleared first, so each log line prints once.
		string logged = logs.ToString();
		logs.GetStringBuilder().Clear();
		if (showLog)
			foreach (string l in logged.Split('\n', StringSplitOptions.RemoveEmptyEntries))
				Print("  log: " + l.TrimEnd());
		Dictionary<string, string> now = Snapshot();
		var texts = new List<string>();
		var saved = new List<string>();
		foreach (var kv in now)
		{
			last.TryGetValue(kv.Key, out string was);
			// Skips unchanged values, values shaped like a clock (12:34:56), which change every
			// second, and newly seen saved values, which would flood the first report. New texts,
			// menus and UI states are still shown.
			if (was == kv.Value || Regex.IsMatch(kv.Value, @"^\d\d:\d\d:\d\d$") || was == null && !kv.Key.StartsWith("text ") && kv.Key != "open" && kv.Key != "uiState")
				continue;
			// A new value prints alone and a changed one as old -> new, with line breaks shown as
			// /.
			string change = (was == null ? "" : was + " -> ") + kv.Value.Replace("\n", " / ");
			if (kv.Key.StartsWith("text "))
				texts.Add("  " + kv.Key + ": " + change);
			else if (kv.Key == "open" || kv.Key == "uiState")
				Print("  " + kv.Key + ": " + change);
			else
				saved.Add(kv.Key + " " + change);
		}
		if (saved.Count > 0)
			Print("  saved: " + string.Join(", ", saved));
		// At most 6 text changes are printed; the rest are only counted.
		foreach (string t in texts.Take(6))
			Print(t);
		if (texts.Count > 6)
			Print("  (" + (texts.Count - 6) + " more texts changed)");
		last = now;
		// Starts after the entries already examined, so each new exception is checked once against
		// seen.
		for (; errors < Host.Exceptions.Count; errors++)
		{
			Exception e = Host.Exceptions[errors];
			string text = e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			if (seen.Add(text))
				Print("  exception: " + text);
		}
	}
}
