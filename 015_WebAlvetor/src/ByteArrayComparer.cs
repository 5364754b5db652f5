/*
 * Compares byte arrays by content so they can act as keys in hashed collections; equal contents
 * always give equal hashes because the hash reads every byte.
 */
using System.Collections.Generic;

internal sealed class ByteArrayComparer : IEqualityComparer<byte[]>
{
  public ByteArrayComparer()
  {
  }

  public static bool ArraysEqual(byte[] first, byte[] second)
  {
    // Reference equality covers both the same instance and both null.
    if (first == second)
      return true;
    if (first == null || second == null || first.Length != second.Length)
      return false;
    for (int index = 0; index < first.Length; ++index)
    {
      if (first[index] != second[index])
        return false;
    }
    return true;
  }

  public bool Equals(byte[] first, byte[] second) => ByteArrayComparer.ArraysEqual(first, second);

  public int GetHashCode(byte[] data)
  {
    int hash = data.Length;
    for (int index = 0; index < data.Length; ++index)
      hash = (hash << 5) + hash + data[index] + index;
    return hash;
  }
}
