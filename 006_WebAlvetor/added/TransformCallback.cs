// Restored for the build: missing from every copy; its members follow from the callers.
// The paint buffers' transformer (image9.cs): invoked as `effective = transformer(source, ref map)` with an
// AffineMatrix3 and a ref AffineMap and its result used as an AffineMatrix3 (IsClipped, TransformState); the one
// method handed to it, ChartAxisMapper's `new TransformCallback(deviceMapper.MapMatrix)`, has the overload
// AffineMatrix3 MapMatrix(AffineMatrix3, ref AffineMap).
internal delegate AffineMatrix3 TransformCallback(AffineMatrix3 matrix, ref AffineMap map);
