/*
 * Pairs a SharedHandle2 and its region Descriptor with an optional reference-counted SharedHandle.
 * CopyFrom and TransferFrom call AddRef on the source's Resource before storing it, and Release
 * drops the reference and nulls the field. Clear, ClearWith and SetFrom only update Handle and
 * Descriptor.
 */
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Auto)]
internal struct ResourceHandle {
public SharedHandle2 Handle;
public ClipRegion.RegionSnapshot Descriptor;
public SharedHandle Resource;
public void Clear() {
Handle.Emit(ref Descriptor);
}
public void CopyFrom(ref ResourceHandle a) {
Handle.EmitFrom(ref Descriptor, ref a.Handle, ref a.Descriptor);
if ((a.Resource != null)) {
a.Resource.AddRef();
Resource = a.Resource;
}
}
public void ClearWith(RectangleD a) {
Handle.Emit(ref Descriptor, a);
}
public void SetFrom(ref GeometryPath a) {
Handle.Emit(ref Descriptor, ref a);
}
public void Release() {
if ((Resource != null)) {
Resource.Release();
Resource = null;
}
}
public void TransferFrom(ref ResourceHandle a) {
Handle.TryShare(ref a.Handle);
if ((a.Resource != null)) {
a.Resource.AddRef();
Resource = a.Resource;
}
}
}
