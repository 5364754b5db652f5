partial class DiffSet
{
	partial class LineNode
	{
		private StatefulNode node;

		public StatefulNode Binding
		{
			get { return node; }
		}

		public StatefulNode LineBinding
		{
			get { return node; }
		}
	}
}
