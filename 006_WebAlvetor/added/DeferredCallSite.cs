using System;
using System.Reflection;

internal sealed partial class DeferredCallSite : ProxyBase
{
    /// <summary>
    /// The interface proxy the calls come through; calls aimed at it go to the worker's instance.
    /// </summary>
    internal object ProxyTarget;

    private IScriptInvoker invoker;
    private int? timeout;

    public DeferredCallSite(SerializationCache configuration, Func<object> createHandle, DocumentOptions parameters, ITextSession requestToken, bool implicitRequestToken)
        : base(configuration, createHandle, parameters, requestToken, implicitRequestToken)
    {
    }

    private static bool RunsInProcess(ProxyBase owner)
    {
        return owner.Binder.GetDocument() == JobPriority.High;
    }

    /// <summary>
    /// Binds a method for a call: a remote call gets RemoteProcessProxy's call description (null when
    /// needsHostDelegate is off: the listener is only checked); an in-process call needs none.
    /// </summary>
    internal static BindingCache EmitCallFor(BindingCache target, ProxyBase owner, object self, object instance, MethodBase method, bool needsHostDelegate)
    {
        if (RunsInProcess(owner))
            return null;
        return RemoteProcessProxy.CreateProxy(target, self, instance, method, needsHostDelegate);
    }

    /// <summary>
    /// Prepares one call before the attempts: RemoteProcessProxy's request, or DeferredInvoker's tracker.
    /// </summary>
    internal static IMethodCallLogger PrepareCall(BindingCache target, ProxyBase owner, object self, MethodBase method, object[] parameters)
    {
        if (RunsInProcess(owner))
            return DeferredInvoker.CreateTracker(method, parameters);
        return RemoteProcessProxy.BeginCall(target, self, method, parameters);
    }

    /// <summary>
    /// Runs once after the proxy is set up, as ProxyHandle does for its pool: the factory's target is checked.
    /// </summary>
    public void MarkPending()
    {
        InvokeOnce(null, Factory.Target, Factory.Method, false);
    }

    public int? GetPriority()
    {
        return timeout;
    }

    /// <summary>
    /// Null means no timeout; a running RemoteProcessProxy keeps its last timeout then (it rejects null).
    /// </summary>
    public void SetPriority(int? value)
    {
        lock (this)
        {
            timeout = value;
            if (invoker != null && (value.HasValue || invoker is DeferredInvoker))
                invoker.SetDepth(value);
        }
    }

    public bool IsCompleted()
    {
        return invoker != null;
    }

    public void Initialize()
    {
        IScriptInvoker current;
        lock (this)
        {
            current = invoker;
            invoker = null;
        }
        if (current != null)
            current.Dispose();
    }

    private IScriptInvoker GetInvoker()
    {
        lock (this)
        {
            if (invoker == null)
            {
                IScriptInvoker created = RunsInProcess(this) ? new DeferredInvoker(Factory) : new RemoteProcessProxy(this);
                try
                {
                    if (timeout.HasValue)
                        created.SetDepth(timeout);
                    created.Start();
                }
                catch
                {
                    created.Dispose();
                    throw;
                }
                invoker = created;
            }
            return invoker;
        }
    }

    public object Execute(IMethodCallLogger logger, object self, object instance, MethodBase method, object[] parameters, object[] rawParameters, out int resultCode)
    {
        return GetInvoker().InvokeMethod(logger, self, instance, method, parameters, rawParameters, out resultCode);
    }

    public override BindingCache InvokeOnce(BindingCache target, object instance, MethodBase method, bool invokeAttributes)
    {
        return EmitCallFor(target, this, ProxyTarget, instance, method, invokeAttributes);
    }

    public override object Execute(BindingCache requestState, object instance, MethodBase method, object[] parameters, out int resultCode)
    {
        IMethodCallLogger logger = PrepareCall(requestState, this, ProxyTarget, method, parameters);
        return Execute(logger, ProxyTarget, instance, method, parameters, parameters, out resultCode);
    }

    public override void Dispose()
    {
        Initialize();
        base.Dispose();
    }
}
