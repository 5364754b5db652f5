/*
 * Provides small shared helpers for packing four-character codes, comparing strings and sequences,
 * rounding, and generating name-based GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

internal static class MiscUtil
{
	/// <summary>
	/// Packs the first four chars into one int with the first char in the top byte; for example,
	/// "ABCD" gives 0x41424344. Shorter strings throw, and any extra chars are ignored.
	/// </summary>
	internal static int PackFourCc(string code)
	{
		return (code[0] << 24) | (code[1] << 16) | (code[2] << 8) | code[3];
	}

	internal static bool EqualsIgnoreCase(string first, string second)
	{
		return string.Compare(first, second, ignoreCase: true, CultureInfo.InvariantCulture) == 0;
	}

	/// <summary>
	/// Math.Round defaults to banker's rounding, so 2.5 gives 2 and 3.5 gives 4.
	/// </summary>
	internal static int RoundToInt(double value)
	{
		return (int)Math.Round(value, 0);
	}

	internal static long RoundToLong(double value)
	{
		return (long)Math.Round(value, 0);
	}

	/// <summary>
	/// The same space and name always give the same Guid. The SHA-1 hash of the UTF-8 text of the
	/// space's string form followed by the name is cut to 16 bytes. Then the high nibble of byte 6
	/// is set to 5 and the top two bits of byte 8 are set to binary 10.
	/// </summary>
	public static Guid CreateNameBasedGuid(Guid space, string name)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(space.ToString() + name);
		byte[] array = new SHA1CryptoServiceProvider().ComputeHash(bytes);
		Array.Resize(ref array, 16);
		array[6] &= 15;
		array[6] |= 80;
		array[8] &= 63;
		array[8] |= 128;
		return new Guid(array);
	}

	/// <summary>
	/// Two nulls are equal and one null is not; otherwise the elements are compared pairwise with
	/// Equals after the lengths match.
	/// </summary>
	public static bool ArraysEqual<T>(T[] first, T[] second) where T : struct
	{
		if (first == null && second == null)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (!first[i].Equals(second[i]))
			{
				return false;
			}
		}
		return true;
	}

	public static bool ListsEqual<T>(IList<T> first, IList<T> second) where T : struct
	{
		if (first == null && second == null)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.Count != second.Count)
		{
			return false;
		}
		for (int i = 0; i < first.Count; i++)
		{
			if (!first[i].Equals(second[i]))
			{
				return false;
			}
		}
		return true;
	}
}
