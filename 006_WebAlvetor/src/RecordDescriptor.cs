/*
 * Geometric shape holding two Bounds2 references and stroke flags, reporting
 * ElementKind2.Descriptor as its kind.
 */
using System.Runtime.CompilerServices;

internal sealed class RecordDescriptor : GeometricShape
{
    public Bounds2 PrimaryRef;

    public Bounds2 SecondaryRef;

    public StrokeFlags Stroke;

    [SpecialName]
    public override ElementKind2 Holder()
    {
        return ElementKind2.Descriptor;
    }
}
