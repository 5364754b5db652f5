internal abstract partial class StyledElementBase
{
    protected XRect2 BoundingBox { get { return Bounds; } set { Bounds = value; } }
}
