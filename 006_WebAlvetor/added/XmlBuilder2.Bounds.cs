// Restored for the build: the positioned shape's bounds text, declared nowhere. ImageGlue.NET writes
// FormatBounds(left, top, right, bottom, ComputeOffset(id)) as the shape element's attribute -42281484, and
// XmlExportWriter hands CreateBounds(the same five) to AppendNestedBlock, which AppendTitleBlock writes as the same
// attribute -42281484 of the same element (-42242751): one text under two names. Its format is hidden in this copy and
// no id of it is shown: the text is a placeholder naming the member, followed by its arguments in order (numbers in
// the invariant format), as StringDecoder answers a placeholder naming the id.
using System.Text;

internal static partial class XmlBuilder2
{
    public static string FormatBounds(double left, double top, double right, double bottom, int offset)
    {
        StringBuilder text = new StringBuilder("[token XmlBuilder2.FormatBounds]");
        foreach (double value in new double[] { left, top, right, bottom }) text.Append(' ').Append(InvariantNumbers.FormatNumber(value));
        text.Append(' ').Append(InvariantNumbers.FormatNumber(offset));
        return text.ToString();
    }

    public static string CreateBounds(double left, double top, double right, double bottom, int offset)
    {
        return FormatBounds(left, top, right, bottom, offset);
    }
}
