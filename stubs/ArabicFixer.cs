// Stand-in for the Arabic text library (ArabicSupport.ArabicFixer): a small replacement that
// gives each Arabic/Persian letter its joined presentation form and puts every line in display
// order for a left-to-right renderer.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		// Letter, its isolated form, and how many forms follow it in the order isolated, final,
		// initial, medial: 1 = joins to neither side, 2 = joins only to the right, 4 = both.
		static readonly int[,] letters = {
			{ 0x0621, 0xFE80, 1 }, { 0x0622, 0xFE81, 2 }, { 0x0623, 0xFE83, 2 }, { 0x0624, 0xFE85, 2 },
			{ 0x0625, 0xFE87, 2 }, { 0x0626, 0xFE89, 4 }, { 0x0627, 0xFE8D, 2 }, { 0x0628, 0xFE8F, 4 },
			{ 0x0629, 0xFE93, 2 }, { 0x062A, 0xFE95, 4 }, { 0x062B, 0xFE99, 4 }, { 0x062C, 0xFE9D, 4 },
			{ 0x062D, 0xFEA1, 4 }, { 0x062E, 0xFEA5, 4 }, { 0x062F, 0xFEA9, 2 }, { 0x0630, 0xFEAB, 2 },
			{ 0x0631, 0xFEAD, 2 }, { 0x0632, 0xFEAF, 2 }, { 0x0633, 0xFEB1, 4 }, { 0x0634, 0xFEB5, 4 },
			{ 0x0635, 0xFEB9, 4 }, { 0x0636, 0xFEBD, 4 }, { 0x0637, 0xFEC1, 4 }, { 0x0638, 0xFEC5, 4 },
			{ 0x0639, 0xFEC9, 4 }, { 0x063A, 0xFECD, 4 }, { 0x0641, 0xFED1, 4 }, { 0x0642, 0xFED5, 4 },
			{ 0x0643, 0xFED9, 4 }, { 0x0644, 0xFEDD, 4 }, { 0x0645, 0xFEE1, 4 }, { 0x0646, 0xFEE5, 4 },
			{ 0x0647, 0xFEE9, 4 }, { 0x0648, 0xFEED, 2 }, { 0x0649, 0xFEEF, 2 }, { 0x064A, 0xFEF1, 4 },
			// Persian letters (Arabic Presentation Forms-A)
			{ 0x067E, 0xFB56, 4 }, { 0x0686, 0xFB7A, 4 }, { 0x0698, 0xFB8A, 2 }, { 0x06A9, 0xFB8E, 4 },
			{ 0x06AF, 0xFB92, 4 }, { 0x06CC, 0xFBFC, 4 },
		};

		// Alef after lam makes one ligature (isolated form; the final form follows it).
		static readonly Dictionary<char, char> lamAlef = new Dictionary<char, char> {
			{ '\u0622', '\uFEF5' }, { '\u0623', '\uFEF7' }, { '\u0625', '\uFEF9' }, { '\u0627', '\uFEFB' },
		};

		static readonly Dictionary<char, int> index = BuildIndex();

		static Dictionary<char, int> BuildIndex()
		{
			var result = new Dictionary<char, int>();
			for (int i = 0; i < letters.GetLength(0); i++)
				result[(char)letters[i, 0]] = i;
			return result;
		}

		public static string Fix(string text, bool showTashkeel, bool useHinduNumbers)
		{
			if (string.IsNullOrEmpty(text) || !HasArabicLetter(text))
				return text;

			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				bool cr = line.EndsWith("\r");
				if (cr)
					line = line.Substring(0, line.Length - 1);
				lines[i] = Reorder(Shape(line, showTashkeel, useHinduNumbers)) + (cr ? "\r" : "");
			}
			return string.Join("\n", lines);
		}

		static bool HasArabicLetter(string text)
		{
			foreach (char c in text)
				if (index.ContainsKey(c))
					return true;
			return false;
		}

		static bool IsTashkeel(char c)
		{
			return c >= '\u064B' && c <= '\u0652';
		}

		// How many forms the letter has (0 when it is not a letter of the table); the tatweel
		// joins on both sides.
		static int Forms(char c)
		{
			if (c == '\u0640')
				return 4;
			int i;
			return index.TryGetValue(c, out i) ? letters[i, 2] : 0;
		}

		// The nearest letter before (step -1) or after (step 1) position i, skipping harakat.
		static char Neighbour(string s, int i, int step)
		{
			for (i += step; i >= 0 && i < s.Length; i += step)
				if (!IsTashkeel(s[i]))
					return s[i];
			return '\0';
		}

		// Logical order in, logical order out: letters become presentation forms.
		static string Shape(string line, bool showTashkeel, bool useHinduNumbers)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (IsTashkeel(c))
				{
					if (showTashkeel)
						sb.Append(c);
					continue;
				}
				if (useHinduNumbers && c >= '0' && c <= '9')
				{
					sb.Append((char)('\u0660' + (c - '0')));
					continue;
				}
				int k;
				if (!index.TryGetValue(c, out k))
				{
					sb.Append(c);
					continue;
				}
				bool joinsBefore = Forms(Neighbour(line, i, -1)) == 4;
				char next = Neighbour(line, i, 1);
				if (c == '\u0644' && lamAlef.ContainsKey(next))
				{
					sb.Append((char)(lamAlef[next] + (joinsBefore ? 1 : 0)));
					// The alef is part of the ligature; its harakat follow it.
					while (line[++i] != next)
						if (showTashkeel)
							sb.Append(line[i]);
					continue;
				}
				int forms = letters[k, 2];
				bool joinsAfter = forms == 4 && Forms(next) >= 2;
				if (forms == 1)
					joinsBefore = false;
				int form = joinsBefore ? (joinsAfter ? 3 : 1) : (joinsAfter ? 2 : 0);
				sb.Append((char)(letters[k, 1] + form));
			}
			return sb.ToString();
		}

		// Left to right: Latin letters and digits (any script's digits).
		static bool IsLeftToRight(char c)
		{
			if (char.IsDigit(c))
				return true;
			bool arabic = (c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
			return char.IsLetter(c) && !arabic;
		}

		static bool IsNeutral(char c)
		{
			return !IsLeftToRight(c) && !char.IsLetter(c) && !(c >= '\u0600' && c <= '\u06FF');
		}

		static char Mirror(char c)
		{
			const string pairs = "()[]{}<>";
			int p = pairs.IndexOf(c);
			return p < 0 ? c : pairs[p ^ 1];
		}

		// Display order: the line reversed, but each run of left-to-right text (with the spaces
		// and punctuation between its words) kept in its own order, and harakat kept after
		// their letter.
		static string Reorder(string line)
		{
			var pieces = new List<string>();
			int i = 0;
			while (i < line.Length)
			{
				int end = i + 1;
				if (IsLeftToRight(line[i]))
				{
					for (int j = end; j < line.Length && (IsLeftToRight(line[j]) || IsNeutral(line[j])); j++)
						if (IsLeftToRight(line[j]))
							end = j + 1;
					pieces.Add(line.Substring(i, end - i));
				}
				else
				{
					while (end < line.Length && IsTashkeel(line[end]))
						end++;
					pieces.Add(Mirror(line[i]) + line.Substring(i + 1, end - i - 1));
				}
				i = end;
			}
			pieces.Reverse();
			return string.Concat(pieces);
		}
	}
}
