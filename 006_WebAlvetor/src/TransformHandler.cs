/// <summary>
/// Maps one AffineMatrix3 to another; the AffineMap is passed by reference, so the handler can
/// change it.
/// </summary>
internal delegate AffineMatrix3 TransformHandler(AffineMatrix3 matrix, ref AffineMap map);
