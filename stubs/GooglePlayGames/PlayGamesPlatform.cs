// Stand-in for the Google Play Games plug-in's PlayGamesPlatform (namespace GooglePlayGames): the user
// is never authenticated, so the UIs show nothing and achievements report failure. Activate makes it
// Social's platform, as the plug-in does, so Social.localUser and Social.ReportProgress come here.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform s_Instance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_Instance == null)
					s_Instance = new PlayGamesPlatform();
				return s_Instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Log("Activate");
			UnityEngine.Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(System.Action<bool> callback)
		{
			Log("Authenticate (not authenticated)");
			if (callback != null)
				callback(false);
		}

		public void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
		{
			Log("ReportProgress " + achievementID + " " + progress + " (not authenticated)");
			if (callback != null)
				callback(false);
		}

		public void ShowAchievementsUI()
		{
			Log("ShowAchievementsUI (not authenticated)");
		}

		public void ShowLeaderboardUI()
		{
			Log("ShowLeaderboardUI (not authenticated)");
		}

		public void IncrementAchievement(string achievementID, int steps, System.Action<bool> callback)
		{
			Log("IncrementAchievement " + achievementID + " " + steps + " (not authenticated)");
			if (callback != null)
				callback(false);
		}

		static void Log(string text)
		{
			System.Console.WriteLine("[GooglePlay] " + text);
		}
	}
}
