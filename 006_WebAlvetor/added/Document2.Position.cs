internal partial class Document2
{
    public PointD2 TextPosition { get { return DrawPosition; } }

    public XRect2 Bounds { get { return PageSize; } }
}
