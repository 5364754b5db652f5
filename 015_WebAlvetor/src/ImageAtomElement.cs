/// <summary>
/// Form element whose public constructor adds a rectangle atom built from rect, attaches a
/// RangeCheckElement with InitMode.None, and passes { 1 } to adcp and three zeros to adcn on vfv().
/// </summary>
internal sealed class ImageAtomElement : FormElementBase
{
    public ImageAtomElement (Document3 document, Rectangle2 rect) : base (document)
    {
        qkx ().spw (new RectangleElement ((WebAlvetor.IG.Atoms.Atom) AtomList.jxz (rect), this));
        qkx ().vfw (new RangeCheckElement (qkx (), InitMode.None));
        qkx ().vfv ().adcp (new double[] { 1d });
        qkx ().vfv ().adcn (new double [3]);
    }
    internal ImageAtomElement (ElementContextKey key, AtomResolver2 resolver) : base (key, resolver)
    {
    }
}
