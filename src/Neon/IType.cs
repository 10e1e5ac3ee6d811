/*
 * Static conversion helpers and a chainable string builder. They convert integer lists to and from
 * separated text, format dates and timers, and pack four 0–1 floats into one int and back. They
 * also convert between RGB and HSV, handle hex, Base16 and Base64, and build A/B coordinate
 * labels. ARGBHFromHSVH chains FloatFromInt, RGBFromHSV, IntFromFloat and HexFromInt. SBuild
 * copies share one StringBuilder, so chained Adds all write to the same buffer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Neon
{
	[Serializable]
	public struct HexColor
	{
		public string c;
		/// <summary>
		/// The two implicit conversions let a HexColor stand in for a string and a string for a
		/// HexColor.
		/// </summary>
		static public implicit operator HexColor(string i)
		{
			return new HexColor { c = i };
		}
		static public implicit operator string(HexColor i)
		{
			return i.c;
		}
	}

	public static class IType
	{
        public static string NullString( int i)
		{
			// Zero renders as empty text: 0 gives "" and 5 gives "5".
			return i == 0 ? string.Empty : i.ToString();
		}
		public static List<int> ToList(string text, char sep = ',')
		{
			int value = 0;
			string[] snums = text.Split(sep);
			List<int> ilist = new List<int>();
			for (int i = 0; i < snums.Length; i++)
			{
				// Pieces that do not parse are dropped: "1,x,3" gives [1,3].
				if (int.TryParse(snums[i], out value))
				{
					ilist.Add(value);
				}
			}
			return ilist;
		}

		public static int[] ToArray(string text, char sep = ',')
		{
			string[] snums = text.Split(sep);
			int[] ilist = new int[snums.Length];
			for (int i = 0; i < snums.Length; i++)
			{
				// A failed parse leaves 0 in that slot, so positions are kept: "1,x,3" gives
				// [1,0,3].
				int.TryParse(snums[i], out ilist[i]);
			}
			return ilist;
		}
		public static string ToString(List<int> list)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < list.Count; i++)
			{
				// A comma is written before every item except the first: [1,2,3] gives "1,2,3".
				sb.AppendFormat(sb.Length == 0 ? "{0}" : ",{0}", list[i].ToString());
			}
			return sb.ToString();
		}
		public static string ToString(int[] ary)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < ary.Length; i++)
			{
				sb.AppendFormat(sb.Length == 0 ? "{0}" : ",{0}", ary[i].ToString());
			}
			return sb.ToString();
		}

		public static string ToStringA(params int[] ary)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < ary.Length; i++)
			{
				sb.AppendFormat(sb.Length == 0 ? "{0}" : ",{0}", ary[i].ToString());
			}
			return sb.ToString();
		}

		public static string ToString(float f)
		{
			return string.Format("{0}", f);
		}

		/// <summary>
		/// DateTime has its own parameterless ToString, and C# prefers instance methods, so
		/// time.ToString() never reaches this; call IType.ToString(time) instead.
		/// </summary>
		public static string ToString(this DateTime time)
		{
			return time.ToString("yyyy/MM/dd HH:mm:ss");
		}
		public static string ToStringUTC(this DateTime time)
		{
			return time.ToUniversalTime().ToString("yyyy/MM/dd HH:mm:ss") + "Z";
		}
		public static string ToStringTT(this DateTime time)
		{
			return time.ToString("h:mm:ss tt");
		}
		public static string ToStringDS(this DateTime time)
		{
			return time.ToString("yyyy-MM-ddTHH:mm:ss");
		}
		public static string ToStringY2(this DateTime time)
		{
			return time.ToString("yy/MM/dd HH:mm:ss");
		}
		public static string ToStringMD(this DateTime time)
		{
			return time.ToString("MM/dd HH:mm:ss");
		}
		public static string ToNumberString(int num)
		{
			if (num == 0) return "0";
			// The custom format prints nothing for zero, hence the early return. 1234567 gives
			// 1,234,567 with the current culture's group separator.
			return num.ToString("###,###,###,###");
		}
		public static string ToTimerString(int second)
		{
			// 125 gives "02:05". Minutes are not capped, so 6000 gives "100:00".
			int min = second / 60;
			int sec = second % 60;
			return string.Format("{0:00}:{1:00}", min, sec);
		}
		public static string ToTimerString2(int second)
		{
			int min = second / 60;
			int sec = second % 60;
			// The minutes are not padded here: 125 gives "2:05".
			return string.Format("{0}:{1:00}", min, sec);
		}
		public static DateTime ToDateTimeSafe(string data)
		{
			// Only the exact empty string maps to the default date. Null or malformed text goes on
			// to DateTime.Parse, which throws.
			if (data == string.Empty)
			{
				return default(DateTime);
			}
			return DateTime.Parse(data);
		}

		public static int IntFromFloat(float a, float b, float c, float d = 0)
		{
			int ia = (int)(a * 255.0f);
			int ib = (int)(b * 255.0f);
			int ic = (int)(c * 255.0f);
			int id = (int)(d * 255.0f);
			// Each channel is scaled from 0–1 to 0–255 and truncated, with a in the top byte.
			// (1,0,0,0) gives 0xFF000000, which is negative as an int.
			return (ia << 24) | (ib << 16) | (ic << 8) | (id << 0);
		}
		public static float[] FloatFromInt(int n)
		{
			// Reverses IntFromFloat up to truncation: 0xFF000000 gives [1,0,0,0]. The 0xFF mask
			// removes the sign bits that the shift brings in.
			float a = ((float)(((n) >> 24) & 0xFF) / 255.00f);
			float b = ((float)(((n) >> 16) & 0xFF) / 255.00f);
			float c = ((float)(((n) >> 8) & 0xFF) / 255.00f);
			float d = ((float)(((n) >> 0) & 0xFF) / 255.00f);
			return new float[] { a, b, c, d };
		}


		public static string HexFromInt(int n)
		{
			return string.Format("{0:X8}", n);
		}
		public static int IntFromHex(string text)
		{
			int ret;
		    // Invalid text returns 0, because TryParse sets its out value to 0 when it fails.
		    int.TryParse(text, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out ret);
			return ret;
		}

		// h: hue 0.0~1.0, s : saturation 0.0~1.0, v : value 0.0~1.0
		// r: 0.0~1.0 , g : 0.0~1.0, b : 0.0~1.0
		public static float[] HSVFromRGB(float _r, float _g, float _b)
		{
			float min = _r < _g ? _r : _g;
			min = min < _b ? min : _b;
			float max = _r > _g ? _r : _g;
			max = max > _b ? max : _b;

			float _v = max;
			float delta = max - min;
			// Black and pure greys return hue and saturation 0.
			if (max <= 0 || delta <= 0)
			{
				return new float[] { 0, 0, _v };
			}

			// Example: (1, 0.5, 0) gives max 1, delta 1, s 1, and h = 0.5/6 ≈ 0.083.
			float _s = delta / max;
			float _h;

			if (_r >= max)                           // > is bogus, just keeps compilor happy
			{
				_h = (_g - _b) / delta;        // between yellow & magenta
			}
			else if (_g >= max)
			{
				_h = 2 + (_b - _r) / delta;  // between cyan & yellow
			}
			else
			{
				_h = 4 + (_r - _g) / delta;  // between magenta & cyan
			}

			_h /= 6;  // convert to 0~1

			// Red-led colours with b > g give a negative hue: (1, 0, 0.5) gives -0.5/6, which
			// wraps to about 0.917.
			if (_h < 0)
			{
				_h += 1;  // Hue 
			}

			return new float[] { _h, _s, _v };
		}

		public static float[] RGBFromHSV(float _h, float _s, float _v)
		{
			// H is given from 0 to 1. S and V are given from 0 to 1.

			float _r;
			float _g;
			float _b;
			if (_s <= 0)
			{
				// HSV values = 0 ¡æ 1
				_r = _v;
				_g = _v;
				_b = _v;
				return new float[] { _r, _g, _b };
			}

			float H = _h * 6;
			// The integer part selects a sector of the hue wheel. For h 0.25, s 1, v 1: H 1.5,
			// sector 1, var_1 0, var_2 0.5, so the result is (0.5, 1, 0). Sector 5, and any value
			// outside 0–4, takes the else branch.
			long var_i = (long)H;
			float var_1 = _v * (1 - _s);
			float var_2 = _v * (1 - _s * (H - var_i));
			float var_3 = _v * (1 - _s * (1 - (H - var_i)));

			if (var_i >= 0 && var_i <= 4)
			{
				switch (var_i)
				{
					case 0:
						_r = _v; _g = var_3; _b = var_1;
						break;
					case 1:
						_r = var_2; _g = _v; _b = var_1;
						break;
					case 2:
						_r = var_1; _g = _v; _b = var_3;
						break;
					case 3:
						_r = var_1; _g = var_2; _b = _v;
						break;
					case 4:
						_r = var_3; _g = var_1; _b = _v;
						break;
					default:
						_r = _v; _g = var_1; _b = var_2;
						break;
				}
			}
			else
			{
				_r = _v; _g = var_1; _b = var_2;
			}
			return new float[] { _r, _g, _b };
		}
		public static string ARGBHFromHSVH(string hsvhex)
		{
			// convert HSV Color hex to ARGB color hex.
			if (hsvhex == null || hsvhex.Length < 6)
			{
				// Null or input shorter than six digits gives opaque black, "FF000000".
				return HexFromInt(IntFromFloat(1, 0, 0, 0));
			}
			// The top byte becomes hue, the next two saturation and value, and the low byte is
			// ignored. With exactly six digits the top byte is 0, so hue is 0. Text that is not
			// hex throws from int.Parse.
			float[] hsv = FloatFromInt(int.Parse(hsvhex, NumberStyles.HexNumber));
			float[] rgb = RGBFromHSV(hsv[0], hsv[1], hsv[2]);
			// Alpha is fixed at 1, so the result always starts with "FF".
			return HexFromInt(IntFromFloat(1, rgb[0], rgb[1], rgb[2]));
		}

		public static string ToBase16(byte[] data)
		{
			// Bytes are written as hyphen-separated pairs: {0x0A, 0xFF} gives "0A-FF".
			return BitConverter.ToString(data);
		}
		public static string ToBase16(string text)
		{
			return BitConverter.ToString(Encoding.UTF8.GetBytes(text));
		}

		public static string ToBase64(int n)
		{
			// BitConverter uses the machine's byte order, so FromBase64 must run on a machine with
			// the same endianness to read the value back.
			return Convert.ToBase64String(BitConverter.GetBytes(n));
		}

		public static int FromBase64(string t)
		{
			return BitConverter.ToInt32(Convert.FromBase64String(t), 0);
		}

		public static string ParseTag(string text, string brace)
		{
			int li = -1;
			int ri = -1;
			for (int i = 0; i < text.Length; i++)
			{
				// The last occurrence of each brace character wins: "a[b]c[d]" gives "d", and
				// "]x[" gives empty. brace needs at least two characters.
				if (text[i] == brace[0])
				{
					li = i;
				}
				if (text[i] == brace[1])
				{
					ri = i;
				}
			}
			if (li == -1 || ri == -1 || (ri - li) < 1)
			{
				return string.Empty;
			}
			return text.Substring(li + 1, ri - li - 1);
		}

		public static string Loc(int X)
		{
			// Positive numbers get prefix A and negative ones B plus the magnitude: 3 gives A3, -2
			// gives B2 and 0 gives "0". So StagePos(3,-2) is "A3-B2".
			if (X > 0)
			{
				return "A" + X.ToString();
			}
			else if (X < 0)
			{
				return "B" + (-X).ToString();
			}
			return "0";
		}

		public static string StagePos(int x, int y)
		{
			return Loc(x) + "-" + Loc(y);
		}

		public static string Sector(int su, int sv)
		{
			return Loc(su) + ":" + Loc(sv);
		}
	} //class end

	public struct SBuild
	{
		public StringBuilder sb;
		public static SBuild New()
		{
			// A default SBuild has a null sb, so New must be used before any Add.
			SBuild r;
			r.sb = new StringBuilder();
			return r;
		}
		public static implicit operator string(SBuild s)
		{
			return s.sb.ToString();
		}
		public SBuild Add(string fmt, params object[] pa)
		{
			sb.AppendFormat(fmt, pa);
			// Returns a struct copy that holds the same StringBuilder reference, so chained calls
			// and the original all see the appended text.
			return this;
		}
		public SBuild AddLine(string fmt, params object[] pa)
		{
			sb.AppendFormat(fmt, pa);
			sb.AppendLine();
			return this;
		}
		public SBuild AddLine()
		{
			sb.AppendLine();
			return this;
		}
		public override string ToString()
		{
			return sb.ToString();
		}
	}
}
