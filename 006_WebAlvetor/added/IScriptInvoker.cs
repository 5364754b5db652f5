internal partial interface IScriptInvoker : System.IDisposable
{
    int? GetDepth();
    void SetDepth(int? value);
    void Start();
    object __n6bc32919510c2fb9a9c3bedf(IMethodCallLogger logger, object self, object target, System.Reflection.MethodBase method, object[] parameters, object[] rawParameters, out int outParamsCount);
}
