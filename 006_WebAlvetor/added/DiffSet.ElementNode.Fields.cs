partial class DiffSet
{
	partial class ElementNode
	{
		internal SequenceNode binding;

		public SequenceNode Binding
		{
			get { return binding; }
		}
	}
}
