// Restored for the build: the path and region forms of the clip calls ImageGlue8's and ImageGlue9's Graphics make
// through IGraphicsContext (SetClip(ref path), SetClip(ref region, relative), IntersectClip/UnionClip(ref path | ref
// region)), beside the rectangle forms the interface declares; its one implementer, GraphicsCanvas, declares them
// public with these parameter lists.
internal partial interface IGraphicsContext<T0>
{
    void SetClip([System.Runtime.InteropServices.In] ref GeometryPath p0);
    void SetClip([System.Runtime.InteropServices.In] ref ResourceHandle p0, bool p1);
    void IntersectClip([System.Runtime.InteropServices.In] ref GeometryPath p0);
    void IntersectClip([System.Runtime.InteropServices.In] ref ResourceHandle p0);
    void UnionClip([System.Runtime.InteropServices.In] ref GeometryPath p0);
    void UnionClip([System.Runtime.InteropServices.In] ref ResourceHandle p0);
}
