/*
 * An XML element holding a color value and a scale, with the scale taken from the constructor
 * argument named radius. WriteElement emits one wrapper element whose attribute is the scale,
 * written culture-invariantly, and nests the color's own element inside it. After closing the
 * wrapper it calls WriteHeader.
 */
using System.Xml;

internal sealed class ScaledElement : XmlElement2
{
    private double scale;
    private ColorValue3 content;

    public ScaledElement(ColorValue3 value, double radius)
        : base()
    {
        this.content = value;
        scale = radius;
    }
    /// <summary>
    /// A Color32 is converted through ColorValue3.Create, so both constructors store the same kind
    /// of content.
    /// </summary>
    public ScaledElement(Color32 value, double radius)
        : base()
    {
        this.content = ColorValue3.Create(value);
        scale = radius;
    }


    /// <summary>
    /// The color element is written between the start and end tags so it nests inside the wrapper.
    /// WriteHeader runs only after the wrapper is closed.
    /// </summary>
    public override void WriteElement(XpsResourceCache address, XmlWriter writer)
    {
        writer.WriteStartElement(ManifestStrings.ResolveString(-42434398));
        writer.WriteAttributeString(ManifestStrings.ResolveString(-42434383), InvariantConverter.DoubleToString(GetScale2()));
        content.WriteElement(address, writer);
        writer.WriteEndElement();
        WriteHeader(writer);
    }

    public double GetScale2()
    {
        return scale;
    }
    public void SetScale2(double value)
    {
        scale = value;
    }

    public ColorValue3 GetContent()
    {
        return content;
    }
}
