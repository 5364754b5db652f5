// Restored for the build: ShapeReader copies and sets a figure's style triple as `Style` (`obj.Style = current.Style`,
// `current.Style = currentStyle = style`); ConnectorPath keeps it in PathStyle, which its IPathFigure.Style returns.
internal sealed partial class ConnectorPath
{
	public Triple<ItemAccessBase, ValueNode2> Style { get { return PathStyle; } set { PathStyle = value; } }
}
