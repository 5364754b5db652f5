/// <summary>
/// Abstract base for color spaces that act as their own hierarchy node: by default the parent and
/// every child lookup return the instance itself and the index is zero. Default is a shared
/// instance whose paint kind is PaintKind.Default.
/// </summary>
internal abstract class ColorSpaceBase : IHierarchyNode, IPaintable
{
    public abstract PaintKind GetPaintKind();

    protected ColorSpaceBase()
    {
    }

    public static readonly ColorSpaceBase Default = new DefaultColorSpace();

    public virtual IPaintable GetParent()
    {
        return this;
    }

    public virtual ushort GetIndex()
    {
        return 0;
    }

    IHierarchyNode IPaintable.GetChild(ushort index)
    {
        return this;
    }

    private sealed class DefaultColorSpace : ColorSpaceBase
    {
        public DefaultColorSpace()
        {
        }

        public override PaintKind GetPaintKind()
        {
            return PaintKind.Default;
        }
    }
}
