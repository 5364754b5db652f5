/// <summary>
/// Holds one T0 value on top of a GeometryOperation; it can be set directly or loaded from a result
/// set or from a stack frame's payload. Each LoadFrom leaves the value unchanged when its source is
/// null. The two-argument CreateProxy passes zero width and height and sets exact to false.
/// </summary>
internal abstract class ValueHolder<T0> : GeometryOperation
{
	protected T0 current;

	protected abstract override CollectionSource<T0> CreateProxy(PdfImageSupport.DisposableResource resource, int width, int height, double scale, bool exact);

	protected ValueHolder(Bounds3 a, int b, int e)
		: base(a, b, e)
	{
	}

	public T0 GetValue()
	{
		return current;
	}

	public void SetValue(T0 a)
	{
		current = a;
	}

	public CollectionSource<T0> CreateProxy(PdfImageSupport.DisposableResource a, double b)
	{
		return CreateProxy(a, 0, 0, b, false);
	}

	public void LoadFrom<ProxyFactoryT>(PairStoreResultBase<ProxyFactoryT, T0> a) where ProxyFactoryT : PdfImageSupport.ICodec<ProxyFactoryT, T0>, new()
	{
		if (a.GetResultSet() != null)
		{
			current = a.GetResultSet().GetValue();
		}
	}

	public void LoadFrom<ProxyFactoryT>(StateStack<ProxyFactoryT, T0>.StackFrame a) where ProxyFactoryT : PdfImageSupport.ICodec<ProxyFactoryT, T0>, new()
	{
		if (a.GetPayload() != null)
		{
			current = a.GetPayload().GetValue();
		}
	}
}
