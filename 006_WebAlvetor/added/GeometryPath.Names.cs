using System.Runtime.InteropServices;

// The path-gradient brushes (GradientBrush4, PathGradientBrush) read their path's bounds mapped through the brush
// matrix as TransformBounds / ahhv(ref matrix): GeometryPath's one RectangleD(ref AffineMatrix2) member,
// GetTransformedBounds.
internal sealed partial class GeometryPath
{
	public RectangleD TransformBounds([In] ref AffineMatrix2 transform) { return GetTransformedBounds(ref transform); }
	public RectangleD ahhv([In] ref AffineMatrix2 transform) { return GetTransformedBounds(ref transform); }
}
