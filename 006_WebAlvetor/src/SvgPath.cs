/*
 * Holds a sequence of child nodes, a fill rule and an optional clip transform, and serializes them
 * as one XML element. WriteElement writes the start tag, the label, the fill rule attribute, the
 * clip attribute when present, and each child in order, then closes the element and calls
 * WriteHeader.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class SvgPath : XmlElement2
{
    /// <summary>
    /// Stored as given and enumerated on every write, so a lazy sequence runs again each time; a
    /// null sequence makes WriteElement throw.
    /// </summary>
    private IEnumerable<XmlGroupNode> items;

    private AffineMatrix4 clipPath;

    /// <summary>
    /// Stays EvenOdd, the zero value, until SetFillRule is called; it is written out as the enum
    /// member name.
    /// </summary>
    private SvgPath.FillRule2 fillRule;

    public SvgPath(IEnumerable<XmlGroupNode> iters)
    {
        this.items = iters;
    }

    public override void WriteElement(XpsResourceCache cache, XmlWriter write)
    {
        write.WriteStartElement(ManifestStrings.ResolveString(-42432615));
        this.WriteLabel(cache, write);
        write.WriteAttributeString(ManifestStrings.ResolveString(-42432532), this.GetFillRule().ToString());
        if (this.GetClipPath() != null)
        {
            write.WriteAttributeString(ManifestStrings.ResolveString(-42059897), this.GetClipPath().ToString());
        }
        foreach (XmlGroupNode item in this.GetItems())
        {
            item.WriteElement(cache, write);
        }
        write.WriteEndElement();
        XmlElement2.WriteHeader(write);
    }

    public IEnumerable<XmlGroupNode> GetItems()
    {
        return this.items;
    }

    public AffineMatrix4 GetClipPath()
    {
        return this.clipPath;
    }

    public void SetClipPath(AffineMatrix4 value)
    {
        this.clipPath = value;
    }

    public SvgPath.FillRule2 GetFillRule()
    {
        return this.fillRule;
    }

    public void SetFillRule(SvgPath.FillRule2 value)
    {
        this.fillRule = value;
    }

    internal enum FillRule2
    {
        EvenOdd,
        NonZero
    }
}
