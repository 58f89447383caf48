// Stand-in for UnityEngine.WWW and WWWForm (no Unity here): real HTTP GET/POST with HttpClient in the background
// (isDone turns true at the frame after the answer is in, so a run goes the same way each time); file:// URLs and
// plain paths read local files. EngineHost.Run awaits them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public WWWForm() { }
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}

	public sealed class WWW
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> s_Pending = new List<WWW>();

		readonly string m_Url;
		readonly Task m_Task;
		volatile bool m_Answered;
		bool m_Done;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;
		Texture2D m_Texture;
		double m_Waited;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			m_Url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				m_Task = Task.Run(() => Fetch(url, form));
				s_Pending.Add(this);
			}
			else
			{
				string path = url;
				int scheme = path.IndexOf("file://", StringComparison.OrdinalIgnoreCase);
				if (scheme >= 0) path = Uri.UnescapeDataString(path.Substring(scheme + 7));
				try { m_Bytes = File.ReadAllBytes(path); }
				catch (Exception e) { m_Error = "Couldn't open file " + path + ": " + e.Message; }
				m_Done = true;
			}
		}

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage answer = form == null
					? await s_Client.GetAsync(url).ConfigureAwait(false)
					: await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)).ConfigureAwait(false);
				m_Bytes = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!answer.IsSuccessStatusCode) m_Error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e) { m_Error = e is TaskCanceledException ? "Request timed out" : e.Message; }
			m_Answered = true;
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) { m_Texture = new Texture2D(2, 2); m_Texture.LoadImage(bytes); }
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if ((object)m_Bundle == null && m_Done && m_Error == null) m_Bundle = AssetBundle.FromBytes(m_Bytes);
				return m_Bundle;
			}
		}

		// Blocks (real time) until the pending requests are answered, then marks the answered ones done for the next frame;
		// each request is awaited at most maxSeconds in all.
		internal static void WaitPending(double maxSeconds)
		{
			foreach (WWW w in s_Pending.ToArray())
			{
				double left = maxSeconds - w.m_Waited;
				if (!w.m_Answered && left > 0)
				{
					DateTime start = DateTime.UtcNow;
					try { w.m_Task.Wait(TimeSpan.FromSeconds(left)); } catch (Exception) { }
					w.m_Waited += (DateTime.UtcNow - start).TotalSeconds;
				}
				w.m_Done = w.m_Answered;
			}
			s_Pending.RemoveAll(w => w.m_Done);
		}

		internal static void ForgetPending() { s_Pending.Clear(); }
	}
}
