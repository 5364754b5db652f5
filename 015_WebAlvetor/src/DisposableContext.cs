/*
 * Abstract base that carries a serialization cache, an object factory, connection options and a
 * text source, and records whether it owns that text source. Subclasses supply target resolution
 * and invocation. Dispose releases the text source only while this instance owns it.
 */
using System;
using System.Reflection;

#nullable disable

internal abstract class DisposableContext : IDisposable
{
  private SerializationCache context;
  public readonly Func<object> Factory;
  public readonly ConnectionOptions Binder;
  private ITextSource handler;
  private bool ownsHandler;

  protected DisposableContext(
    SerializationCache context,
    Func<object> factory,
    ConnectionOptions binder,
    ITextSource handler,
    bool ownsHandler)
  {
    this.context = context;
    this.Factory = factory;
    this.Binder = binder;
    this.handler = handler;
    this.ownsHandler = ownsHandler;
  }

  /// <summary>
  /// Its signature matches Func&lt;object&gt;, so CreateNew&lt;T&gt; can be passed as the factory.
  /// </summary>
  public static object CreateNew<T>() where T : new() => new T();

  public virtual void Dispose()
  {
    // Ownership is cleared before disposing, so a second Dispose call does nothing.
    if (!this.ownsHandler)
      return;
    this.ownsHandler = false;
    if (this.handler == null)
      return;
    this.handler.Dispose();
  }

  public ITextSource GetHandler() => this.handler;

  public SerializationCache GetContext() => this.context;

  public void EnsureHandler()
  {
    if (this.handler != null)
      return;
    // A handler created here becomes owned and is disposed by Dispose. A handler supplied to the
    // constructor keeps the ownership given there.
    this.handler = new NativeGeneralException();
    this.ownsHandler = true;
  }

  public void EnsureContext()
  {
    if (this.context != null)
      return;
    // The cache is created on demand; Dispose does not touch it.
    this.context = new SerializationCache();
  }

  public abstract ProxyTarget ResolveTarget(
    ProxyTarget target,
    object instance,
    MethodBase method,
    bool flag);

  public abstract object InvokeTarget(
    ProxyTarget target,
    object instance,
    MethodBase method,
    object[] arguments,
    out int result);
}
