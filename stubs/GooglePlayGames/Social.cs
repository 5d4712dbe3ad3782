// Stands in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the active
// platform, its local user, and the reports and boards the game asks for. Before a platform is
// activated, a local one answers the same way. Sign-in answers on the next frame, as the plug-in's
// callbacks come on the game thread.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	/// <summary>A player signed in on this machine: the id is empty until Authenticate.</summary>
	public class LocalUser : ILocalUser
	{
		static readonly string playerId = "g" + System.Random.Shared.NextInt64(1_000_000_000_000_000, long.MaxValue);
		public string id { get; private set; } = string.Empty;

		public void Authenticate(Action<bool> callback)
		{
			Engine.answers.Add(() =>
			{
				id = playerId;
				callback(true);
			});
		}

		internal void SignOut() { id = string.Empty; }
	}

	/// <summary>Keeps the progress reported and what was asked for (host side: progress, asked).</summary>
	public class Local : ISocialPlatform
	{
		protected readonly LocalUser user = new LocalUser();
		public ILocalUser localUser { get { return user; } }

		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		public readonly List<string> asked = new List<string>();

		/// <summary>A report needs a signed-in player; without one it fails and nothing is kept.</summary>
		public void ReportProgress(string achievementID, double _progress, Action<bool> callback)
		{
			bool signedIn = user.id.Length > 0;
			if (signedIn) progress[achievementID] = _progress;
			callback(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			callback(user.id.Length > 0);
		}

		public void ShowLeaderboardUI() { asked.Add("ShowLeaderboardUI"); }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
