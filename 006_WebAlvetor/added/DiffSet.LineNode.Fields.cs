partial class DiffSet
{
	partial class LineNode
	{
		private StatefulNode node;

		public StatefulNode LineBinding
		{
			get { return node; }
		}
	}
}
