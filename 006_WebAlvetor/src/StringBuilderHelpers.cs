/*
 * Appends the part of b from index e to its end onto a and returns a, so calls can be chained.
 */
using System.Runtime.InteropServices;
using System.Text;

[StructLayout (LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class StringBuilderHelpers {
    internal static StringBuilder AppendSubstring (StringBuilder a, string b, int e) {
        return a.Append (b, e, b.Length - e);
    }
}
