/*
 * Builds the text of a character map for the characters in a string, mapping each code either to a
 * glyph value from glyphMap or to a Unicode string from unicodeMap. Distinct characters are sorted
 * and grouped into ranges where both the codes and the mapped values run consecutively, and every
 * leftover goes into a list of single mappings. Ranges are then split so none crosses a change of
 * high byte, and the result is written as fixed header lines, a codespace from lowest to highest
 * code, range blocks and one block of singles.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class CharMapBuilder
{
	public CharMapBuilder()
	{
	}

	public static StringBuilder BuildCMap(string text, IDictionary<char, char> glyphMap, IDictionary<char, string> unicodeMap, bool singleByte)
	{
		List<char> chars = new List<char>(new HashSet<char>(text));
		// An empty string still yields one code, '\0', so the codespace line has bounds.
		if (chars.Count == 0)
			chars.Add('\0');
		else
			chars.Sort();

		List<char> singles = new List<char>();
		List<CharRange> ranges = new List<CharRange>();
		foreach (char c in chars)
		{
			// The list is sorted, so once a code above 255 appears in single-byte mode every later
			// code is larger and is dropped too.
			if (singleByte && c > 255)
				break;
			if (unicodeMap.ContainsKey(c))
			{
				singles.Add(c);
				continue;
			}
			char mapped;
			glyphMap.TryGetValue(c, out mapped);
			CharRange last = ranges.Count > 0 ? ranges[ranges.Count - 1] : null;
			if (last != null && last.Start + last.Count == c && last.MappedStart + last.Count == mapped)
			{
				last.Count++;
			}
			else if (last != null && last.Count == 1)
			{
				// A one-code range that cannot grow is moved to singles and its object reused:
				// with a→10 then c→30, a goes to singles and the range restarts at c.
				singles.Add(last.Start);
				last.Start = c;
				last.MappedStart = mapped;
			}
			else
			{
				ranges.Add(new CharRange(c, mapped));
			}
		}

		CharRange tail = ranges.Count > 0 ? ranges[ranges.Count - 1] : null;
		if (tail != null && tail.Count == 1)
		{
			singles.Add(tail.Start);
			ranges.RemoveAt(ranges.Count - 1);
		}

		for (int r = 0; r < ranges.Count; r++)
		{
			CharRange range = ranges[r];
			int end = range.Start + range.Count - 1;
			// Example: Start 0x01FE with Count 4 ends at 0x0201; the high bytes differ, so
			// firstCount is 2, giving 0x01FE–0x01FF and 0x0200–0x0201.
			if (range.Start >> 8 == end >> 8)
				continue;
			int firstCount = 256 - (range.Start & 255);
			CharRange first = new CharRange(range.Start, range.MappedStart, firstCount);
			CharRange second = new CharRange((char)(range.Start + firstCount), (char)(range.MappedStart + firstCount), range.Count - firstCount);
			if (first.Count == 1)
				singles.Add(first.Start);
			if (second.Count == 1)
				singles.Add(second.Start);
			// Decrementing r makes the loop examine the replaced slot again, and after an insert
			// the next pass reaches the second part, so a long range keeps splitting.
			if (first.Count == 1 && second.Count == 1)
			{
				ranges.RemoveAt(r--);
			}
			else if (first.Count == 1 || second.Count == 1)
			{
				ranges[r--] = first.Count != 1 ? first : second;
			}
			else
			{
				ranges[r] = first;
				ranges.Insert(r + 1, second);
			}
		}
		singles.Sort();

		StringBuilder sb = new StringBuilder(ManifestStrings.ResolveString(-42216043));
		sb.AppendLine();
		sb.AppendLine(ManifestStrings.ResolveString(-42216000));
		sb.AppendLine(ManifestStrings.ResolveString(-42215980));
		sb.AppendLine(ManifestStrings.ResolveString(-42227164));
		sb.AppendLine(ManifestStrings.ResolveString(-42227191));
		sb.AppendLine(ManifestStrings.ResolveString(-42227180));
		sb.AppendLine(ManifestStrings.ResolveString(-42227133));
		sb.AppendLine(ManifestStrings.ResolveString(-42227013));
		sb.AppendLine(ManifestStrings.ResolveString(-42227059));
		AppendHex(sb, chars[0], singleByte);
		sb.Append(' ');
		AppendHex(sb, chars[chars.Count - 1], singleByte);
		sb.AppendLine();
		sb.AppendLine(ManifestStrings.ResolveString(-42226967));

		// Ranges are written in blocks of at most 100, each preceded by its count.
		for (int offset = 0; offset < ranges.Count; )
		{
			int blockSize = System.Math.Min(ranges.Count - offset, 100);
			sb.Append(blockSize.ToString());
			sb.AppendLine(ManifestStrings.ResolveString(-42226959));
			for (int k = 0; k < blockSize; k++)
			{
				CharRange range = ranges[offset + k];
				AppendHex(sb, range.Start, singleByte);
				sb.Append(' ');
				AppendHex(sb, range.Start + range.Count - 1, singleByte);
				sb.Append(' ');
				char mapped;
				glyphMap.TryGetValue(range.Start, out mapped);
				AppendHex(sb, mapped, false);
				sb.AppendLine();
			}
			sb.AppendLine(ManifestStrings.ResolveString(-42227003));
			offset += blockSize;
		}

		sb.Append(singles.Count.ToString());
		sb.AppendLine(ManifestStrings.ResolveString(-42226902));
		foreach (char c in singles)
		{
			AppendHex(sb, c, singleByte);
			sb.Append(' ');
			string unicode;
			if (unicodeMap.TryGetValue(c, out unicode))
			{
				AppendHex(sb, unicode);
			}
			else
			{
				char mapped;
				glyphMap.TryGetValue(c, out mapped);
				AppendHex(sb, mapped, false);
			}
			sb.AppendLine();
		}
		sb.AppendLine(ManifestStrings.ResolveString(-42226887));
		sb.AppendLine(ManifestStrings.ResolveString(-42226935));
		sb.AppendLine(ManifestStrings.ResolveString(-42226917));
		sb.AppendLine(ManifestStrings.ResolveString(-42219929));
		sb.AppendLine(ManifestStrings.ResolveString(-42219929));
		return sb;
	}

	private static void AppendHex(StringBuilder sb, int value, bool singleByte)
	{
		sb.Append('<');
		if (singleByte)
			sb.Append(value.ToString(ManifestStrings.ResolveString(-42046938)));
		else
			sb.Append(value.ToString(ManifestStrings.ResolveString(-42243656)));
		sb.Append('>');
	}

	private static void AppendHex(StringBuilder sb, string value)
	{
		sb.Append('<');
		foreach (char c in value)
		{
			int code = c;
			sb.Append(code.ToString(ManifestStrings.ResolveString(-42243656)));
		}
		sb.Append('>');
	}

	private sealed class CharRange
	{
		public char Start;
		public char MappedStart;
		public int Count;

		private CharRange()
		{
		}

		public CharRange(char start, char mappedStart) : this(start, mappedStart, 1)
		{
		}

		public CharRange(char start, char mappedStart, int count)
		{
			Start = start;
			MappedStart = mappedStart;
			Count = count;
		}
	}
}
