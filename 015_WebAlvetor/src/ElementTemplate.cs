/// <summary>
/// Abstract base carrying a UShortRange pattern, whose subclasses decide IsEnabled and the indexed
/// lookup. Nested ScalarBase answers every lookup index with itself and reports Magnitude as its
/// weight.
/// </summary>
internal abstract class ElementTemplate : IIndexedLookup {
    public UShortRange pattern;
    public abstract bool IsEnabled();
    public abstract IMeasuredItem __n5800e3ffce71bed660c7a344(ushort index);
    protected abstract class ScalarBase : IMeasuredItem, IIndexedLookup {
        public double Magnitude;
        public abstract bool IsVisible();
        IMeasuredItem IIndexedLookup.__n5800e3ffce71bed660c7a344(ushort index) {
            return this;
        }
        double IMeasuredItem.GetWeight() {
            return Magnitude;
        }
    }
}
