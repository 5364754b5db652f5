/// <summary>
/// A measure descriptor whose provider methods convert widthSource and heightSource from fixed
/// point to double and take the index from indexSource.zcr(); Kind always reports Measure.
/// </summary>
internal sealed class MeasureSource : IMeasureProvider, IDescriptor
{
    public FixedPoint widthSource;
    public FixedPoint heightSource;
    public IndexSource indexSource;
    [System.Runtime.CompilerServices.SpecialName]
    public ObjectKind Kind() => ObjectKind.Measure;
    double IMeasureProvider.__nb2b20e8f3ed54c14bdf91577() => this.widthSource.ToDouble();
    double IMeasureProvider.__n4a31fa055d3f505afe3e44cd() => this.heightSource.ToDouble();
    int IMeasureProvider.__n324452c744db3067fce602b3() => this.indexSource.zcr();
}
