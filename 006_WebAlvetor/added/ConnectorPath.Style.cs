internal sealed partial class ConnectorPath
{
	public Triple<ItemAccessBase, ValueNode2> Style { get { return PathStyle; } set { PathStyle = value; } }
}
