// RemoteProcessProxy as IScriptInvoker.
internal sealed partial class RemoteProcessProxy
{
    void IScriptInvoker.Start()
    {
        HostCall();
    }

    object IScriptInvoker.InvokeMethod(IMethodCallLogger logger, object self, object target, System.Reflection.MethodBase method, object[] parameters, object[] rawParameters, out int outParamsCount)
    {
        return __CallEnd(logger, self, target, method, parameters, rawParameters, out outParamsCount);
    }
}
