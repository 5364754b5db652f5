/// <summary>
/// A shape node that carries a position, highlight and visibility flags and a sequence of child
/// nodes, and writes them out as one XML element.
/// </summary>
internal sealed class PositionedShapeNode : ShapeNode
{
    public PositionedShapeNode()
    {
    }

    /// <summary>
    /// Writes the three attributes before any child, so they stay on the start tag. Each child then
    /// writes itself in sequence order, and ShapeNode.WriteTrailer runs after the element is
    /// closed.
    /// </summary>
    public override void WriteXml(WriteContext context, System.Xml.XmlWriter writer)
    {
        writer.WriteStartElement(StringTable.Get(1402544628));
        writer.WriteAttributeString(StringTable.Get(1402545031), XmlValue.Format(this.GetPosition()));
        writer.WriteAttributeString(StringTable.Get(1402544581), XmlValue.Format(this.IsHighlighted()));
        writer.WriteAttributeString(StringTable.Get(1402544596), XmlValue.Format(this.IsVisible()));
        foreach (ChildNode child in this.GetChildren())
        {
            child.WriteXml(context, writer);
        }

        writer.WriteEndElement();
        ShapeNode.WriteTrailer(writer);
    }

    private System.Windows.Point position;

    public System.Windows.Point GetPosition()
    {
        return this.position;
    }

    public void SetPosition(System.Windows.Point value)
    {
        this.position = value;
    }

    private bool highlighted;

    public bool IsHighlighted()
    {
        return this.highlighted;
    }

    public void SetHighlighted(bool value)
    {
        this.highlighted = value;
    }

    /// <summary>
    /// Visible defaults to true, while highlighted defaults to false and position to the zero
    /// point.
    /// </summary>
    private bool visible = true;

    public bool IsVisible()
    {
        return this.visible;
    }

    public void SetVisible(bool value)
    {
        this.visible = value;
    }

    /// <summary>
    /// Stored as given, so WriteXml enumerates this same sequence each time it runs.
    /// </summary>
    private System.Collections.Generic.IEnumerable<ChildNode> children;

    public System.Collections.Generic.IEnumerable<ChildNode> GetChildren()
    {
        return this.children;
    }

    public void SetChildren(System.Collections.Generic.IEnumerable<ChildNode> value)
    {
        this.children = value;
    }
}
