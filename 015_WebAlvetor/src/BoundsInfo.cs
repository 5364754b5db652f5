/// <summary>
/// Bundles three coordinates (left, top and right), a style value and a count into one object. The
/// constructor stores each argument through a private setter, and nothing else in the class calls
/// those setters, so the values never change after construction. Callers read them only through the
/// public Get methods, and every value is kept exactly as passed, with no range checks.
/// </summary>
internal sealed class BoundsInfo
{
    private double left;
    private double top;
    private double right;
    private dje_zZ4UC6W8WRD3AYG8HD4U639FKCVBNVKFHURJM2XCM7ERFFTY8WBQBD_ejd style;
    private int count;
    internal BoundsInfo(double left, double top, double right, dje_zZ4UC6W8WRD3AYG8HD4U639FKCVBNVKFHURJM2XCM7ERFFTY8WBQBD_ejd style, int count)
    {
        this.SetLeft(left);
        this.SetTop(top);
        this.SetRight(right);
        this.SetStyle(style);
        this.SetCount(count);
    }
    public double GetLeft() => this.left;
    private void SetLeft(double value)
    {
        this.left = value;
    }
    public double GetTop() => this.top;
    private void SetTop(double value)
    {
        this.top = value;
    }
    public double GetRight() => this.right;
    private void SetRight(double value)
    {
        this.right = value;
    }
    public dje_zZ4UC6W8WRD3AYG8HD4U639FKCVBNVKFHURJM2XCM7ERFFTY8WBQBD_ejd GetStyle() => this.style;
    private void SetStyle(dje_zZ4UC6W8WRD3AYG8HD4U639FKCVBNVKFHURJM2XCM7ERFFTY8WBQBD_ejd value)
    {
        this.style = value;
    }
    public int GetCount() => this.count;
    private void SetCount(int value)
    {
        this.count = value;
    }
}
