internal partial interface IGraphicsContext<T0>
{
    void DrawString<FontT>(string p0, [System.Runtime.InteropServices.In] ref FontT p1, ObjectCloner p2,
        System.Nullable<StrokeStyle> p3, GeometryPath p4, [System.Runtime.InteropServices.In] ref RenderState p5)
        where FontT : IStyledRun<FontT, T0>;
}
