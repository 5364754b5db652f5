/*
 * Compares two arrays, or two lists, of value types element by element, settling nulls before
 * lengths.
 */
using System.Collections.Generic;

internal static class ValueArrays
{
    /// <summary>
    /// Two nulls are equal and one null is not; otherwise lengths must match and each pair must
    /// pass Equals, so a double NaN matches NaN.
    /// </summary>
    public static bool ArrayEquals<T>(T[] first, T[] second) where T : struct
    {
        if (first != null && second != null)
        {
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
        if (first == null && second == null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Follows the same rules as ArrayEquals, using Count and the list indexer.
    /// </summary>
    public static bool ListEquals<T>(IList<T> first, IList<T> second) where T : struct
    {
        if (first != null && second != null)
        {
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
        if (first == null && second == null)
        {
            return true;
        }
        return false;
    }
}
