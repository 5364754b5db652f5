/// <summary>
/// A template node whose kind is Cloneable. Clone builds a new instance through the copy
/// constructor, which hands the source to the TemplateNode base constructor.
/// </summary>
internal sealed class CloneableCql : TemplateNode
{
    public CloneableCql()
    {
    }

    public CloneableCql(DrawableBase source)
    : base(source)
    {
    }

    public CloneableCql(TemplateNode source)
    : base(source)
    {
    }

    public CloneableCql(CloneableCql source)
    : base((TemplateNode)source)
    {
    }

    public override AtomKind GetKind()
    {
        return AtomKind.Cloneable;
    }

    public override TemplateNode Clone()
    {
        return new CloneableCql(this);
    }
}
