// Restored for the build: the shape elements (RoundedRectangle, EllipseElement2, DashedStrokeElement, ImageSourcePlugin,
// 18 uses) set and fill their bounds as `Bounds` (Bounds = new XRect2(); Bounds.Left = …); ElementNode2 keeps an
// element's bounds in its one XRect2 field, `Resources`, which GetResources() returns and ElementNode unions over its
// children. Bounds reads and writes that field.
internal abstract partial class ElementNode2
{
    protected XRect2 Bounds { get { return Resources; } set { Resources = value; } }
}
