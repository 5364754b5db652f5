/*
 * Typed view over a dictionary atom with five single-valued keys: source and target strings,
 * enabled and visible nullable booleans, and a colour-space child element. Constructors validate a
 * root and parse context or take over a copy of another element. Write lets the base write first,
 * then opens each key in order. Source and target are skipped when they equal fixed StringTable
 * values, an unset target is written as null, and the child writes itself.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
sealed partial class StyleElement : Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ColorSpaceElement innerElement;
	public StyleElement() {
	}
	public StyleElement(Atom root, ParseContext context) : this() {
		if (!CanAttach(root, context)) throw new ArgumentException(StringTable.Get(1990498551));
	}
	public StyleElement(ParseContext context) : this() {
		if (!CanAttach(context)) throw new ArgumentException(StringTable.Get(1990500139));
	}
	public StyleElement(Element copy, InitMode mode = InitMode.None) : this() {
		if (mode == InitMode.Before) SetSiblingOrder(true);
		if (mode == InitMode.After) SetSiblingOrder(false);
		Swap(copy.CopyMyself());
	}
	public override bool CanAttach(Atom root, ParseContext context) {
		return 
			base.CanAttach(root, context) && 
			GetRoot() is AtomDictionary;
	}
	internal override void AppendAttributeNames(List<string> names) {
		base.AppendAttributeNames(names);
		// Only two of the five keys are added to the attribute names.
		names.AddRange(new string[] { StringTable.Get(1990524646), StringTable.Get(1990524504) });
	}
	public override ElementFlags GetKeyKind(string name) {
		ElementFlags kind = base.GetKeyKind(name);
		if (kind != ElementFlags.None) return kind;
		// A kind already defined by the base class wins; other names outside these five stay None.
		if (name == StringTable.Get(1990524616) ||
			name == StringTable.Get(1990524646) ||
			name == StringTable.Get(1990524504) ||
			name == StringTable.Get(1990499439) ||
			name == StringTable.Get(1990497803)) {
			kind = ElementFlags.Single;
		}
		return kind;
	}
	public override void Write(ElementWriter writer) {
		try {
			if (!writer.Open((Element)this)) {
				return;
			}
			base.Write(writer);
			SetWriter(writer);
			writer.Open(StringTable.Get(1990524616));
			string source = GetSource();
			// Source is written only when it is set and differs from one fixed StringTable value.
			if (source != StringTable.Get(1990524500) && source != null) {
				writer.WriteString(source);
			}
			writer.Open(StringTable.Get(1990524646));
			string target = GetTarget();
			// A null target becomes an explicit null, and a non-null target is written unless it
			// equals a fixed StringTable value.
			if (target == null) {
				writer.WriteNull();
			}
			if (target != StringTable.Get(1990483471) && target != null) {
				writer.WriteString(target);
			}
			writer.Open(StringTable.Get(1990524504));
			ColorSpaceElement inner = GetInnerElement();
			// The colour-space child writes itself under the key just opened.
			if (inner != null) {
				inner.Write(writer);
			}
			writer.Open(StringTable.Get(1990499439));
			GetEnabled();
			writer.Open(StringTable.Get(1990497803));
			GetVisible();
			return;
		} catch (Exception __e) {
			writer.HandleError(this, __e);
			return;
		} finally {
			// Runs on every path, including the early return when Open declines and after
			// HandleError.
			SetWriter(null);
			writer.Close(this);
		}
	}
	public string GetSource() {
		return GetString(StringTable.Get(1990524616));
	}
	public void SetSource(string value) {
		SetString(StringTable.Get(1990524616), value);
	}
	public string GetTarget() {
		return GetString(StringTable.Get(1990524646));
	}
	public void SetTarget(string value) {
		SetString(StringTable.Get(1990524646), value);
	}
	public bool? GetEnabled() {
		return GetBool(StringTable.Get(1990499439));
	}
	public void SetEnabled(bool? value) {
		SetBool(StringTable.Get(1990499439), value);
	}
	public bool? GetVisible() {
		return GetBool(StringTable.Get(1990497803));
	}
	public void SetVisible(bool? value) {
		SetBool(StringTable.Get(1990497803), value);
	}
	public override void ReleaseChildren() {
		base.ReleaseChildren();
		// Drops the cached inner element after the base release.
		innerElement = null;
	}
}
