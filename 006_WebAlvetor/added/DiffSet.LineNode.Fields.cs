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
