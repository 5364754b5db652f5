// Restored for the build: fields of DiffSet.LineNode missing from every copy; their types follow from what the code stores in them.
// The node's StatefulNode (the button instance, set by the constructor) is read as `Binding` by ShapeRenderer and as
// `LineBinding` by ScriptDocument, as ElementNode's SequenceNode is read as `Binding`.
partial class DiffSet
{
	partial class LineNode
	{
		private StatefulNode uvy;

		public StatefulNode Binding
		{
			get { return uvy; }
		}

		public StatefulNode LineBinding
		{
			get { return uvy; }
		}
	}
}
