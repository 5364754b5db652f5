/*
 * Static helpers for key packing, case-insensitive comparison, rounding, name-based GUIDs and
 * element-wise equality of arrays and lists.
 */
using System;
using System.Collections.Generic;

internal static class GeneralUtilities
{
	/// <summary>
	/// Places the first four characters into one byte position each, highest first, so "ABCD" gives
	/// 0x41424344; a key of fewer than four characters throws.
	/// </summary>
	internal static int PackFourCharKey(string key)
	{
		return (key[0] << 24) | (key[1] << 16) | (key[2] << 8) | key[3];
	}

	internal static bool EqualsIgnoreCase(string first, string second)
	{
		return string.Compare(first, second, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
	}

	/// <summary>
	/// Math.Round without a mode rounds midpoints to even, so 2.5 gives 2 and 3.5 gives 4.
	/// </summary>
	internal static int RoundToInt(double value)
	{
		return (int)System.Math.Round(value, 0);
	}

	internal static long RoundToLong(double value)
	{
		return (long)System.Math.Round(value, 0);
	}

	/// <summary>
	/// Hashes the UTF-8 text of the namespace string plus name with SHA-1 and keeps the first 16
	/// bytes. It then sets the high nibble of byte 6 to 5 and the top two bits of byte 8 to 10, so
	/// 0xA7 becomes 0x57 and 0xE3 becomes 0xA3.
	/// </summary>
	public static Guid CreateNameBasedGuid(Guid nameSpace, string name)
	{
		byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(nameSpace.ToString() + name);
		byte[] hash = new System.Security.Cryptography.SHA1CryptoServiceProvider().ComputeHash(byteArray);
		Array.Resize(ref hash, 16);
		hash[6] &= 0x0F;
		hash[6] |= 0x50;
		hash[8] &= 0x3F;
		hash[8] |= 0x80;
		return new Guid(hash);
	}

	/// <summary>
	/// Two nulls count as equal and one null as unequal; otherwise the lengths must match and each
	/// pair must be equal under Equals.
	/// </summary>
	public static bool ArraysEqual<T>(T[] first, T[] second) where T : struct
	{
		if (first == null && second == null)
		{
			return true;
		}
		else if (first == null || second == null)
		{
			return false;
		}
		else if (first.Length != second.Length)
		{
			return false;
		}
		else
		{
			for (int i = 0; i < first.Length; i++)
			{
				if (first[i].Equals(second[i]) == false)
				{
					return false;
				}
			}
			return true;
		}
	}

	public static bool ListsEqual<T>(IList<T> first, IList<T> second) where T : struct
	{
		if (first == null && second == null)
		{
			return true;
		}
		else if (first == null || second == null)
		{
			return false;
		}
		else if (first.Count != second.Count)
		{
			return false;
		}
		else
		{
			for (int i = 0; i < first.Count; i++)
			{
				if (first[i].Equals(second[i]) == false)
				{
					return false;
				}
			}
			return true;
		}
	}
}
