sealed class ReferenceHolder {
	private IClipTarget owner;
	public ReferenceHolder() {
	}
	public IClipTarget GetOwner() {
		return owner;
	}
	/// <summary>
	/// The returned copy has no owner. The call adds this holder, not the copy, to the owner's
	/// children.
	/// </summary>
	public ReferenceHolder Duplicate() {
		ReferenceHolder copy = new ReferenceHolder();
		if (owner != null) {
			owner.AddChild(this);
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
