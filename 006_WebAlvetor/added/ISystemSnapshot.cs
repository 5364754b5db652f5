internal partial interface ISystemSnapshot
{
    bool IsActive();
    bool IsConnected();
    bool IsReady();
    double GetRatio();
    // Also declared (public) by all four implementers and called through the interface (ElementPairFactory.CreateFor,
    // ColorMatrix3, DrawingRecorder, ShapeRenderer, Expression2.ColorPropertyNode): the kind, the operation, the colour mapping.
    ColorKind GetPrimaryInfo();
    NumericOperation GetSecondaryInfo();
    Color32 Normalize(Color32 color);
    void ReadMetrics(out double m00, out double m01, out double m02, out double m03, out double m10, out double m11, out double m12, out double m13, out double m20, out double m21, out double m22, out double m23, out double m30, out double m31, out double m32, out double m33, out double redShift, out double greenShift, out double blueShift, out double alphaShift);
}
