// Stands in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): a
// platform that Activate makes Social.Active, signing a local player in and answering success
// while one is signed in.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;
	using UnityEngine;
	using UnityEngine.SocialPlatforms;

	public class PlayGamesPlatform : Local
	{
		public static bool DebugLogEnabled;
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void ShowAchievementsUI() { asked.Add("ShowAchievementsUI"); }

		public void SignOut()
		{
			asked.Add("SignOut");
			user.SignOut();
		}
	}
}
