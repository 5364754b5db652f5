// Restored for the build: the copy GlyphState.Duplicate takes of its Outline (`Outline.nhn()`; its comment:
// "Transform, Outline and Glyphs are copied so they are not shared with this instance"). Both coefficient arrays
// are copied, as Duplicate copies the Glyphs array (Array.Clone).
internal sealed partial class TransferCoefficients
{
    internal TransferCoefficients nhn()
    {
        TransferCoefficients copy = new TransferCoefficients(0);
        copy.Numerator = (double[])Numerator.Clone();
        copy.Denominator = (double[])Denominator.Clone();
        return copy;
    }
}
