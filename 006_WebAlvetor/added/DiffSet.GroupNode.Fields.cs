partial class DiffSet
{
	partial class GroupNode
	{
		private RichTextElement element;

		public RichTextElement GroupBinding
		{
			get { return element; }
		}
	}
}
