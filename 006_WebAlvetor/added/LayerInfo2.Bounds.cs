using System;

// Restored for the build: LayerInfo2.Bounds is set-only (as in the 015 copy's twin PageLayer.UntransformedBounds) while
// TransformedBounds beside it reads it. The setter hands the bounds to the native layer (SetBounds ->
// ImageGlueHelpers2.SetLayerBounds); the reader of the layer's bounds is declared in no copy, so the getter fails
// plainly naming it.
internal partial class LayerInfo2
{
    private XRect2 GetBounds()
    {
        throw new NotSupportedException("The native layer-bounds reader (LayerInfo2.Bounds) is not declared in this build.");
    }
}
