// Stand-in for Unity's UnityEngine.ColorUtility (engine not available here).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Parses HTML colour strings ("#RGB", "#RRGGBB", "#RGBA", "#RRGGBBAA", colour names) and writes hex strings.</summary>
	public static class ColorUtility
	{
		static readonly Dictionary<string, string> Named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "red", "FF0000FF" },
			{ "cyan", "00FFFFFF" },
			{ "blue", "0000FFFF" },
			{ "darkblue", "0000A0FF" },
			{ "lightblue", "ADD8E6FF" },
			{ "purple", "800080FF" },
			{ "yellow", "FFFF00FF" },
			{ "lime", "00FF00FF" },
			{ "fuchsia", "FF00FFFF" },
			{ "white", "FFFFFFFF" },
			{ "silver", "C0C0C0FF" },
			{ "grey", "808080FF" },
			{ "gray", "808080FF" },
			{ "black", "000000FF" },
			{ "orange", "FFA500FF" },
			{ "brown", "A52A2AFF" },
			{ "maroon", "800000FF" },
			{ "green", "008000FF" },
			{ "olive", "808000FF" },
			{ "navy", "000080FF" },
			{ "teal", "008080FF" },
			{ "aqua", "00FFFFFF" },
			{ "magenta", "FF00FFFF" },
		};

		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			Color32 c32;
			bool ok = TryParse(htmlString, out c32);
			color = ok ? (Color)c32 : new Color(0f, 0f, 0f, 0f);
			return ok;
		}

		static bool TryParse(string s, out Color32 c)
		{
			c = new Color32(0, 0, 0, 0);
			if (string.IsNullOrEmpty(s)) return false;
			string hex;
			if (s[0] == '#')
			{
				hex = s.Substring(1);
			}
			else
			{
				if (!Named.TryGetValue(s, out hex)) return false;
			}
			for (int i = 0; i < hex.Length; i++)
			{
				if (!Uri.IsHexDigit(hex[i])) return false;
			}
			switch (hex.Length)
			{
				case 3:
				case 4:
				{
					byte r = Short(hex[0]);
					byte g = Short(hex[1]);
					byte b = Short(hex[2]);
					byte a = hex.Length == 4 ? Short(hex[3]) : (byte)255;
					c = new Color32(r, g, b, a);
					return true;
				}
				case 6:
				case 8:
				{
					byte r = Byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					byte g = Byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					byte b = Byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					byte a = hex.Length == 8 ? Byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) : (byte)255;
					c = new Color32(r, g, b, a);
					return true;
				}
				default:
					return false;
			}
		}

		static byte Short(char digit)
		{
			int v = Convert.ToInt32(digit.ToString(), 16);
			return (byte)(v * 17);
		}

		public static string ToHtmlStringRGB(Color color)
		{
			Color32 c = color;
			return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
		}

		public static string ToHtmlStringRGBA(Color color)
		{
			Color32 c = color;
			return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
		}
	}
}
