// Stand-in for the Facebook Unity SDK's FB facade: a sign-in stand-in. Init succeeds, Login signs in a
// local user (id from FB.LocalUserId / env SLOTS_FB_USER_ID, name from FB.LocalUserName / env
// SLOTS_FB_USER_NAME), and API / AppRequest answer from what they were given (a request to nobody: the
// friends picked in the dialog, FB.PickedFriends; the liked pages, FB.LikedPages; an API call's form, such as
// a wall post, is printed and kept in FB.LastFormData). The session is kept on
// the phone (a file in the data folder) and Init brings it back, as the SDK does with its token. The
// callbacks, Init's too, run on the next frame, as the SDK answers later.
using System.Collections.Generic;
using System.IO;
using Facebook.MiniJSON;
using UnityEngine;

public static class FB
{
	/// <summary>Id of the local user that Login signs in; the host or a test may set it.</summary>
	public static string LocalUserId = System.Environment.GetEnvironmentVariable("SLOTS_FB_USER_ID") ?? "100000001";

	/// <summary>Name of the local user; the host or a test may set it.</summary>
	public static string LocalUserName = System.Environment.GetEnvironmentVariable("SLOTS_FB_USER_NAME") ?? "Local Player";

	/// <summary>Names of the pages the local user likes (env SLOTS_FB_LIKES, comma list); a test may set it.</summary>
	public static string[] LikedPages = (System.Environment.GetEnvironmentVariable("SLOTS_FB_LIKES") ?? string.Empty).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

	/// <summary>The local user's friends, also those picked in the request dialog when a request names
	/// nobody (env SLOTS_FB_FRIENDS, comma-separated ids); the host or a test may set it.</summary>
	public static string[] PickedFriends = (System.Environment.GetEnvironmentVariable("SLOTS_FB_FRIENDS") ?? "100000002,100000003").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

	static string s_UserId = string.Empty;
	static int s_Count;

	static string SessionFile { get { return Path.Combine(Application.persistentDataPath, "fb_session.txt"); } }

	public static bool IsLoggedIn { get { return s_UserId != string.Empty; } }

	public static string UserId { get { return s_UserId; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Log("Init");
		s_UserId = File.Exists(SessionFile) ? File.ReadAllText(SessionFile).Trim() : string.Empty;
		if (onInitComplete != null)
			FBRunner.Later(delegate { onInitComplete(); });
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Log("Login " + scope + " as " + LocalUserId);
		FBRunner.Later(delegate
		{
			s_UserId = LocalUserId;
			File.WriteAllText(SessionFile, s_UserId);
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["is_logged_in"] = true;
			answer["user_id"] = s_UserId;
			Answer(callback, Json.Serialize(answer), null);
		});
	}

	public static void Logout()
	{
		Log("Logout");
		s_UserId = string.Empty;
		if (File.Exists(SessionFile))
			File.Delete(SessionFile);
	}

	/// <summary>The form of the last API call (a wall post's fields), or null; a test may read it.</summary>
	public static Dictionary<string, string> LastFormData;

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		LastFormData = formData == null ? null : new Dictionary<string, string>(formData);
		Log("API " + method + " " + query);
		if (formData != null)
		{
			foreach (KeyValuePair<string, string> field in formData)
				Log("  " + field.Key + ": " + field.Value);
		}
		if (!IsLoggedIn)
		{
			FBRunner.Later(delegate { Answer(callback, null, "not logged in"); });
			return;
		}
		string path = query.TrimStart('/');
		string fields = null;
		int mark = path.IndexOf('?');
		if (mark >= 0)
		{
			foreach (string pair in path.Substring(mark + 1).Split('&'))
			{
				if (pair.StartsWith("fields="))
					fields = pair.Substring(7);
			}
			path = path.Substring(0, mark);
		}
		string text = null, error = null;
		if (path == "me" || path == s_UserId)
			text = Json.Serialize(Me(fields));
		else if (path == "me/feed" && method == Facebook.HttpMethod.POST)
			text = "{\"id\":\"" + s_UserId + "_" + (++s_Count) + "\"}";
		else if (path == "me/likes")
		{
			List<object> pages = new List<object>();
			foreach (string page in LikedPages)
				pages.Add(new Dictionary<string, object> { { "name", page }, { "id", "page_" + pages.Count } });
			text = Json.Serialize(new Dictionary<string, object> { { "data", pages } });
		}
		else
			error = "unsupported query: " + query;
		FBRunner.Later(delegate { Answer(callback, text, error); });
	}

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Log("AppRequest \"" + message + "\" to " + (to == null ? "nobody" : string.Join(",", to)));
		if (!IsLoggedIn)
		{
			FBRunner.Later(delegate { Answer(callback, null, "not logged in"); });
			return;
		}
		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer["request"] = (++s_Count).ToString();
		answer["to"] = new List<object>(to ?? PickedFriends);
		string text = Json.Serialize(answer);
		FBRunner.Later(delegate { Answer(callback, text, null); });
	}

	// The local user with the fields asked for (id, name, first_name, friends: the picked friends); without a field
	// list, id, name and first_name.
	static Dictionary<string, object> Me(string fields)
	{
		List<string> names = new List<string>();
		if (fields == null)
			names.AddRange(new string[] { "id", "name", "first_name" });
		else
		{
			int depth = 0, start = 0;
			for (int i = 0; i <= fields.Length; i++)
			{
				if (i == fields.Length || (fields[i] == ',' && depth == 0))
				{
					string field = fields.Substring(start, i - start);
					int end = field.IndexOfAny(new char[] { '.', '(' });
					names.Add(end < 0 ? field : field.Substring(0, end));
					start = i + 1;
				}
				else if (fields[i] == '(')
					depth++;
				else if (fields[i] == ')')
					depth--;
			}
		}
		Dictionary<string, object> me = new Dictionary<string, object>();
		foreach (string name in names)
		{
			switch (name)
			{
			case "id": me["id"] = s_UserId; break;
			case "name": me["name"] = LocalUserName; break;
			case "first_name": me["first_name"] = LocalUserName.Split(' ')[0]; break;
			case "friends":
				Dictionary<string, object> friends = new Dictionary<string, object>();
				List<object> data = new List<object>();
				foreach (string friend in PickedFriends)
					data.Add(new Dictionary<string, object> { { "id", friend }, { "first_name", "Friend" + friend.Substring(friend.Length - 1) } });
				friends["data"] = data;
				me["friends"] = friends;
				break;
			}
		}
		return me;
	}

	static void Answer(FacebookDelegate callback, string text, string error)
	{
		Log(error == null ? "answer " + text : "error " + error);
		if (callback != null)
			callback(new FBResult(text, error));
	}

	static void Log(string text)
	{
		System.Console.WriteLine("[Facebook] " + text);
	}
}

/// <summary>Hidden object that runs the stand-in's callbacks on the next frame.</summary>
internal class FBRunner : MonoBehaviour
{
	static FBRunner s_Instance;
	static readonly List<System.Action> s_Pending = new List<System.Action>();

	internal static void Later(System.Action action)
	{
		// Unity null: a runner destroyed by a reset compares equal to null; its pending calls go with it.
		if (s_Instance == null)
		{
			s_Pending.Clear();
			GameObject go = new GameObject("FB");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<FBRunner>();
		}
		s_Pending.Add(action);
	}

	void Update()
	{
		System.Action[] actions = s_Pending.ToArray();
		s_Pending.Clear();
		foreach (System.Action action in actions)
			action();
	}
}
