/// <summary>
/// Holds the stroke settings as private fields, each with a plain getter and setter that store and
/// return the value as given. The default constructor calls Reset, which supplies a width of 1, a
/// miter limit of 10, DoubleValue(0) for both caps, a new strokeFill Matrix2 and a null fillPaint.
/// The copy constructor rebuilds the two matrices through ahne and assigns every other field
/// directly.
/// </summary>
internal sealed class StrokeStyle
{
    private Binding2<ParseContext> records;
    private Matrix2 fillPaint;
    private Matrix2 strokeFill;
    private aic startCap;
    private aic endCap;
    private double width;
    private double miterLimit;
    private go joinStyle;
    private bmn capStyle;
    public StrokeStyle()
    {
        Reset();
    }
    /// <summary>
    /// other.strokeFill must be non-null, because ahne is called on it without a check, whereas a
    /// null fillPaint is carried over as null.
    /// </summary>
    public StrokeStyle(StrokeStyle other)
    {
        records = other.records;
        fillPaint = ((other.fillPaint == null) ? null : other.fillPaint.ahne());
        strokeFill = other.strokeFill.ahne();
        startCap = other.startCap;
        endCap = other.endCap;
        width = other.width;
        miterLimit = other.miterLimit;
        joinStyle = other.joinStyle;
        capStyle = other.capStyle;
    }
    /// <summary>
    /// Reset can also be called later to return an existing instance to the same defaults the
    /// default constructor gives.
    /// </summary>
    public void Reset()
    {
        records = default(Binding2<ParseContext>);
        fillPaint = null;
        strokeFill = new Matrix2();
        startCap = new DoubleValue(0d);
        endCap = new DoubleValue(0d);
        width = 1d;
        miterLimit = 10d;
        joinStyle = default(go);
        capStyle = default(bmn);
    }

    public Binding2<ParseContext> GetRecords()
    {
        return records;
    }
    public void SetRecords(Binding2<ParseContext> value)
    {
        records = value;
    }

    public Matrix2 GetFillPaint()
    {
        return fillPaint;
    }
    public void SetFillPaint(Matrix2 value)
    {
        fillPaint = value;
    }

    public Matrix2 GetStrokeFill()
    {
        return strokeFill;
    }
    public void SetStrokeFill(Matrix2 value)
    {
        strokeFill = value;
    }

    public aic GetStartCap()
    {
        return startCap;
    }
    public void SetStartCap(aic value)
    {
        startCap = value;
    }

    public aic GetEndCap()
    {
        return endCap;
    }
    public void SetEndCap(aic value)
    {
        endCap = value;
    }

    public double GetWidth()
    {
        return width;
    }
    public void SetWidth(double value)
    {
        width = value;
    }

    public double GetMiterLimit()
    {
        return miterLimit;
    }
    public void SetMiterLimit(double value)
    {
        miterLimit = value;
    }

    public go GetJoinStyle()
    {
        return joinStyle;
    }
    public void SetJoinStyle(go value)
    {
        joinStyle = value;
    }

    public bmn GetCapStyle()
    {
        return capStyle;
    }
    public void SetCapStyle(bmn value)
    {
        capStyle = value;
    }
}
