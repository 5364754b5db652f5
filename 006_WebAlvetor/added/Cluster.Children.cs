using System.Collections.Generic;

// Cluster's child list is the field `children` in its own file and `Children` in its two callers
// (TextLayoutBuilder, ExportSettings4: 61 uses); the one list of child clusters, under the callers' name.
internal sealed partial class Cluster
{
	public List<Cluster> Children
	{
		get { return children; }
		set { children = value; }
	}
}
