internal delegate AffineMatrix3 TransformCallback(AffineMatrix3 matrix, ref AffineMap map);
