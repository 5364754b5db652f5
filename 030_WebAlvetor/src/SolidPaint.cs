/// <summary>
/// A paint whose fill kind is always Solid and whose content, read through IExtendedContentSource,
/// is the Owner color.
/// </summary>
internal sealed class SolidPaint : PaintBase, IExtendedContentSource, IIndexedSource, IPaintSource
{
    public ArgbColor Owner;

    [System.Runtime.CompilerServices.SpecialName]
    public override FillKind GetFill()
    {
        return FillKind.Solid;
    }

    ArgbColor IExtendedContentSource.GetContent()
    {
        return this.Owner;
    }
}
