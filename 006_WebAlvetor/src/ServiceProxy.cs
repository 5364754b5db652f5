internal sealed partial class ServiceProxy<T> : System.IDisposable where T : class {
    private T proxyInstance;
    [System.Security.SecuritySafeCriticalAttribute]
    private ServiceProxy(DeferredCallSite site) {
        if (!typeof(T).IsInterface) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42344854));
        }
        callSite = site;
        InterfaceProxy proxy = InterfaceProxy.Create<T>(callSite);
        proxyInstance = (T)proxy.AsProxy();
        callSite.ProxyTarget = proxy.targetObject = proxyInstance;
        callSite.MarkPending();
    }
    /// <summary>
    /// Forwards to the call site when one is set, and does nothing else.
    /// </summary>
    public void Dispose() {
        if (callSite != null) {
            callSite.Dispose();
        }
    }
    public T GetProxy() {
        return proxyInstance;
    }
    public System.Nullable<int> GetTimeout() {
        return callSite.GetPriority();
    }
    public void SetTimeout(System.Nullable<int> value) {
        // Null is accepted and passed on. Zero or any negative value throws ArgumentException, so
        // SetTimeout(-5) throws while SetTimeout(30) reaches the call site.
        if (value.HasValue && value.Value <= 0) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42345933));
        }
        callSite.SetPriority(value);
    }
    public DocumentOptions GetProperties() {
        return callSite.Binder;
    }
    public void AddProperty(DocumentOptions options) {
        callSite.Binder.CopyFrom(options);
    }
    public bool IsOpen() {
        return callSite.IsCompleted();
    }
    public void Close() {
        callSite.Initialize();
    }
    [System.Security.SecuritySafeCriticalAttribute]
    public TDelegate CreateRemoteDelegate<TDelegate>(TDelegate callback) where TDelegate : class {
        System.Delegate handlerDelegate = callback as System.Delegate;
        if (handlerDelegate == null) {
            throw callback == null ? new System.ArgumentNullException(ManifestStrings.ResolveString(-42344823)) : new System.ArgumentException(ManifestStrings.ResolveString(-42344866), ManifestStrings.ResolveString(-42344772));
        }
        if (handlerDelegate.Target == proxyInstance) {
            return callback;
        }
        InterfaceProxy proxy;
        if (handlerDelegate.Target != null) {
            proxy = InterfaceProxy.Unwrap(handlerDelegate.Target) as InterfaceProxy;
            if (proxy != null && proxy.handler == callSite) {
                return callback;
            }
        }
        CachedInvoker invoker = handlerDelegate.Target as CachedInvoker;
        if (invoker != null && invoker.Binder == callSite) {
            return callback;
        }
        // Any other delegate needs a declaring type that is MarshalByRef, or ArgumentException is
        // thrown.
        if (!handlerDelegate.Method.ReflectedType.IsMarshalByRef) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42344828), ManifestStrings.ResolveString(-42344757));
        }
        // A CachedInvoker bound elsewhere is unwrapped. The new proxy takes the invoker's target
        // and method rather than the invoker itself, and the delegate is rebuilt over the proxy.
        if (invoker != null) {
            proxy = InterfaceProxy.Create(invoker.Method.ReflectedType, callSite);
            proxy.targetObject = invoker.Target;
            proxy.Bind(invoker.Method);
            return (TDelegate)(object)System.Delegate.CreateDelegate(typeof(TDelegate), proxy.AsProxy(), invoker.Method);
        }
        proxy = InterfaceProxy.Create(handlerDelegate.Method.ReflectedType, callSite);
        proxy.targetObject = handlerDelegate.Target;
        proxy.Bind(handlerDelegate.Method);
        return (TDelegate)(object)System.Delegate.CreateDelegate(typeof(TDelegate), proxy.AsProxy(), handlerDelegate.Method);
    }
}
