/// <summary>
/// Layer that applies the attributes read at load time while it advances.
/// </summary>
internal sealed class ScriptedLayer : Layer {
	#region fields

	#pragma warning disable 8618
	// Attributes read when loading.
	private AttributeReader2 attributes;
	#pragma warning restore 8618
	#endregion
	#region constructors

	/// <summary>
	/// The layer starts disabled, and its attributes and children are read during construction.
	/// </summary>
	public ScriptedLayer(ElementNode2 node)
		: base(node, new Layer.LayerOptions()) {
		this.Enabled = false;
		this.Load();
	}

	public override void Load() {
		// The scope read here is popped only after the children are read, so the two calls stay
		// paired around ReadChildren.
		this.attributes = this.Context.GetLoadContext().ReadScope(this.Reader);

		this.Context.ReadChildren(ManifestStrings.ResolveString(-42217739), this, this.Children);

		this.Context.GetLoadContext().PopScope();
	}
	#endregion
	#region public methods

	/// <summary>
	/// Attributes are applied only around the base advance and reset after it. With no attributes,
	/// the state is left untouched.
	/// </summary>
	protected override void OnAdvance(SessionState state, ElementNode2.PendingState pending) {
		if (this.attributes != null) {
			state.Apply(this.attributes);
		}
		base.OnAdvance(state, pending);
		if (this.attributes != null) {
			state.Reset();
		}
	}

	/// <summary>
	/// Sealed and empty, so writing this layer emits no content.
	/// </summary>
	public sealed override void Write(ContentWriter writer, ContextHolder context, ScopeStack scopes) {
	}
	#endregion
}
