using System;
using System.Collections.Generic;

/// <summary>
/// Element holding a title and an optional enabled flag.
/// </summary>
internal sealed class FlaggedElement : GroupElement15 {
	#region constructors

	/// <summary>
	/// Initializes a new instance of the FlaggedElement class.
	/// </summary>
	public FlaggedElement() {
	}

	public FlaggedElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
		: this() {
		if (!this.Initialize(atom, document))
			// The specified atom does not represent a valid instance of this element.
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	public FlaggedElement(IndirectObject document)
		: this() {
		if (!this.Initialize(document))
			// The specified object does not contain a valid instance of this element.
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	public FlaggedElement(WebAlvetor.IG.Elements.Element parent, CreateMode mode = CreateMode.Default)
		: this() {
		switch (mode) {
		case CreateMode.Owned: this.SetOwnsAtom(true); break;
		case CreateMode.Shared: this.SetOwnsAtom(false); break;
		}
		this.AttachDocument(parent.GetDocument());
	}
	#endregion
	#region internal methods

	internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[] {
			ManifestStrings.ResolveString(-42045496),
			ManifestStrings.ResolveString(-42070235),
		});
	}

	/// <summary>
	/// Base kinds win; the third key is recognized here even though it is not among the collected
	/// keys.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != 0) return kind;

		if (key == ManifestStrings.ResolveString(-42045496)
			|| key == ManifestStrings.ResolveString(-42070235)
			|| key == ManifestStrings.ResolveString(-42026276))
			return ElementFlags.Single;

		return kind;
	}

	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) return;

			base.Accept(visitor);

			SetVisitor(visitor);

			// Kind.
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			{
				string kind = this.GetKind();
				if (kind == null)
					// Missing value.
					visitor.BeginBlock();
				// A kind equal to the title key name is not reported as an operator.
				if (kind != ManifestStrings.ResolveString(-42070235) && kind != null)
					visitor.ProcessOperator(kind);
			}

			// Title.
			visitor.BeginKey(ManifestStrings.ResolveString(-42070235));
			if (this.GetTitle() == null)
				// Missing value.
				visitor.BeginBlock();

			// Enabled flag.
			visitor.BeginKey(ManifestStrings.ResolveString(-42026276));
			this.GetEnabled();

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
	/// Gets the value of the title key.
	/// </summary>
	/// <returns>Title value.</returns>
	public string GetTitle() {
		return GetNameValue(
			ManifestStrings.ResolveString(-42070235));
	}

	/// <summary>
	/// Sets the value of the title key.
	/// </summary>
	/// <param name="value">Title value.</param>
	public void SetTitle(string value) {
		SetNameValue(
			ManifestStrings.ResolveString(-42070235),
			value
		);
	}

	/// <summary>
	/// Gets the value of the optional enabled key.
	/// </summary>
	/// <returns>Enabled value.</returns>
	public System.Nullable<bool> GetEnabled() {
		bool? value;
		return value = GetBoolValue(
			ManifestStrings.ResolveString(-42026276));
	}

	/// <summary>
	/// Sets the value of the optional enabled key.
	/// </summary>
	/// <param name="value">Enabled value.</param>
	public void SetEnabled(System.Nullable<bool> value) {
		SetBoolValue(
			ManifestStrings.ResolveString(-42026276),
			value
		);
	}
	#endregion
	#region public methods

	public override void ResetElements() {
		base.ResetElements();
	}
	#endregion
}
