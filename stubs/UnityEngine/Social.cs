// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (no Unity here): the default platform never
// signs in and reports nothing. A plug-in (Google Play Games) may install itself through Social.Active.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		sealed class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		}

		static ISocialPlatform s_Active;

		public static ISocialPlatform Active
		{
			get { return s_Active ?? (s_Active = new LocalPlatform()); }
			set { s_Active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}
}
