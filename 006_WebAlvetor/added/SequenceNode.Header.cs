internal sealed partial class SequenceNode
{
	public TileSource GetHeader()
	{
		return model;
	}

	public DiffSet GetProperties()
	{
		return tracker;
	}

	public Expression2.ScriptObject zgs()
	{
		return GetContext();
	}
}
