/*
 * A delegate that turns one affine matrix into another and shares a transform context passed by
 * reference.
 */
#pragma warning disable 1591
#region Using directives


#endregion

internal delegate AffineMatrix ValueTransform(AffineMatrix matrix, ref TransformContext context);
