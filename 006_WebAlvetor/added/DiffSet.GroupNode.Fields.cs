partial class DiffSet
{
	partial class GroupNode
	{
		private RichTextElement element;

		public RichTextElement GroupBinding
		{
			get { return element; }
		}

		public RichTextElement Text
		{
			get { return element; }
		}

		public RichTextElement Element
		{
			get { return element; }
		}
	}
}
