/// <summary>
/// Invisible weighted node that holds a ColorValue2 and exposes it through its explicit btq member.
/// </summary>
internal sealed class StyleHolder : WeightedNode, btq, IMeasuredItem, IIndexedLookup
{
    public ColorValue2 Style;
    public StyleHolder ()
    {
    }
    public override bool IsVisible ()
    {
        return false;
    }
    ColorValue2 btq.__ne83afb9bf81740dae2be0660 ()
    {
        return Style;
    }
}
