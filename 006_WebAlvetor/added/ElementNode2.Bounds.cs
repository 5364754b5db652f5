internal abstract partial class ElementNode2
{
    protected XRect2 Bounds { get { return Resources; } set { Resources = value; } }
}
