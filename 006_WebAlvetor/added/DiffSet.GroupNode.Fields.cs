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
