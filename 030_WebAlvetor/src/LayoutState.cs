/*
 * Wraps a ClipState value that can start empty or be copied from another state or a Source, then
 * tested against points and narrowed by a Source's clip.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Holds a clipping state for drawing.
/// </summary>
internal sealed class LayoutState : IDisposable, ClipRegion.IChangeListener {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ClipState Inner;

	public LayoutState() {
		Inner.eiy();
	}

	/// <summary>
	/// A null argument gives the same empty state as the parameterless constructor.
	/// </summary>
	public LayoutState(LayoutState other) {

		if(other != null) {
			Inner.eiy(ref other.Inner);
			return;
		}

		Inner.eiy();
	}

	public LayoutState(Source source) {

		if(source != null) {
			Inner.eiy(ref source.yhh);
			return;
		}

		Inner.eiy();
	}

	~LayoutState() {
		this.Dispose();
	}

	/// <summary>
	/// SuppressFinalize keeps the finalizer from calling eiz a second time after an explicit
	/// Dispose.
	/// </summary>
	public void Dispose() {
		Inner.eiz();
		GC.SuppressFinalize(this);
	}

	public LayoutState Clone() {
		return new LayoutState(this);
	}

	private ref ClipRegion GetRegion() {
		return ref Inner.eiv.rir;
	}

	private ref ClipRegion.TransformState GetTransform() {
		return ref Inner.eiw;
	}

	/// <summary>
	/// Hands back this object as listener only when riu reports true, so OnChanged is reached only
	/// then.
	/// </summary>
	private ClipRegion.IChangeListener GetListener() {

		if(!Inner.eiv.riu()) {
			return null;
		}

		return this;
	}

	void ClipRegion.IChangeListener.OnChanged() {
		Inner.eiv.rix();
	}

	public bool TryApply(Point point) {
		return GetRegion().ContainsPoint(ref GetTransform(), point);
	}

	public void Apply(Source source) {
		Inner.eiz();
		GetRegion().IntersectClip(ref Inner.eiw, ref source.yhh, GetListener());
	}
}
