/// <summary>
/// A Node3 with one ColorValue2 field whose kind method returns AtomKind.Border.
/// </summary>
internal sealed class BorderShape : Node3
{
    public ColorValue2 ShapeStyleValue;
    public BorderShape()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override AtomKind __n1dd7d985a9f3c6f44c36817f()
    {
        return AtomKind.Border;
    }
}
