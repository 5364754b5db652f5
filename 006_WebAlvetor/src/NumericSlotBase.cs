internal abstract partial class NumericSlotBase : INumericProperty, IGlyphLookup
{
    double INumericProperty.GetNumber()
    {
        return Weight;
    }

    /// <summary>
    /// Ignores the requested code and returns this object, so every lookup yields the same property
    /// and Weight.
    /// </summary>
    INumericProperty IGlyphLookup.GetGlyph(ushort a)
    {
        return this;
    }

    protected NumericSlotBase()
    {
    }

    public abstract bool IsDefined();

    public ushort Weight;
}
