/*
 * Stores an affine transform as four fixed-point matrix entries and two integer offsets, built
 * from or copied out of AffineMatrix3. It can be reset to identity, compared, scaled, applied to a
 * point and tested with IsClipped and IsRotated, and it exposes its parts through ILayoutMetrics.
 * Offsets pass through NumericHelper.ClampToInt32, so they hold only whole numbers.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct TransformState : ILayoutMetrics {
    /// <summary>
    /// CornerOne holds M11, CornerTwo M22, CornerThree M12 and CornerFour M21; every method here
    /// keeps that mapping.
    /// </summary>
    public FixedPoint2 CornerOne, CornerTwo, CornerThree, CornerFour;
    public int OffsetX, OffsetY;

    public TransformState(AffineMatrix3 matrix) {
        CornerOne = FixedPoint2.FromNumber(matrix.M11);
        CornerTwo = FixedPoint2.FromNumber(matrix.M22);
        CornerThree = FixedPoint2.FromNumber(matrix.M12);
        CornerFour = FixedPoint2.FromNumber(matrix.M21);
        OffsetX = NumericHelper.ClampToInt32(matrix.OffsetX);
        OffsetY = NumericHelper.ClampToInt32(matrix.OffsetY);
    }

    /// <summary>
    /// Sets our matrix from argument.
    /// </summary>
    public void Assign(AffineMatrix3 matrix) {
        // Updates the fields in place with the same mapping and clamping as the constructor.
        CornerOne.SetNumber(matrix.M11);
        CornerTwo.SetNumber(matrix.M22);
        CornerThree.SetNumber(matrix.M12);
        CornerFour.SetNumber(matrix.M21);
        OffsetX = NumericHelper.ClampToInt32(matrix.OffsetX);
        OffsetY = NumericHelper.ClampToInt32(matrix.OffsetY);
    }

    public bool IsSameAs(ref TransformState other) {
        // Compares raw values exactly, with no tolerance.
        return CornerOne == other.CornerOne && CornerTwo == other.CornerTwo && CornerThree == other.CornerThree && CornerFour == other.CornerFour && OffsetX == other.OffsetX && OffsetY == other.OffsetY;
    }

    /// <summary>
    /// Sets our matrix to the identity matrix.
    /// </summary>
    public void Reset() {
        CornerOne.SetOne();
        CornerTwo.SetOne();
        CornerThree.SetZero();
        CornerFour.SetZero();
        OffsetX = 0;
        OffsetY = 0;
    }

    public void Scale(double scaleX, double scaleY) {
        // Raw values are multiplied and clamped to Int32: M11 and M12 by scaleX, M22 and M21 by
        // scaleY; offsets stay unchanged.
        CornerOne.Raw = NumericHelper.ClampToInt32(CornerOne.Raw * scaleX);
        CornerThree.Raw = NumericHelper.ClampToInt32(CornerThree.Raw * scaleX);
        CornerTwo.Raw = NumericHelper.ClampToInt32(CornerTwo.Raw * scaleY);
        CornerFour.Raw = NumericHelper.ClampToInt32(CornerFour.Raw * scaleY);
    }

    public AffineMatrix3 GetBounds() {
        // Arguments go back in M11, M12, M21, M22 order, with the integer offsets widened.
        return new AffineMatrix3(CornerOne.ToSingle(), CornerThree.ToSingle(), CornerFour.ToSingle(), CornerTwo.ToSingle(), OffsetX, OffsetY);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsClipped() {
        // True only for the exact identity with zero offsets.
        return OffsetX == 0 && OffsetY == 0 && CornerOne.IsOne() && CornerTwo.IsOne() && CornerThree.IsZero() && CornerFour.IsZero();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsRotated() {
        // The determinant M11*M22 - M12*M21 is compared in raw units using long products, which
        // cannot overflow for two Int32 values. Beyond a non-zero determinant, both diagonal or
        // both off-diagonal entries must have magnitude at least 1e-4. Example: the identity
        // passes, while M11 1 with the other three entries 0 fails.
        return (long) CornerOne.Raw*CornerTwo.Raw != (long) CornerThree.Raw*CornerFour.Raw &&
               ((System.Math.Abs(CornerOne.ToDouble()) >= 1.0E-4 && System.Math.Abs(CornerTwo.ToDouble()) >= 1.0E-4) ||
                (System.Math.Abs(CornerThree.ToDouble()) >= 1.0E-4 && System.Math.Abs(CornerFour.ToDouble()) >= 1.0E-4));
    }

    /// <summary>
    /// Transforms the point (x, y) using our matrix and return the result in the out params.
    /// </summary>
    public void Transform(double x, double y, out double resultX, out double resultY) {
        // Example: M11 2, M22 3, no off-diagonal terms and offsets 10 and 20 map (1, 1) to (12,
        // 23).
        resultX = x*CornerOne.ToDouble() + y*CornerFour.ToDouble() + OffsetX;
        resultY = x*CornerThree.ToDouble() + y*CornerTwo.ToDouble() + OffsetY;
    }

    /// <summary>
    /// The ILayoutMetrics members return stored parts directly: left and top are the offsets, right
    /// and bottom M11 and M22, width and height M12 and M21.
    /// </summary>
    double ILayoutMetrics.GetLeft() {
        return OffsetX;
    }

    double ILayoutMetrics.GetTop() {
        return OffsetY;
    }

    double ILayoutMetrics.GetRight() {
        return CornerOne.ToDouble();
    }

    double ILayoutMetrics.GetBottom() {
        return CornerTwo.ToDouble();
    }

    double ILayoutMetrics.GetWidth() {
        return CornerThree.ToDouble();
    }

    double ILayoutMetrics.GetHeight() {
        return CornerFour.ToDouble();
    }

    /// <summary>
    /// This is the length of the column (M11, M12); for example, 3 and 4 give 5.
    /// </summary>
    double ILayoutMetrics.GetMarginLeft() {
        var first = CornerOne.ToDouble();
        var second = CornerThree.ToDouble();
        return System.Math.Sqrt(first*first + second*second);
    }

    /// <summary>
    /// This is the length of (M22, M21).
    /// </summary>
    double ILayoutMetrics.GetMarginTop() {
        var first = CornerTwo.ToDouble();
        var second = CornerFour.ToDouble();
        return System.Math.Sqrt(first*first + second*second);
    }

    double ILayoutMetrics.GetMarginRight() {
        // Passes M11, M12, M21 and M22 in that order.
        return NumericHelper.WeightedPhase(CornerOne.ToDouble(), CornerThree.ToDouble(), CornerFour.ToDouble(), CornerTwo.ToDouble());
    }
}
