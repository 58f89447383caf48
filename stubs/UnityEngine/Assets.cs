// Stand-in for UnityEngine's asset types (no Unity here): Texture2D (keeps image bytes, PNG size from the header),
// AudioClip (a blank clip with a name and a length), TextAsset, and AssetBundle.
//
// Resource pack format (what AssetBundle reads and the game-server stand-in writes): a zip archive (System.IO.Compression).
// Each entry is one asset; the entry's file name is the asset name plus an extension that decides its type:
//   .txt .xml .json .csv .bytes -> TextAsset (UTF-8 text)
//   .png .jpg .jpeg             -> Texture2D (the bytes; size read from a PNG header)
//   .wav .ogg .mp3              -> AudioClip (blank placeholder, 1 s long)
// Load(name) matches case-insensitively, ignoring folders in entry names: first the exact file name, then the name with
// any extension, then the name without its extension. Repeated loads return the same object.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, ETC2_RGBA8 = 47 }

	public class Texture2D : Object
	{
		int m_Width, m_Height;
		byte[] m_Bytes;

		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			m_Bytes = data;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			if (m_Bytes != null && m_Bytes.Length > 8 && m_Bytes[0] == 0x89 && m_Bytes[1] == (byte)'P') return m_Bytes;
			return BlankPng(Math.Max(1, m_Width), Math.Max(1, m_Height));
		}

		// A valid PNG of transparent pixels of the given size.
		static byte[] BlankPng(int w, int h)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + 4 * w];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, w); PutInt(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public sealed class AudioClip : Object
	{
		readonly float m_Length;
		internal AudioClip(string name, float length) { this.name = name; m_Length = length; }
		public float length { get { return m_Length; } }
	}

	public class TextAsset : Object
	{
		readonly string m_Text;
		readonly byte[] m_Bytes;

		public TextAsset(string text, string name, byte[] bytes)
		{
			m_Text = text ?? (bytes == null ? "" : Encoding.UTF8.GetString(bytes));
			m_Bytes = bytes ?? Encoding.UTF8.GetBytes(m_Text);
			this.name = name;
		}

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return m_Text; }
	}

	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		AssetBundle() { }

		// Null when the bytes are not a resource pack (zip).
		internal static AssetBundle FromBytes(byte[] data)
		{
			if (data == null || data.Length == 0) return null;
			try
			{
				AssetBundle bundle = new AssetBundle();
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						MemoryStream ms = new MemoryStream();
						using (Stream s = e.Open()) s.CopyTo(ms);
						bundle.m_Entries[Path.GetFileName(e.FullName)] = ms.ToArray();
					}
				return bundle;
			}
			catch (InvalidDataException) { return null; }
		}

		internal static Object MakeAsset(string fileName, byte[] data, bool otherIsAudio)
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			switch (Path.GetExtension(fileName).ToLowerInvariant())
			{
				case ".png": case ".jpg": case ".jpeg":
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(data);
					tex.name = name;
					return tex;
				case ".wav": case ".ogg": case ".mp3":
					return new AudioClip(name, 1f);
				case ".txt": case ".xml": case ".json": case ".csv": case ".bytes":
					return new TextAsset(null, name, data);
				default:
					return otherIsAudio ? new AudioClip(name, 1f) : (Object)new TextAsset(null, name, data);
			}
		}

		public Object Load(string name)
		{
			if (m_Destroyed || name == null) return null;
			name = Path.GetFileName(name);
			string entry = null;
			if (m_Entries.ContainsKey(name)) entry = name;
			else
				foreach (string key in m_Entries.Keys)
					if (string.Equals(Path.GetFileNameWithoutExtension(key), name, StringComparison.OrdinalIgnoreCase)
						|| string.Equals(key, Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase)) { entry = key; break; }
			if (entry == null) return null;
			if (!m_Loaded.TryGetValue(entry, out Object asset) || !asset) m_Loaded[entry] = asset = MakeAsset(entry, m_Entries[entry], false);
			return asset;
		}

		// Frees the pack; with true the assets loaded from it are destroyed too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in m_Loaded.Values) o.m_Destroyed = true;
			m_Loaded.Clear();
			m_Entries.Clear();
		}
	}
}
