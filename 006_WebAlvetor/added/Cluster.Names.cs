// Cluster's fields under the names its callers use: Line, Parent, ColumnBounds and Role.
internal sealed partial class Cluster
{
	public TextLine Line
	{
		get { return item; }
		set { item = value; }
	}

	public Cluster Parent
	{
		get { return parent; }
		set { parent = value; }
	}

	public BoundsRect2[] ColumnBounds
	{
		get { return childBoxes; }
		set { childBoxes = value; }
	}

	public string Role
	{
		get { return subtypeIdentifier; }
		set { subtypeIdentifier = value; }
	}
}
