internal sealed partial class TransferCoefficients
{
    internal TransferCoefficients Copy()
    {
        TransferCoefficients copy = new TransferCoefficients(0);
        copy.Numerator = (double[])Numerator.Clone();
        copy.Denominator = (double[])Denominator.Clone();
        return copy;
    }
}
