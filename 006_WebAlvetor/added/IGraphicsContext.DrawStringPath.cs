// Restored for the build: the path form of DrawString that ImageGlue8's and ImageGlue9's Graphics.DrawString(…,
// GraphicsPath, …) make through IGraphicsContext (ImageGlue8 calls it DrawString, ImageGlue9 DrawStringOnPath), beside
// the rectangle form the interface declares; its one implementer, GraphicsCanvas, declares it public with this
// parameter list.
internal partial interface IGraphicsContext<T0>
{
    void DrawString<FontT>(string p0, [System.Runtime.InteropServices.In] ref FontT p1, ObjectCloner p2,
        System.Nullable<StrokeStyle> p3, GeometryPath p4, [System.Runtime.InteropServices.In] ref RenderState p5)
        where FontT : IStyledRun<FontT, T0>;
}
