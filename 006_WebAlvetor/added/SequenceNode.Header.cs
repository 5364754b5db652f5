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
}
