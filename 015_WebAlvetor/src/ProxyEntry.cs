/// <summary>
/// A flag entry carrying a code, whose state is always Proxy.
/// </summary>
internal sealed class ProxyEntry : FlagBase
	{
	public readonly int Code;

	public ProxyEntry ( int id, int code ) : base ( AttributeKind.None, id )
		{
		Code = code;
		}

	public override ItemState GetState()
		{
		return ItemState.Proxy;
		}
	}
