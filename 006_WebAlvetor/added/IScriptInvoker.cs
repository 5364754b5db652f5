// Restored for the build: missing from every copy. The call-site's invoker of one worker instance, implemented by
// DeferredInvoker (in this process) and RemoteProcessProxy (in a worker process). Its members are the ones the two
// share: the timeout (GetDepth/SetDepth), the start (DeferredInvoker's hidden-key name; RemoteProcessProxy.HostCall)
// and the call (DeferredInvoker's hidden-key name, which InterfaceProxy also gives ProxyBase's call; same parameter
// list as RemoteProcessProxy.__CallEnd).
internal partial interface IScriptInvoker : System.IDisposable
{
    int? GetDepth();
    void SetDepth(int? value);
    void __nc7f2f9e2456c529f880eaff1();
    object __n6bc32919510c2fb9a9c3bedf(IMethodCallLogger logger, object self, object target, System.Reflection.MethodBase method, object[] parameters, object[] rawParameters, out int outParamsCount);
}
