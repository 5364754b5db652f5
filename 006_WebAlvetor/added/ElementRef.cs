internal partial struct ElementRef
{
	public OperationQueue Owner;

	public ElementRef(OperationQueue owner) {
		Owner = owner;
	}

	internal sealed class ElementRefHolder
	{
		private ElementRef element;
		public ElementRefHolder(ref ElementRef element) {
			this.element = element;
		}
		public bool IsSameAs(ElementRef other) {
			return IndirectObject.AreSame(this.element.Owner.Source, other.Owner.Source);
		}
	}
}
