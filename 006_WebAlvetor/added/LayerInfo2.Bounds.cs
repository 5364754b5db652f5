using System;

// The layer's bounds, which TransformedBounds reads.
internal partial class LayerInfo2
{
    private XRect2 GetBounds()
    {
        throw new NotSupportedException("The native layer-bounds reader (LayerInfo2.Bounds) is not declared in this build.");
    }
}
