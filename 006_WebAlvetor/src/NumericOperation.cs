/// <summary>
/// An abstract ElementPairFactory whose subclasses must accept a double through SetValue.
/// </summary>
internal abstract class NumericOperation : ElementPairFactory
{
    public abstract void SetValue(double a);
}
