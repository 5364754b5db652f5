internal partial interface IGraphicsContext<T0>
{
    void SetClip([System.Runtime.InteropServices.In] ref GeometryPath p0);
    void SetClip([System.Runtime.InteropServices.In] ref ResourceHandle p0, bool p1);
    void IntersectClip([System.Runtime.InteropServices.In] ref GeometryPath p0);
    void IntersectClip([System.Runtime.InteropServices.In] ref ResourceHandle p0);
    void UnionClip([System.Runtime.InteropServices.In] ref GeometryPath p0);
    void UnionClip([System.Runtime.InteropServices.In] ref ResourceHandle p0);
}
