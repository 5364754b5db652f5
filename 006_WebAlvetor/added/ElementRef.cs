// Restored for the build: missing from every copy; its members follow from the callers (ActionResolver's font
// records): the resolved queue of a font. ElementRefHolder is the list's match predicate, as TargetState.StateHolder:
// the same font when the queues' source objects are the same (the records are counted by that object's id).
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
