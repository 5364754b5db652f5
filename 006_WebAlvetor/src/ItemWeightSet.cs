internal sealed partial class ItemWeightSet
{
    /// <summary>
    /// items and weights are parallel arrays that the constructor creates with the same length.
    /// </summary>
    public ColorValue[] items;

    public double[] weights;

    public ItemWeightSet() : this(1) { }

    public ItemWeightSet(int a)
    {
        items = new ColorValue[a];
        weights = new double[a];
    }

    /// <summary>
    /// Equal only when both arrays match under ValueArrays.ArrayEquals; any object of another type
    /// yields false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is ItemWeightSet other))
        {
            return false;
        }
        if (!ValueArrays.ArrayEquals(items, other.items))
        {
            return false;
        }
        if (!ValueArrays.ArrayEquals(weights, other.weights))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each element's hash is folded in through HashCodeHelper, items first and then weights.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = 0;
        HashCodeHelper.CombineHash(ref hashCode, items);
        HashCodeHelper.CombineHash(ref hashCode, weights);
        return hashCode;
    }
}
