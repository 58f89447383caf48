// Stand-in for the Google Play Games plug-in's PlayGamesPlatform (namespace GooglePlayGames): the user
// is never authenticated, so the UIs show nothing and achievements report failure.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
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
			return Instance;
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
