/// <summary>
/// Holds a mutable pair of single-precision coordinates; the constructor sets both through the
/// setters, and the getters are readonly.
/// </summary>
internal struct FloatPoint
{
    private float x;

    private float y;

    internal FloatPoint(float xValue, float yValue)
    {
        SetX(xValue);
        SetY(yValue);
    }

    public readonly float GetX()
    {
        return x;
    }

    public void SetX(float value)
    {
        x = value;
    }

    public readonly float GetY()
    {
        return y;
    }

    public void SetY(float value)
    {
        y = value;
    }
}
