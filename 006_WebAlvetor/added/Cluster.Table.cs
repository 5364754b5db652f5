// Restored for the build: written from the callers (the two unused int fields cellSize/preferredSize fit Id and
// HeaderRows equally, nothing favours a pairing): Id = the group number TextLayoutBuilder gives each column group
// (`group.Id = groupId++`); HeaderRows / HeaderRowCount = the table's header row count (TextLayoutBuilder sets the upper
// median of the per-column repeat counts, ExportSettings4 puts rows below it under the table head); Header = the first
// header row, null when the table has none (ExportSettings4 only tests it against null before building the head from
// the rows below HeaderRowCount).
internal sealed partial class Cluster
{
	public int Id { get; set; }

	public int HeaderRows { get; set; }

	public int HeaderRowCount { get { return HeaderRows; } }

	public Cluster Header { get { return (HeaderRows > 0 && children.Count > 0) ? children[0] : null; } }
}
