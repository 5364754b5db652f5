// Restored for the build: fields of DiffSet.GroupNode missing from every copy; their types follow from what the code stores in them.
// The node's RichTextElement (the text field, set by the constructor) is read as `GroupBinding` by ScriptDocument,
// `Text` by ShapeRenderer and `Element` by the script host, as ElementNode's SequenceNode is read as `Binding`.
partial class DiffSet
{
	partial class GroupNode
	{
		private RichTextElement uvx;

		public RichTextElement GroupBinding
		{
			get { return uvx; }
		}

		public RichTextElement Text
		{
			get { return uvx; }
		}

		public RichTextElement Element
		{
			get { return uvx; }
		}
	}
}
