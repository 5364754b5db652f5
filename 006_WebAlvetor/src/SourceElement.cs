using System;
using System.Collections.Generic;

/// <summary>
/// Element holding a name, a source, an optional priority and a list of items.
/// </summary>
internal sealed partial class SourceElement : WebAlvetor.IG.Elements.Element {
	#region constructors

	/// <summary>
	/// Initializes a new instance of the SourceElement class that owns its atom.
	/// </summary>
	public SourceElement() {
		// A parameterless instance owns its atom; the parent constructor below may override this
		// through its create mode.
		this.SetOwnsAtom(true);
	}

	public SourceElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
		: this() {
		// The atom constructor throws instead of returning a half-loaded element, so callers never
		// see an invalid instance.
		if (!this.Initialize(atom, document))
			// The specified atom does not represent a valid instance of this element.
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	public SourceElement(IndirectObject document)
		: this() {
		if (!this.Initialize(document))
			// The specified object does not contain a valid instance of this element.
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	/// <summary>
	/// Default mode keeps the ownership set by the parameterless constructor; only Owned and Shared
	/// change it.
	/// </summary>
	public SourceElement(WebAlvetor.IG.Elements.Element parent, CreateMode mode = CreateMode.Default)
		: this() {
		switch (mode) {
		case CreateMode.Owned: this.SetOwnsAtom(true); break;
		case CreateMode.Shared: this.SetOwnsAtom(false); break;
		}
		this.AttachDocument(parent.GetDocument());
	}

	#endregion
	#region internal methods

	/// <summary>
	/// The base load must succeed first; a non-dictionary atom is rejected even when the base
	/// accepts it.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) {
		// Only a dictionary atom is a valid instance of this element.
		if (!base.Initialize(atom, document) || !(this.GetAtom() is DictAtom)) return false;
		return true;
	}

	internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[] {
			ManifestStrings.ResolveString(-42070441),
			ManifestStrings.ResolveString(-42024209),
		});
	}

	/// <summary>
	/// Base kinds take precedence; zero from the base means the key is not known there and this
	/// class is asked.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != 0) return kind;

		if (key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42070441)
			|| key == ManifestStrings.ResolveString(-42024209))
			return ElementFlags.Single;

		if (key == ManifestStrings.ResolveString(-42071027))
			return ElementFlags.Numeric;

		return kind;
	}

	/// <summary>
	/// Every exit, including an early false from Visit or a caught exception, still clears the
	/// visitor and ends the element in the finally block.
	/// </summary>
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) return;

			base.Accept(visitor);

			SetVisitor(visitor);

			// Name.
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			{
				string name = this.GetName30();
				if (name != ManifestStrings.ResolveString(-42022096) && name != null)
					visitor.ProcessOperator(name);
			}

			// Source.
			visitor.BeginKey(ManifestStrings.ResolveString(-42070441));
			{
				string source = this.GetSource();
				// A null source both opens a block and skips the operator check, since the final
				// condition excludes null.
				if (source == null)
					// Missing value.
					visitor.BeginBlock();
				if (source != ManifestStrings.ResolveString(-42024901)
					&& source != ManifestStrings.ResolveString(-42024911)
					&& source != ManifestStrings.ResolveString(-42029556)
					&& source != null)
					visitor.ProcessOperator(source);
			}

			// Items.
			visitor.BeginKey(ManifestStrings.ResolveString(-42024209));
			{
				System.Collections.Generic.IList<string> items = this.GetItems();
				if (items != null) {
					int count = items.Count;

					// The item cache only sees the visitor while the items are read; the finally
					// resets it even if reading throws.
					try {
						this.ItemCache.SetVisitor(this.GetVisitor());

						for (int index = 0; index < count; index++)
							_ = items[index];
					}
					finally {
						this.ItemCache.SetVisitor(null);
					}
				}
			}

			// Priority.
			visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
			{
				System.Nullable<int> priority = this.GetPriority();
				// Comparisons with a null priority are false, so a missing priority reports
				// nothing; only values outside one to three are reported.
				if (priority < 1)
					visitor.ProcessOperator(priority.ToString());
				if (priority > 3)
					visitor.ProcessOperator(priority.ToString());
			}

			return;
		}
		catch (System.Exception ex) {
			visitor.ReportError(this, ex);
		}
		finally {
			SetVisitor(null);

			visitor.EndElement(this);
		}
	}

	/// <summary>
	/// Gets the value of the name key.
	/// </summary>
	/// <returns>Name value.</returns>
	public string GetName30() {
		return GetStringValue(
			ManifestStrings.ResolveString(-42045466));
	}

	/// <summary>
	/// Sets the value of the name key.
	/// </summary>
	/// <param name="value">Name value.</param>
	public void SetName(string value) {
		SetStringValue(
			ManifestStrings.ResolveString(-42045466),
			value
		);
	}

	/// <summary>
	/// Gets the value of the source key.
	/// </summary>
	/// <returns>Source value.</returns>
	public string GetSource() {
		string value;
		return value = GetStringValue(
			ManifestStrings.ResolveString(-42070441));
	}

	/// <summary>
	/// Sets the value of the source key.
	/// </summary>
	/// <param name="value">Source value.</param>
	public void SetSource(string value) {
		SetStringValue(
			ManifestStrings.ResolveString(-42070441),
			value
		);
	}

	/// <summary>
	/// Gets the value of the optional priority key.
	/// </summary>
	/// <returns>Priority value.</returns>
	public System.Nullable<int> GetPriority() {
		return GetIntValue(
			ManifestStrings.ResolveString(-42071027));
	}

	/// <summary>
	/// Sets the value of the optional priority key.
	/// </summary>
	/// <param name="value">Priority value.</param>
	public void SetPriority(System.Nullable<int> value) {
		SetIntValue(
			ManifestStrings.ResolveString(-42071027),
			value
		);
	}

	#endregion
	#region public methods

	/// <summary>
	/// After release the item cache is dropped, so it must not be used again.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		// Clear references.
		ItemCache = null;
	}

	#endregion
	#region fields

	#pragma warning disable 8618, 0414
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	// Collection of items.
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> ItemCache;
	#pragma warning restore 8618, 0414
	#endregion
}
