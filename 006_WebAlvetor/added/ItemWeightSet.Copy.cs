internal sealed partial class ItemWeightSet
{
    internal ItemWeightSet Copy()
    {
        ItemWeightSet copy = new ItemWeightSet(0);
        copy.items = (ColorValue[])items.Clone();
        copy.weights = (double[])weights.Clone();
        return copy;
    }
}
