// Stands in for Unity's Application: the persistent data folder, the frame-rate wish, the game's
// version, the system language and the network state. Leaves out drawing, physics and sound;
// OpenURL opens nothing, it keeps the address for the host to read; the network state is what
// the host sets (NotReachable until it does); Quit ends the host's run (Host.HasQuit).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		English,
		Spanish,
		Unknown
	}

	public static class Application
	{
		/// <summary>UNITY_PERSISTENT_DATA_PATH, else a folder under the user's local application data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (!string.IsNullOrEmpty(path))
					return path;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "Game");
			}
		}

		/// <summary>Kept only; nothing paces frames but the host.</summary>
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The version of the game's assembly ("Game"), else of the entry assembly.</summary>
		public static string version
		{
			get
			{
				Assembly game = null;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					if (a.GetName().Name == "Game")
						game = a;
				if (game == null)
					game = Assembly.GetEntryAssembly();
				Version v = game == null ? null : game.GetName().Version;
				return v == null ? "0.0.0" : v.ToString(3);
			}
		}

		/// <summary>The language of the current culture.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
				{
					case "en": return SystemLanguage.English;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		/// <summary>The host sets it (stand-in setter); NotReachable until it does.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

		/// <summary>The last address passed to OpenURL (stand-in member for the host), null if none.</summary>
		public static string lastOpenedURL { get; set; }

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
		}

		internal static bool m_quit;

		/// <summary>The player leaves the game: the host reads Host.HasQuit and ends its run.</summary>
		public static void Quit()
		{
			m_quit = true;
		}
	}
}
