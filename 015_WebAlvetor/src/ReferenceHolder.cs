sealed class ReferenceHolder {
	private IClipTarget owner;
	public ReferenceHolder() {
	}
	public IClipTarget GetOwner() {
		return owner;
	}
	/// <summary>
	/// The copy is added to the owner's children; the owner's AddChild attaches it, as for any child.
	/// </summary>
	public ReferenceHolder Duplicate() {
		ReferenceHolder copy = new ReferenceHolder();
		if (owner != null) {
			owner.AddChild(copy);
		}
		return copy;
	}
	public void Detach() {
		if (owner != null) {
			owner.RemoveChild(this);
			owner = null;
		}
	}
	/// <summary>
	/// The holder is removed from its old owner, but it is not added to the new target's children.
	/// </summary>
	public void Attach(IClipTarget target) {
		if (owner != null) {
			owner.RemoveChild(this);
		}
		owner = target;
	}
	internal void SetOwnerDirect(IClipTarget target) {
		owner = target;
	}
}
