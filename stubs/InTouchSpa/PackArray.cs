// Stand-in for the spa pack behind an in.touch module: its 1024-byte status array, laid out from SpaPackStruct.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace InTouchSpa
{
	// One key of SpaPackStruct.xml: where and how its value sits in the array.
	public class PackKey
	{
		public string Type, Items;
		public int Pos, BitPos, Size, MaxItems;
	}

	public class PackArray
	{
		public readonly byte[] Bytes = new byte[1024];
		public readonly Dictionary<string, PackKey> Keys = new Dictionary<string, PackKey>();

		// Adds the keys of the platform's LogStructure and ConfigStructure with those revisions.
		public void AddPlatform(string xmlPath, string packType, int confRev, int logRev)
		{
			XElement plateform = XDocument.Load(xmlPath).Descendants("Plateform").First(p => string.Equals((string)p.Attribute("Name"), packType, StringComparison.OrdinalIgnoreCase));
			AddKeys(plateform, "LogStructure", logRev);
			AddKeys(plateform, "ConfigStructure", confRev);
		}

		void AddKeys(XElement plateform, string structure, int rev)
		{
			XElement s = plateform.Descendants(structure).First(e => ((string)e.Attribute("LibRev")).PadLeft(2, '0') == rev.ToString().PadLeft(2, '0'));
			foreach (XElement e in s.Descendants().Where(e => !string.IsNullOrEmpty((string)e.Attribute("Type"))))
			{
				Keys[e.Name.LocalName.ToUpper()] = new PackKey
				{
					Type = (string)e.Attribute("Type"),
					Items = (string)e.Attribute("Items") ?? (string)e.Attribute("Item") ?? "",
					Pos = (int)e.Attribute("Pos"),
					BitPos = (int?)e.Attribute("BitPos") ?? -1,
					Size = (int?)e.Attribute("Size") ?? 1,
					MaxItems = (int?)e.Attribute("MaxItems") ?? 2
				};
			}
		}

		// Bytes the value spans, read big-endian as the app reads them.
		static int Span(PackKey k)
		{
			return k.Type == "Word" || k.Type == "Time" ? 2 : k.Type == "RGB" ? 3 : k.Type == "Byte" ? 1 : k.Size;
		}

		// Bits of a bitfield key (Bool, Enum with BitPos), 0 for a whole value.
		static int Bits(PackKey k)
		{
			if (k.Type == "Bool")
				return 1;
			if (k.Type == "Enum" && k.BitPos >= 0)
				return Convert.ToInt32(Math.Log(k.MaxItems) / Math.Log(2));
			return 0;
		}

		int Raw(PackKey k)
		{
			int v = 0;
			for (int i = 0; i < Span(k); i++)
				v = v << 8 | Bytes[k.Pos + i];
			return v;
		}

		public int Get(string name)
		{
			PackKey k = Keys[name.ToUpper()];
			int bits = Bits(k);
			return bits == 0 ? Raw(k) : Raw(k) >> Math.Max(k.BitPos, 0) & ((1 << bits) - 1);
		}

		public void Set(string name, int value)
		{
			PackKey k = Keys[name.ToUpper()];
			int bits = Bits(k);
			if (bits > 0)
			{
				int mask = ((1 << bits) - 1) << Math.Max(k.BitPos, 0);
				value = Raw(k) & ~mask | value << Math.Max(k.BitPos, 0) & mask;
			}
			for (int i = Span(k) - 1; i >= 0; i--, value >>= 8)
				Bytes[k.Pos + i] = (byte)value;
		}

		// The value as text: an Enum by its item name, an RGB as #RRGGBB, else the number.
		public string Text(string name)
		{
			PackKey k = Keys[name.ToUpper()];
			int v = Get(name);
			string[] items = k.Items.Split('|');
			if (k.Type == "Enum" && v < items.Length)
				return items[v];
			return k.Type == "RGB" ? "#" + v.ToString("X6") : v.ToString();
		}

		// Sets a value given as an item name (Enum) or a number.
		public void Set(string name, string text)
		{
			int i = Array.IndexOf(Keys[name.ToUpper()].Items.Split('|'), text);
			Set(name, i >= 0 ? i : int.Parse(text));
		}

		public Dictionary<string, string> Snapshot()
		{
			return Keys.Keys.ToDictionary(n => n, Text);
		}
	}
}
