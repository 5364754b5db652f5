/*
 * Appends text from start to its end, e.g. "hello" with 2 appends "llo"; a start beyond the length
 * throws.
 */
using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal static class StringBuilderHelper {
    internal static StringBuilder AppendTail(StringBuilder builder,string text,int start) {
        return builder.Append(text,start,text.Length-start);
    }
}
