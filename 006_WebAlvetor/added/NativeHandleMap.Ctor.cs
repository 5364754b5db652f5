// Restored for the build: the constructor ElementTransformHelper calls (`new NativeHandleMap(target, () =>
// target.nativeDocument)`), missing from every copy. It sets what the class's own members use: the owner kept alive
// across native calls, the document accessor (Dispose hands the handle back through it, Load reads the mappings through
// it), the three maps Load fills, and the handle: the import state of the target document, which the declared
// NDoc_AddImageDocStateCreate(doc) makes ("state comes from AddImageDocStateCreate and can be reused across several
// pages from the same source"; ElementTransformHelper.InvokeNative passes GetHandle() as that state to
// NativeHandle5.Process). The wrapper over that entry point is NativeHandle5's (CreateImportState).
internal sealed partial class NativeHandleMap
{
  public NativeHandleMap(object owner, System.Func<NativeHandle5> nativeApi)
  {
    this.owner = owner;
    this.nativeApi = nativeApi;
    ForwardMap = new System.Collections.Generic.Dictionary<long, long>();
    ReverseMap = new System.Collections.Generic.Dictionary<long, long>();
    NewKeys = new System.Collections.Generic.HashSet<long>();
    SetHandle(nativeApi.Invoke().CreateImportState());
    System.GC.KeepAlive(owner);
  }
}
