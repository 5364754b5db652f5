/// <summary>
/// Wraps an object whose type is resolved by name at runtime. The constructor registers the
/// code-page encoding provider before creating the instance, then looks up a method that takes one
/// object argument. Invoke calls that method on the instance and returns its result as IDisposable,
/// and Dispose disposes the instance.
/// </summary>
sealed class PluginHost : System.IDisposable
{
  private readonly System.IDisposable proxy;
  private readonly System.Reflection.MethodInfo startMethod;

  public PluginHost(string argument)
  {
    System.Type type = RuntimeLoader.GetImageType(ManifestStrings.ResolveString(-42071737));
    System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
    this.proxy = (System.IDisposable) System.Activator.CreateInstance(type, argument);
    this.startMethod = type.GetMethod(ManifestStrings.ResolveString(-42420482), new System.Type[1]
    {
      typeof (object)
    });
  }

  public System.IDisposable Invoke(object state)
  {
    return (System.IDisposable) this.startMethod.Invoke(proxy, new object[1]
    {
      state
    });
  }

  public void Dispose()
  {
    if (this.proxy == null)
      return;
    this.proxy.Dispose();
  }
}
