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
