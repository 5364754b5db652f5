/*
 * Carries a caption and an enabled flag as public fields, and reports ElementKind2.Marker as its
 * holder kind.
 */
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

internal sealed class MarkerElement : ElementHolder
{
    public string Caption;
    public bool IsEnabled;
    
    public MarkerElement()
    {
    }

    public override ElementKind2 Holder()
    {
            return ElementKind2.Marker;
    }
}
