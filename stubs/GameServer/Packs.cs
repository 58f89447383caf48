// The resource packs of the game server stand-in: a machine's pack in the format the engine
// stand-in's AssetBundle reads (a zip of blank assets, see the top of stubs/UnityEngine/Assets.cs).
using System;
using System.IO;
using System.IO.Compression;

namespace GameServer
{
	public static class Packs
	{
		// A 1x1 transparent PNG.
		static readonly byte[] s_BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		/// <summary>The pack of that machine: a zip with a blank "icon.png".</summary>
		public static byte[] Build(string machineName)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
				{
					using (Stream entry = zip.CreateEntry("icon.png").Open())
						entry.Write(s_BlankPng, 0, s_BlankPng.Length);
				}
				return stream.ToArray();
			}
		}
	}
}
