partial class ContentWriter
{
    public void AppendRectangle(double x, double y, double width, double height) {
        MoveTo(x, y);
        LineTo(x + width, y);
        LineTo(x + width, y + height);
        LineTo(x, y + height);
        ClosePath();
    }
}
