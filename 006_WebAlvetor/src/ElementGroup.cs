/*
 * Writes a group element to an XmlWriter in a fixed order: optional attributes, a resource block,
 * a nested block, a shape, then child elements. WriteElement is the plain entry point and passes
 * no resource writer. The prefixed attribute and the resource block therefore appear only when
 * WriteXmlWithOptions is called with one. The group's settings are plain fields that the setters
 * fill before writing.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class ElementGroup : XmlElement2
{
    private AffineMatrix4 matrix;
    private AliasMode aliasMode;
    private SvgPath nestedBlock;
    private string destination;

    /// <summary>
    /// Children are written in list order, and GetChildren returns this list itself, so callers add
    /// to it in place.
    /// </summary>
    private List<XmlElement2> children = new List<XmlElement2>();

    public ElementGroup()
    {
    }

    public override void WriteElement(XpsResourceCache cache, XmlWriter writer)
    {
        WriteXmlWithOptions(cache, writer, null);
    }

    public void WriteXmlWithOptions(XpsResourceCache cache, XmlWriter writer, XpsResourceWriter resources)
    {
        writer.WriteStartElement(ManifestStrings.ResolveString(-42430977));
        if (resources != null)
        {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42431032), ManifestStrings.ResolveString(-42041456), null, ManifestStrings.ResolveString(-42431036));
        }

        WriteLabel(cache, writer);
        // Attributes holding their default are left out: a scale of 1.0, AliasMode.Default, and a
        // null matrix or destination.
        if (GetScale() != 1.0)
        {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42431162), InvariantConverter.DoubleToString(GetScale()));
        }

        if (GetAliasMode() != AliasMode.Default)
        {
            // The enum member name, such as Aliased, is written as the attribute text.
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42434018), GetAliasMode().ToString());
        }

        if (GetFileReference() != null)
        {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42433925), matrix.ToString());
        }

        if (GetDestination() != null)
        {
            writer.WriteAttributeString(ManifestStrings.ResolveString(-42433971), GetDestination());
        }

        if (resources != null)
        {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42433960));
            resources.WriteAllPages(cache, writer);
            writer.WriteEndElement();
        }

        // A set destination suppresses the nested block even when one is present.
        if (GetNestedBlock() != null && GetDestination() == null)
        {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42433885));
            GetNestedBlock().WriteElement(cache, writer);
            writer.WriteEndElement();
        }

        if (GetShape() != null)
        {
            writer.WriteStartElement(ManifestStrings.ResolveString(-42433871));
            GetShape().WriteElement(cache, writer);
            writer.WriteEndElement();
        }

        foreach (XmlElement2 current in GetChildren())
        {
            // Nested groups with no children are skipped so no empty group elements are emitted;
            // every other child is written.
            if (!(current is ElementGroup) || (current as ElementGroup).GetChildren().Count != 0)
            {
                current.WriteElement(cache, writer);
            }
        }

        writer.WriteEndElement();
        // The header is written only after the group's end element is closed.
        XmlElement2.WriteHeader(writer);
    }

    public List<XmlElement2> GetChildren()
    {
        return children;
    }

    public AffineMatrix4 GetFileReference()
    {
        return matrix;
    }

    public void SetFileReference(AffineMatrix4 value)
    {
        matrix = value;
    }

    public AliasMode GetAliasMode()
    {
        return aliasMode;
    }

    public void SetAliasMode(AliasMode value)
    {
        aliasMode = value;
    }

    public SvgPath GetNestedBlock()
    {
        return nestedBlock;
    }

    public void SetNestedBlock(SvgPath value)
    {
        nestedBlock = value;
    }

    public string GetDestination()
    {
        return destination;
    }

    public void SetDestination(string value)
    {
        destination = value;
    }

    internal enum AliasMode
    {
        Default,
        Aliased
    }
}
