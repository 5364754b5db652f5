partial class ContentWriter
{
    public void AppendRectangle(double x, double y, double width, double height) {
        MoveTo(x, y);
        LineTo(x + width, y);
        LineTo(x + width, y + height);
        LineTo(x, y + height);
        ClosePath();
    }

    public void wrm(double x1, double y1, double x2, double y2, double x3, double y3) {
        CurveTo(x1, y1, x2, y2, x3, y3);
    }
}
