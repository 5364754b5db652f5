/*
 * Parses a text CMap into per-length code-space ranges, single-code CID mappings and CID ranges,
 * then uses them to split byte strings into codes and map each code to a CID. The constructor
 * scans trimmed lines. A row ending in one of several marker strings either pulls code-space
 * ranges from another named map or opens a section that is read until its end marker. Named maps
 * come through LoadByName and are cached by path, while embedded ones from LoadFromDocument are
 * parsed anew on each call. All three tables are indexed by code length in bytes minus one, and
 * LookupCid takes that length as its encoding argument.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.IG.Atoms;

internal sealed partial class CMap
{
	/// <summary>
	/// Path the map was loaded by, or empty for a map parsed from a font's embedded stream; Decode
	/// puts it in its messages and ToString starts with it.
	/// </summary>
	public readonly string SourceName;
	/// <summary>
	/// Index n holds the ranges for (n+1)-byte codes; lengths with no ranges keep an empty list, so
	/// the index still equals length minus one.
	/// </summary>
	public readonly List<List<CodeSpaceRange>> CodeSpaceRanges = new List<List<CodeSpaceRange>>();
	/// <summary>
	/// Exact code-to-CID pairs, one dictionary per code length; a repeated code keeps the last
	/// value parsed.
	/// </summary>
	public readonly List<Dictionary<int, int>> CharMappings = new List<Dictionary<int, int>>();
	/// <summary>
	/// CID ranges per code length, sorted by Low once parsing ends.
	/// </summary>
	public readonly List<List<CidRange>> CidRangeLists = new List<List<CidRange>>();
	/// <summary>
	/// Shared across threads under lock(Cache); holds only maps loaded by name.
	/// </summary>
	private static Dictionary<string, CMap> Cache = new Dictionary<string, CMap>();

	/// <summary>
	/// Builds all three tables in one pass over the text. Problems are appended to errors when it
	/// is non-null; with a null list none of the checks that report or skip rows run. In every
	/// section a code longer than ten bytes throws.
	/// </summary>
	private CMap(string cmapPath, string data, List<string> errors)
	{
		SourceName = cmapPath;
		StringSegment text = new StringSegment(data);
		Splitter lines = text.Split(new char[] { '\r', '\n' });
		IEnumerator<StringSegment> m = lines.GetEnumerator();
		while (m.MoveNext())
		{
			// Blank lines, inside or between sections, are skipped.
			StringSegment row = m.Current.Trim();
			if (row.agen == 0)
			{
				continue;
			}
			// Inherits code-space ranges from another map, named by the text after the row's first
			// character up to the first space. Only its code-space ranges are appended, at the
			// same length index, and the load recurses through LoadByName and its cache.
			if (row.EndsWith(StringTable.adwg(1990450100), StringComparisonMode.Ordinal))
			{
				CMap usedCMap = LoadByName((string)row.Slice(1, row.IndexOf(' ') - 1), errors);
				for (int y = 0; y < usedCMap.CodeSpaceRanges.Count; y++)
				{
					if (y > CodeSpaceRanges.Count - 1)
					{
						CodeSpaceRanges.Add(new List<CodeSpaceRange>());
					}

					foreach (CodeSpaceRange item in usedCMap.CodeSpaceRanges[y])
					{
						CodeSpaceRanges[y].Add(item);
					}
				}
			}
			else if (row.EndsWith(StringTable.adwg(1990450106), StringComparisonMode.Ordinal))
			{
				// Code-space section: each row holds two bracketed hex values, low then high, read
				// until the end marker.
				while (m.MoveNext())
				{
					row = m.Current.Trim();
					if (row.agen == 0)
					{
						continue;
					}
					if (row.EndsWith(StringTable.adwg(1990278087), StringComparisonMode.Ordinal))
					{
						break;
					}
					// Each search starts where the previous bracket was found, so the second pair
					// is taken from after the first closing bracket.
					int lowOpen = row.IndexOf('<', 0);
					int lowClose = row.IndexOf('>', lowOpen);
					int highOpen = row.IndexOf('<', lowClose);
					int highClose = row.IndexOf('>', highOpen);
					StringSegment low = row.Slice(lowOpen + 1, lowClose - lowOpen - 1);
					StringSegment high = row.Slice(highOpen + 1, highClose - highOpen - 1);
					// Low and high must have the same digit count, and it must be even and at
					// least two, because the digit count gives the code length.
					if (errors != null)
					{
						if (low.agen != high.agen)
						{
							errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990450144) + data + StringTable.adwg(1990450160) + low + StringTable.adwg(1990449675) + high + StringTable.adwg(1990449689));
						}
						else if (low.agen <= 1 || low.agen % 2 != 0)
						{
							errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990450144) + data + StringTable.adwg(1990450160) + low + StringTable.adwg(1990449675) + high + StringTable.adwg(1990449721));
						}
					}
					bool lowParsed = int.TryParse((string)low, NumberStyles.HexNumber, null, out int lowValue);
					bool highParsed = int.TryParse((string)high, NumberStyles.HexNumber, null, out int highValue);
					// Unparsable or reversed ranges are reported and skipped.
					if (errors != null)
					{
						if (!lowParsed || !highParsed)
						{
							errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990450144) + data + StringTable.adwg(1990449762) + low + StringTable.adwg(1990449675) + high + StringTable.adwg(1990449813));
							continue;
						}
						if (highValue < lowValue)
						{
							errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990450144) + data + StringTable.adwg(1990450160) + low + StringTable.adwg(1990449675) + high + StringTable.adwg(1990449822));
							continue;
						}
					}
					// Two hex digits per byte: <8140> has four digits, so byteCount is 2 and the
					// range goes to index 1.
					int byteCount = high.agen / 2;
					if (errors != null && byteCount > 4)
					{
						errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990449841) + data + StringTable.adwg(1990450160) + low + StringTable.adwg(1990449675) + high + StringTable.adwg(1990449862));
					}
					// More than four bytes is only reported; more than ten aborts the whole parse.
					if (byteCount > 10)
					{
						throw new ArgumentOutOfRangeException(StringTable.adwg(1990449901) + byteCount + StringTable.adwg(1990449414));
					}
					// Grows the outer list so that index byteCount - 1 exists.
					while (CodeSpaceRanges.Count < byteCount)
					{
						CodeSpaceRanges.Add(new List<CodeSpaceRange>());
					}
					CodeSpaceRanges[byteCount - 1].Add(new CodeSpaceRange(lowValue, highValue, byteCount));
				}
			}
			else if (row.EndsWith(StringTable.adwg(1990449433), StringComparisonMode.Ordinal))
			{
				// Single-code section: rows of a bracketed hex code followed by a decimal CID.
				while (m.MoveNext())
				{
					row = m.Current.Trim();
					if (row.agen == 0)
					{
						continue;
					}
					if (row.EndsWith(StringTable.adwg(1990449460), StringComparisonMode.Ordinal))
					{
						break;
					}
					int codeOpen = row.IndexOf('<', 0);
					int codeClose = row.IndexOf('>', codeOpen);
					StringSegment codeText = row.Slice(codeOpen + 1, codeClose - codeOpen - 1);
					// The CID is everything after the closing bracket, parsed as a decimal
					// integer.
					StringSegment cidText = row.Slice(codeClose + 1);
					bool codeParsed = int.TryParse((string)codeText, NumberStyles.HexNumber, null, out int codeValue);
					bool cidParsed = int.TryParse((string)cidText, NumberStyles.Integer, null, out int cidValue);
					if (errors != null && (!codeParsed || !cidParsed))
					{
						errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990450144) + data + StringTable.adwg(1990449477) + row + StringTable.adwg(1990642541));
						continue;
					}
					int byteCount = codeText.agen / 2;
					if (errors != null && byteCount > 4)
					{
						errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990449841) + data + StringTable.adwg(1990449516) + row + StringTable.adwg(1990449530));
					}
					if (byteCount > 10)
					{
						throw new ArgumentOutOfRangeException(StringTable.adwg(1990449901) + byteCount + StringTable.adwg(1990449414));
					}
					while (CharMappings.Count < byteCount)
					{
						CharMappings.Add(new Dictionary<int, int>());
					}
					// Indexer assignment, so a repeated code overwrites the earlier CID instead of
					// throwing.
					CharMappings[byteCount - 1][codeValue] = cidValue;
				}
			}
			else if (row.EndsWith(StringTable.adwg(1990449568), StringComparisonMode.Ordinal))
			{
				// Range section: bracketed low and high hex codes, followed by the decimal CID
				// given to low.
				while (m.MoveNext())
				{
					row = m.Current.Trim();
					if (row.agen == 0)
					{
						continue;
					}
					if (row.EndsWith(StringTable.adwg(1990449596), StringComparisonMode.Ordinal))
					{
						break;
					}
					int lowOpen = row.IndexOf('<', 0);
					int lowClose = row.IndexOf('>', lowOpen);
					int highOpen = row.IndexOf('<', lowClose);
					int highClose = row.IndexOf('>', highOpen);
					StringSegment low = row.Slice(lowOpen + 1, lowClose - lowOpen - 1);
					StringSegment high = row.Slice(highOpen + 1, highClose - highOpen - 1);
					StringSegment cidText = row.Slice(highClose + 1);
					bool lowParsed = int.TryParse((string)low, NumberStyles.HexNumber, null, out int lowValue);
					bool highParsed = int.TryParse((string)high, NumberStyles.HexNumber, null, out int highValue);
					int.TryParse((string)cidText, NumberStyles.Integer, null, out int cidValue);
					if (errors != null && (!lowParsed || !highParsed || !highParsed))
					{
						errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990450144) + data + StringTable.adwg(1990449614) + row + StringTable.adwg(1990642541));
						continue;
					}
					// The length comes from low; a high with a different digit count is only
					// reported.
					int byteCount = low.agen / 2;
					if (errors != null && byteCount > 4)
					{
						errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990449841) + data + StringTable.adwg(1990449654) + row + StringTable.adwg(1990449530));
					}
					if (errors != null && low.agen != high.agen)
					{
						errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990449841) + data + StringTable.adwg(1990449654) + row + StringTable.adwg(1990449165));
					}
					if (byteCount > 10)
					{
						throw new ArgumentOutOfRangeException(StringTable.adwg(1990449901) + byteCount + StringTable.adwg(1990449414));
					}
					while (CidRangeLists.Count < byteCount)
					{
						CidRangeLists.Add(new List<CidRange>());
					}
					CidRangeLists[byteCount - 1].Add(new CidRange(lowValue, highValue, cidValue));
				}
			}
		}
		// LookupCid's search relies on this sort by Low, which runs even when errors is null.
		for (int i = 0; i < CidRangeLists.Count; i++)
		{
			List<CidRange> list = CidRangeLists[i];
			list.Sort((CidRange first, CidRange second) => first.Low.CompareTo(second.Low));

			if (errors == null)
			{
				continue;
			}
			// Neighbours overlap when one's High reaches the next Low: <0000>-<0010> followed by
			// <0010>-<0020> share 0x10, and that is reported.
			for (int j = 0; j < list.Count - 1; j++)
			{
				int start = list[j].High;
				int start2 = list[j + 1].Low;
				if (start >= start2)
				{
					errors.Add(StringTable.adwg(1990450140) + cmapPath + StringTable.adwg(1990450144) + data + StringTable.adwg(1990449205) + start + StringTable.adwg(1990449236) + start2 + StringTable.adwg(1990523426));
				}
			}
		}
	}

	/// <summary>
	/// A name value in the font's entry is resolved through LoadByName and the cache. Otherwise the
	/// entry is cast to a content stream, its bytes are decoded as ASCII and parsed uncached with
	/// an empty SourceName. The first qke call, given a null buffer, supplies the array size, and
	/// the second fills the array.
	/// </summary>
	public static CMap LoadFromDocument(FontObject font, List<string> errors)
	{
		Atom name = Atom.albi(font.amuj, StringTable.adwg(1990482910));
		NameAtom nameAtom = font.nxd(name) as NameAtom;
		if (nameAtom != null)
		{
			return LoadByName(nameAtom.Text, errors);
		}
		ContentStream stream = (ContentStream)font.nxf(name);
		byte[] array = new byte[stream.qke(null, 0, int.MaxValue)];
		stream.qke(array, 0, int.MaxValue);
		return new CMap(string.Empty, Encoding.ASCII.GetString(array), errors);
	}

	/// <summary>
	/// Returns the cached map for path, or else parses the bytes read by
	/// LicenseSettings.ReadLicenseBlob and throws when that returns null. The lock is released
	/// while parsing, so concurrent callers can each parse the same path and the last one stored
	/// wins. errors only receives messages from a call that actually parses.
	/// </summary>
	public static CMap LoadByName(string path, List<string> errors)
	{
		CMap value = null;
		lock (Cache)
		{
			Cache.TryGetValue(path, out value);
			if (value != null)
			{
				return value;
			}
		}
		byte[] array = LicenseSettings.ReadLicenseBlob(path, StringTable.adwg(1990497018));
		if (array == null)
		{
			throw new Exception(StringTable.adwg(1990449240) + path + StringTable.adwg(1990642541));
		}
		value = new CMap(path, Encoding.ASCII.GetString(array), errors);
		lock (Cache)
		{
			Cache[path] = value;
			return value;
		}
	}

	/// <summary>
	/// Source name followed by every code-space range, shortest codes first, each preceded by a
	/// space.
	/// </summary>
	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(SourceName);
		foreach (List<CodeSpaceRange> item in CodeSpaceRanges)
		{
			foreach (CodeSpaceRange item2 in item)
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(item2.ToString());
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Grows a candidate code one byte at a time and tests it against the ranges for that length;
	/// the first length that matches wins. codes receives each code, and widths, when not null,
	/// receives its byte count. Returns the last problem message, or null when there was none.
	/// </summary>
	public string Decode(byte[] buf, List<int> codes, List<int> widths)
	{
		string text = null;
		for (int i = 0; i < buf.Length; i++)
		{
			int code = 0;
			int length = 0;
			int j;
			for (j = 0; j < CodeSpaceRanges.Count; j++)
			{
				int index = i + j;
				// Running out of bytes mid-code records a message and drops the partial code; the
				// outer loop then resumes at the next byte.
				if (index >= buf.Length)
				{
					text = StringTable.adwg(1990450140) + SourceName + StringTable.adwg(1990449274) + code.ToString(StringTable.adwg(1990499589)) + StringTable.adwg(1990449304);
					break;
				}
				// Big-endian accumulation: bytes 0x81 0x40 give 0x81 at j = 0 and 0x8140 at j = 1.
				code = (code << 8) | buf[index];
				length++;
				bool found = false;
				List<CodeSpaceRange> list = CodeSpaceRanges[j];
				for (int k = 0; k < list.Count; k++)
				{
					CodeSpaceRange range = list[k];
					found = range.Matches(code);
					if (found)
					{
						break;
					}
				}
				// With no match even at the longest length, a message is recorded and the longest
				// code is still emitted, so decoding goes on.
				if (!found && j == CodeSpaceRanges.Count - 1)
				{
					text = StringTable.adwg(1990450140) + SourceName + StringTable.adwg(1990449329) + code.ToString(StringTable.adwg(1990499589)) + StringTable.adwg(1990449345);
					found = true;
				}
				if (found)
				{
					codes.Add(code);
					// Skips the extra bytes this code used; the outer loop adds the final 1.
					i += j;
					widths?.Add(length);
					break;
				}
			}
		}
		return text;
	}

	/// <summary>
	/// encoding is the code length in bytes and must be at least 1. Exact mappings are tried first,
	/// then the sorted ranges; 0 is returned when neither covers the code.
	/// </summary>
	public int LookupCid(int code, int encoding)
	{
		if (encoding < 1)
		{
			throw new ArgumentException(StringTable.adwg(1990449387));
		}
		if (encoding <= CharMappings.Count && CharMappings[encoding - 1].TryGetValue(code, out var value))
		{
			return value;
		}
		if (encoding <= CidRangeLists.Count)
		{
			List<CidRange> list = CidRangeLists[encoding - 1];
			// Searches by High, which gives the same order as the sort by Low for ranges that
			// don't overlap. A negative result is complemented to an index, and Contains below
			// rejects a candidate that doesn't cover the code.
			int index = NumberParser.gdd(list, new CidRange(code, code, 0), (CidRange a, CidRange b) => a.High.CompareTo(b.High));
			if (index < 0)
			{
				index = ~index;
			}
			if (index >= list.Count)
			{
				return 0;
			}
			CidRange range = list[index];
			if (!range.Contains(code))
			{
				return 0;
			}
			// Offset into the range: <0020>-<007E> with CID 1 maps code 0x41 to 1 + 65 - 32 = 34.
			return range.Cid + code - range.Low;
		}
		return 0;
	}
}
