internal sealed partial class Cluster
{
	public int Id { get; set; }

	public int HeaderRows { get; set; }

	public int HeaderRowCount { get { return HeaderRows; } }

	public Cluster Header { get { return (HeaderRows > 0 && children.Count > 0) ? children[0] : null; } }
}
