using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class AnnotationElement : AnnotatedElement {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string>? Names;

	public AnnotationElement() {
	}

	public AnnotationElement(Atom atom, IndirectObject document) : this() {
		if(!Initialize(atom, document)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
	}

	public AnnotationElement(IndirectObject document) : this() {
		if(!Initialize(document)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
	}

	/// <summary>
	/// Only the document is attached from source; ShallowCopy sets atom ownership and DeepCopy
	/// clears it.
	/// </summary>
	public AnnotationElement(Element source, CreateMode mode = default) : this() {
		if(mode == CreateMode.ShallowCopy) { SetOwnsAtom(true); }
		if(mode == CreateMode.DeepCopy) { SetOwnsAtom(false); }
		AttachDocument(source.GetDocument());
	}

	internal override void CollectKeys(List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange([ManifestStrings.ResolveString(-42070639)]);
	}

	/// <summary>
	/// Base keys are checked first, so a subclass can never change how an inherited key is typed.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags kind = base.GetKeyKind(key);
		if(kind != ElementFlags.Invalid) { return kind; }
		if(key == ManifestStrings.ResolveString(-42070639)) { return ElementFlags.String; }
		if(key == ManifestStrings.ResolveString(-42032422)) { return ElementFlags.String; }
		if(key == ManifestStrings.ResolveString(-42032338)) { return ElementFlags.TextString; }
		if(key == ManifestStrings.ResolveString(-42032334)) { return ElementFlags.TextString; }
		if(key == ManifestStrings.ResolveString(-42032378)) { return ElementFlags.String; }
		if(key == ManifestStrings.ResolveString(-42032355)) { return ElementFlags.String | ElementFlags.Crosslink; }
		if(key == ManifestStrings.ResolveString(-42032273)) { return ElementFlags.TextString; }
		if(key == ManifestStrings.ResolveString(-42072653)) { return ElementFlags.String; }
		if(key == ManifestStrings.ResolveString(-42032309)) { return ElementFlags.String; }
		if(key == ManifestStrings.ResolveString(-42032263)) { return ElementFlags.String; }
		if(key == ManifestStrings.ResolveString(-42032315)) { return ElementFlags.DateTime; }
		if(key == ManifestStrings.ResolveString(-42032223)) { return ElementFlags.DateTime; }
		if(key == ManifestStrings.ResolveString(-42032297)) { return ElementFlags.Point; }
		if(key == ManifestStrings.ResolveString(-42032195)) { return ElementFlags.TextString; }
		return ElementFlags.Invalid;
	}

	/// <summary>
	/// The visitor gets Begin for every key in a fixed order, even when the key is absent; the
	/// getters are called so the visitor sees each value read.
	/// </summary>
	public override void Accept(ContentVisitor visitor) {
		try {
			if(!visitor.BeginElement(this)) { return; }
			base.Accept(visitor);
			// While set, value reads report to the visitor; the finally block always clears it,
			// even after an error.
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
			string? label = GetLabel();
			if(label == null) { visitor.BeginBlock(); }
			// Values on the known-values list pass quietly; any other non-null value is reported
			// to the visitor as an operator.
			if((!(label == ManifestStrings.ResolveString(-42070551))) && (!(label == ManifestStrings.ResolveString(-42070534))) && (!(label == ManifestStrings.ResolveString(-42070543))) && (!(label == ManifestStrings.ResolveString(-42070586))) && (label != null)) { visitor.ProcessOperator(label); }
			visitor.BeginKey(ManifestStrings.ResolveString(-42032422));
			string? filter = GetFilter();
			if((filter != null)
				&& (!(filter == ManifestStrings.ResolveString(-42032247))) && (!(filter == ManifestStrings.ResolveString(-42046147)))
				&& (!(filter == ManifestStrings.ResolveString(-42072950))) && (!(filter == ManifestStrings.ResolveString(-42021223)))
				&& (!(filter == ManifestStrings.ResolveString(-42032140))) && (!(filter == ManifestStrings.ResolveString(-42032187)))
				&& (!(filter == ManifestStrings.ResolveString(-42032234))) && (!(filter == ManifestStrings.ResolveString(-42032153)))
				&& (!(filter == ManifestStrings.ResolveString(-42032252)))) {
				visitor.ProcessOperator(filter);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42032338));
			GetHidden();
			visitor.BeginKey(ManifestStrings.ResolveString(-42032334));
			GetAppearance();
			visitor.BeginKey(ManifestStrings.ResolveString(-42032378));
			string? mode = GetMode();
			if((!(mode == ManifestStrings.ResolveString(-42055378))) && (!(mode == ManifestStrings.ResolveString(-42033110))) && (!(mode == ManifestStrings.ResolveString(-42033117))) && (!(mode == ManifestStrings.ResolveString(-42033096))) && (mode != null)) { visitor.ProcessOperator(mode); }
			visitor.BeginKey(ManifestStrings.ResolveString(-42032355));
			string? contents = GetContents();
			if((!(contents == ManifestStrings.ResolveString(-42033103))) && (!(contents == ManifestStrings.ResolveString(-42033138))) && (!(contents == ManifestStrings.ResolveString(-42033148))) && (contents != null)) { visitor.ProcessOperator(contents); }
			visitor.BeginKey(ManifestStrings.ResolveString(-42032273));
			string? title = GetTitle();
			if((!(title == ManifestStrings.ResolveString(-42033103))) && (!(title == ManifestStrings.ResolveString(-42033138))) && (!(title == ManifestStrings.ResolveString(-42033148))) && (title != null)) { visitor.ProcessOperator(title); }
			visitor.BeginKey(ManifestStrings.ResolveString(-42072653));
			GetTint();
			visitor.BeginKey(ManifestStrings.ResolveString(-42032309));
			GetRotation();
			visitor.BeginKey(ManifestStrings.ResolveString(-42032263));
			GetBorderWidth();
			visitor.BeginKey(ManifestStrings.ResolveString(-42032315));
			// Reading each item with the array visitor set lets the visitor check every entry; the
			// visitor is cleared again in finally.
			IList<string>? list = GetNames();
			if(list != null) {
				int count = list.Count;
				try {
					// Names must be non-null whenever GetNames returns a list, because that getter
					// fills this cache.
					Names.SetVisitor(GetVisitor());
					for(int j = 0; j < count; j++) {
						_ = list[j];
					}
				} finally {
					Names.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42032223));
			string? description = GetDescription();
			if((!(description == ManifestStrings.ResolveString(-42033130))) && (!(description == ManifestStrings.ResolveString(-42033044))) && (!(description == ManifestStrings.ResolveString(-42033031))) && (description != null)) { visitor.ProcessOperator(description); }
			visitor.BeginKey(ManifestStrings.ResolveString(-42032297));
			GetCreator();
			visitor.BeginKey(ManifestStrings.ResolveString(-42032195));
			GetModified();
			return;
		} catch(Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string? GetFilter() {
		return GetStringValue(ManifestStrings.ResolveString(-42032422));
	}

	public void SetFilter(string? value) {
		SetStringValue(ManifestStrings.ResolveString(-42032422), value);
	}

	public bool? GetHidden() {
		return GetBoolValue(ManifestStrings.ResolveString(-42032338));
	}
	public void SetHidden(bool? value) {
		SetBoolValue(ManifestStrings.ResolveString(-42032338), value);
	}

	public string? GetAppearance() {
		return GetNameValue(ManifestStrings.ResolveString(-42032334));
	}

	public void SetAppearance(string? value) {
		SetNameValue(ManifestStrings.ResolveString(-42032334), value);
	}

	public string? GetMode() {
		return GetStringValue(ManifestStrings.ResolveString(-42032378));
	}

	public void SetMode(string? value) {
		SetStringValue(ManifestStrings.ResolveString(-42032378), value);
	}

	public string? GetContents() {
		return GetStringValue(ManifestStrings.ResolveString(-42032355));
	}

	public void SetContents(string? value) {
		SetStringValue(ManifestStrings.ResolveString(-42032355), value);
	}

	public string? GetTitle() {
		return GetStringValue(ManifestStrings.ResolveString(-42032273));
	}

	public void SetTitle(string? value) {
		SetStringValue(ManifestStrings.ResolveString(-42032273), value);
	}

	public string? GetTint() {
		return GetNameValue(ManifestStrings.ResolveString(-42072653));
	}

	public void SetTint(string? value) {
		SetNameValue(ManifestStrings.ResolveString(-42072653), value);
	}

	public int? GetRotation() {
		return GetIntValue(ManifestStrings.ResolveString(-42032309));
	}

	public void SetRotation(int? value) {
		SetIntValue(ManifestStrings.ResolveString(-42032309), value);
	}

	public int? GetBorderWidth() {
		return GetIntValue(ManifestStrings.ResolveString(-42032263));
	}

	public void SetBorderWidth(int? value) {
		SetIntValue(ManifestStrings.ResolveString(-42032263), value);
	}

	public string? GetDescription() {
		return GetStringValue(ManifestStrings.ResolveString(-42032223));
	}

	public void SetDescription(string? value) {
		SetStringValue(ManifestStrings.ResolveString(-42032223), value);
	}

	public string? GetCreator() {
		return GetNameValue(ManifestStrings.ResolveString(-42032297));
	}

	public void SetCreator(string? value) {
		SetNameValue(ManifestStrings.ResolveString(-42032297), value);
	}

	public string? GetModified() {
		return GetNameValue(ManifestStrings.ResolveString(-42032195));
	}

	public void SetModified(string? value) {
		SetNameValue(ManifestStrings.ResolveString(-42032195), value);
	}

	/// <summary>
	/// Drops the cached names array so it is loaded again from the atom.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements();
		Names = null;
	}
}
