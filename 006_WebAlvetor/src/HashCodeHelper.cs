/// <summary>
/// Hash mixing helpers; results may differ from HashCode.Combine and must not be persisted.
/// </summary>
internal static class HashCodeHelper
{
    /// <summary>
    /// Combines two hash codes in a fast way.
    /// <para>This method is not guaranteed to produce the same value as
    /// <see cref="HashCode.Combine"/>.
    /// Producing identical hash values is not an explicitly stated goal.</para>
    /// </summary>
    public static void CombineHash(ref int hashCode, int h2)
    {
        // Multiplies by 23 and feeds the top 4 bits back in; overflow wraps since the default
        // context is unchecked.
        hashCode = ((hashCode * 23 + h2) + (int)((uint)hashCode >> 28));
    }

    /// <summary>
    /// A null sequence leaves the hash unchanged; a null element throws.
    /// </summary>
    public static void CombineHash<T>(ref int hashCode, System.Collections.Generic.IEnumerable<T> o)
    {
        if (o == null)
        {
            return;
        }
        foreach (T elem in o)
        {
            HashCodeHelper.CombineHash(ref hashCode, elem.GetHashCode());
        }
    }
}
