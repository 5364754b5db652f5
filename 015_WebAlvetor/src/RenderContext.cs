/// <exclude/>
internal sealed class RenderContext {

	/// <exclude/>
	public AffineMatrix2 Transform;

	/// <exclude/>
	public aej Session;

	/// <exclude/>
	public NativeGraphicsUnit Quality;

	/// <exclude/>
	public double Scale;

	/// <exclude/>
	public cbd Palette;

	/// <exclude/>
	public dcz Target;

	/// <exclude/>
	public apm Frame;

	/// <exclude/>
	public RenderContext() {
		// aitl runs on Transform before Quality and Scale get their defaults, lld and 1.0.
		this.Transform.aitl();

		this.Quality = NativeGraphicsUnit.lld;
		this.Scale = 1.0;
		return;
	}

	/// <exclude/>
	public ref LockScope GetLonRef() {
		// Session must be set first. The returned reference points into Session's own lon field,
		// so writes through it change that field.
		return ref this.Session.mgb.lon;
	}

	/// <exclude/>
	public void Finish() {
		// Finish does nothing while Session is null.
		if (this.Session != null) {
			this.Session.mgf();
		}
	}
}
