internal partial interface IScriptInvoker : System.IDisposable
{
    int? GetDepth();
    void SetDepth(int? value);
    void Start();
    object InvokeMethod(IMethodCallLogger logger, object self, object target, System.Reflection.MethodBase method, object[] parameters, object[] rawParameters, out int outParamsCount);
}
