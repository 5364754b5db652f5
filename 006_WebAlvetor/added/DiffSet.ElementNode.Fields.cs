// Restored for the build: fields of DiffSet.ElementNode missing from every copy; their types follow from what the code stores in them.
// The node's SequenceNode (set by the constructor) is read as `uvw` by DiffSet.Applier (another class: internal,
// not private) and as `Binding` by ScriptDocument, ShapeRenderer and Expression2 (`SequenceNode target = node.Binding`).
partial class DiffSet
{
	partial class ElementNode
	{
		internal SequenceNode uvw;

		public SequenceNode Binding
		{
			get { return uvw; }
		}
	}
}
