/// <summary>
/// Holds a current value of type T0 for an ElementContext and lets derived classes create typed
/// proxies, with a shortcut overload that passes zero width and height and false. Each
/// LoadFromProxy overload copies akfi from the item list or scope node into the current value when
/// one is present, and otherwise leaves the previous value unchanged.
/// </summary>
internal abstract class ProxyHolder<T0> : ElementContext
{
    protected T0 currentValue;
    protected ProxyHolder(BoundingBox2 format, int width, int height) : base(format, width, height) { }
    protected abstract override ResultBase<T0> CreateProxy(Codecs.dkh bounds, int width, int height, double threshold, bool reserved);
    public T0 GetValue()
    {
        return currentValue;
    }
    public void SetValue(T0 value)
    {
        currentValue = value;
    }

    public ResultBase<T0> CreateProxy(Codecs.dkh bounds, double threshold)
    {
        return CreateProxy(bounds, 0, 0, threshold, false);
    }

    public void LoadFromProxy<ProxyFactoryT>(ResolvedItem<ProxyFactoryT, T0> proxy) where ProxyFactoryT : Codecs.Builder<ProxyFactoryT, T0>, new()
    {
        if (proxy.GetItemList() != null)
        {
            currentValue = proxy.GetItemList().akfi();
        }
    }
    public void LoadFromProxy<ProxyFactoryT>(ScopeStack<ProxyFactoryT, T0>.ScopeFrame environment) where ProxyFactoryT : Codecs.Builder<ProxyFactoryT, T0>, new()
    {
        if (environment.GetNode() != null)
        {
            currentValue = environment.GetNode().akfi();
        }
    }
}
