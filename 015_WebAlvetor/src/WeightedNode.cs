/// <summary>
/// Abstract node that reports its Priority as its weight and answers every lookup index with
/// itself.
/// </summary>
internal abstract class WeightedNode : IMeasuredItem, IIndexedLookup
{
    public ushort Priority;
    public abstract bool IsVisible();
    double IMeasuredItem.GetWeight() => this.Priority;
    IMeasuredItem IIndexedLookup.__n5800e3ffce71bed660c7a344(ushort index) => this;
}
