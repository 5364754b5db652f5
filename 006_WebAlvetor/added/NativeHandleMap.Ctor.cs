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
