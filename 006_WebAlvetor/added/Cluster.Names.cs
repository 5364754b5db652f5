// Cluster's fields under the names its callers (TextLayoutBuilder, ExportSettings4, TextLine) use: Line = item (its
// one TextLine: "a leaf wraps one TextLine"), Parent = parent (its one Cluster field, set by the grouping
// constructor), ColumnBounds = childBoxes (its one BoundsRect2[]), Role (set by TextLayoutBuilder on the lines of a
// region) / Label / Name (read back through TextLine.Page) = subtypeIdentifier (its one string field).
// Not done: Id and HeaderRows/HeaderRowCount (two int slots for the two int fields cellSize/preferredSize), Header.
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

	public string Label { get { return subtypeIdentifier; } }

	public string Name { get { return subtypeIdentifier; } }
}
