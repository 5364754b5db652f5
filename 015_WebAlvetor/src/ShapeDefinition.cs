/// <summary>
/// Abstract bitmap source with two ushort origin values, a ColorValue2 record array and a
/// ZlibDecoder.
/// </summary>
internal abstract class ShapeDefinition : BitmapSource
{
    public ushort OriginX;
    public ushort OriginY;
    public ColorValue2[] Records;
    public ZlibDecoder Style;
    protected ShapeDefinition()
    {
    }
}
