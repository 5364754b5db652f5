/*
 * Holds what a proxy needs to create and call instances: the factory, the binder, a serialization
 * context and a request token. The token and context can be created on demand. A token the proxy
 * created itself, or was told it owns through the constructor flag, is disposed once by Dispose.
 * Subclasses supply InvokeOnce and Execute.
 */
using System;
using System.Reflection;

abstract class ProxyBase : IDisposable
{
    protected ProxyBase
    (
        SerializationCache configuration,
        Func<object> createHandle,
        DocumentOptions parameters,
        ITextSession requestToken,
        bool implicitRequestToken
    )
    {
        Configuration = configuration;
        Factory = createHandle;
        Binder = parameters;
        _requestToken = requestToken;
        _implicitRequestToken = implicitRequestToken;
    }

    public virtual void Dispose()
    {
        // The flag is cleared first, so a second Dispose leaves the token alone.
        if (_implicitRequestToken)
        {
            _implicitRequestToken = false;
            if (_requestToken != null)
                _requestToken.Dispose();
        }
    }

    /// <summary>
    ///   Creator function for on-demand generation of new instances.
    /// </summary>
    public readonly Func<object> Factory;

    public readonly DocumentOptions Binder;

    SerializationCache Configuration;
    ITextSession _requestToken;
    bool _implicitRequestToken;

    public static object CreateInstance<T>() where T : new()
    {
        return Activator.CreateInstance<T>();
    }

    public ITextSession GetResource()
    {
        return _requestToken;
    }

    public SerializationCache GetContext()
    {
        return Configuration;
    }

    public void EnsureResource()
    {
        if (_requestToken == null)
        {
            // A token created here is marked as owned, so Dispose releases it.
            _requestToken = new TempFileBuffer();
            _implicitRequestToken = true;
        }
    }

    public void EnsureContext()
    {
        if (Configuration == null)
        {
            Configuration = new SerializationCache();
        }
    }

    public abstract BindingCache InvokeOnce(BindingCache target, object instance, MethodBase method, bool invokeAttributes);

    public abstract object Execute(BindingCache target, object instance, MethodBase method, object[] parameters, out int resultCode);
}
