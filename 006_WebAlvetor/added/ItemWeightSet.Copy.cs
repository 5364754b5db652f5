internal sealed partial class ItemWeightSet
{
    internal ItemWeightSet ftu()
    {
        ItemWeightSet copy = new ItemWeightSet(0);
        copy.items = (ColorValue[])items.Clone();
        copy.weights = (double[])weights.Clone();
        return copy;
    }
}
