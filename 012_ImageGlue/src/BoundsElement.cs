/*
 * Holds an XmlContext owner and two Rect ranges, given directly or parsed from strings. It writes
 * itself as an outer element that wraps the base content and a nested child element holding the
 * owner's XML.
 */
using System.Xml;
using System.Windows;

internal sealed class BoundsElement : XmlFragment
{
    public BoundsElement(XmlContext chart, Rect xRange, Rect yRange)
    {
        owner = chart;
        SetXRange(xRange);
        SetYRange(yRange);
    }

    public BoundsElement(XmlContext chart, string xRange, string yRange)
    {
        owner = chart;
        SetXRange(RectParser.Parse(xRange));
        SetYRange(RectParser.Parse(yRange));
    }

    public override void WriteXml(WriteState container, XmlWriter writer)
    {
        writer.WriteStartElement(StringTable.Get(-1243620833));
        base.WriteXml(container, writer);

        writer.WriteStartElement(StringTable.Get(-1243620863));
        GetOwner().WriteXml(container, writer);
        writer.WriteEndElement();

        writer.WriteEndElement();

        // EndWrite is called only after both elements are closed.
        XmlContext.EndWrite(writer);
    }

    public XmlContext GetOwner()
    {
        return owner;
    }

    private XmlContext owner;
}
