internal sealed partial class TransferCoefficients
{
    public double[] Numerator;
    public double[] Denominator;
    public TransferCoefficients() : this(1) { }
    /// <summary>
    /// Both arrays get count entries, and only Numerator[0] is set to 1. The default count of 1
    /// gives Numerator {1} and Denominator {0}, and a count of 0 leaves both arrays empty.
    /// </summary>
    public TransferCoefficients(int count) { Numerator = new double[count]; Denominator = new double[count]; if (count > 0) Numerator[0] = 1; }
    /// <summary>
    /// A null or a different type gives false. Otherwise both array pairs must match through
    /// ValueArrays.ArrayEquals.
    /// </summary>
    public override bool Equals(object obj) { if (!(obj is TransferCoefficients)) return false; var other = (TransferCoefficients)obj; if (!ValueArrays.ArrayEquals<double>(Numerator, other.Numerator)) return false; if (!ValueArrays.ArrayEquals<double>(Denominator, other.Denominator)) return false; return true; }
    public override int GetHashCode() { var hash = 0; HashCodeHelper.CombineHash(ref hash, Numerator); HashCodeHelper.CombineHash(ref hash, Denominator); return hash; }
}
