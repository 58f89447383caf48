// The resource packs of the game server stand-in: a machine's pack in the format the engine
// stand-in's AssetBundle reads (a zip of blank assets, see the top of stubs/UnityEngine/Assets.cs).
// A pack holds the machine's lobby icon, everything the Game scene loads from it by a fixed name
// (the background "slots", the reel sounds, the win sounds, the reward animation sheets...), the
// text asset "config" that src/SlotsMachineDB.cs reads (the <config> child of the machine's <slot>
// in Data/data.xml, or an empty <config/> for a plain 30-line machine), and a blank asset for every
// name that config gives (textures, or clips for the sound switches).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace GameServer
{
	public static class Packs
	{
		// A 1x1 transparent PNG.
		static readonly byte[] s_BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		// A blank clip: a WAV header with no samples.
		static readonly byte[] s_BlankWav = BlankWav();

		/// <summary>Textures the Game and mini-game scenes load by a fixed name.</summary>
		static readonly string[] s_Textures = {
			"icon", "slots", "boxAnim", "WildAnim", "BonusAnim", "ScatterAnim", "icon_8_Anim", "icon_9_Anim", "SpinBonusEff",
			"CollectAnim", "icon_16_Anim", "Mulitiply_1", "Mulitiply_2", "Mulitiply_3", "Mulitiply_5", "PickPic", "Arrow",
			"PickTitle", "Pick", "SpinBonusMain", "SpinBonusAnim", "JackPotAnim", "MulitiplyAtlas",
			"MiniGameCover", "MiniGameScore", "MiniGameFails",
		};

		/// <summary>Clips the Game scene loads by a fixed name.</summary>
		static readonly string[] s_Clips = {
			"Spin", "FreeSpin", "Win", "SmallWin", "MidWin", "RandWild", "RandScatter", "RandBonus", "SpcSpeedUp", "SpcStop",
			"BigSymbol", "CollectBonus", "CollectFinish", "CollectStart", "Cracker", "JackPotCollect", "JackPotFull",
			"MiniGameHitFails", "MiniGameHitScore", "PickSound", "RevealSound",
		};

		/// <summary>Config attributes that are not asset names (numbers, switches, positions, movie paths).</summary>
		static readonly HashSet<string> s_NotAssets = new HashSet<string> {
			"lines", "styles", "BigIconVideo", "JackPotMinBet", "WildAnim", "New256", "HighIcon", "BGAndSpinMusic",
			"SpinBonusAnim", "SpinBonusBtn", "SpinBonusMain", "SpeedScattarNum", "SpeedUpType", "SpeedFiveSoundName",
			"NoBonus", "NoBonusSpeed", "Clone", "MiddleBigIcon", "CombMovie", "SlotsBackMovie", "WildActive",
			"WildShoot", "WildShootThree", "WildShootBoom", "JackPotBarName", "DiamondBonusName",
		};

		/// <summary>The data file whose slot configs go into the packs.</summary>
		public static string DataFile = Path.Combine(AppContext.BaseDirectory, "Data", "data.xml");

		/// <summary>The pack of that machine.</summary>
		public static byte[] Build(string machineName)
		{
			XmlElement config = FindConfig(machineName);
			SortedDictionary<string, byte[]> entries = new SortedDictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
			foreach (string name in s_Textures)
				entries[name + ".png"] = s_BlankPng;
			foreach (string name in s_Clips)
				entries[name + ".wav"] = s_BlankWav;
			string configText = "<config/>";
			if (config != null)
			{
				configText = config.OuterXml;
				foreach (XmlAttribute attribute in config.Attributes)
				{
					if (s_NotAssets.Contains(attribute.Name))
						continue;
					bool clip = attribute.Name.Contains("Sound") || attribute.Name == "SpinBonus2" || attribute.Name == "AudioMovie" || attribute.Name == "Mulitiply";
					foreach (string part in attribute.Value.Split(',', ':'))
					{
						string name = part.Trim();
						if (name.Length == 0 || !char.IsLetter(name[0]))
							continue;
						entries[name + (clip ? ".wav" : ".png")] = clip ? s_BlankWav : s_BlankPng;
					}
				}
			}
			entries["config.xml"] = Encoding.UTF8.GetBytes(configText);

			using (MemoryStream stream = new MemoryStream())
			{
				using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
				{
					foreach (KeyValuePair<string, byte[]> entry in entries)
					{
						using (Stream output = zip.CreateEntry(entry.Key).Open())
							output.Write(entry.Value, 0, entry.Value.Length);
					}
				}
				return stream.ToArray();
			}
		}

		// <slot name="..."><config .../></slot> of the data file, or null.
		static XmlElement FindConfig(string machineName)
		{
			if (!File.Exists(DataFile))
				return null;
			XmlDocument data = new XmlDocument();
			data.XmlResolver = null;
			data.Load(DataFile);
			foreach (XmlElement slot in data.DocumentElement.SelectNodes("slot"))
			{
				if (slot.GetAttribute("name") == machineName)
					return slot.SelectSingleNode("config") as XmlElement;
			}
			return null;
		}

		static byte[] BlankWav()
		{
			using (MemoryStream stream = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(Encoding.ASCII.GetBytes("RIFF"));
				writer.Write(36);
				writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				writer.Write(16);
				writer.Write((short)1);
				writer.Write((short)1);
				writer.Write(22050);
				writer.Write(44100);
				writer.Write((short)2);
				writer.Write((short)16);
				writer.Write(Encoding.ASCII.GetBytes("data"));
				writer.Write(0);
				writer.Flush();
				return stream.ToArray();
			}
		}
	}
}
