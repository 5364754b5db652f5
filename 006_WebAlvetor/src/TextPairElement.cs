/*
 * Wraps a dictionary atom as a fixed element with two text values, one accessed as a name value
 * and the other as a string value. CollectKeys and GetKeyKind expose both keys. Accept announces
 * them to a ContentVisitor and emits BeginBlock for each one whose getter returns null.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class TextPairElement : Element {
	
	/// <summary>Constructs a new element for this type.</summary>
	public TextPairElement() : base() {
		// Every other constructor chains through this one, so each instance is marked fixed.
		SetFixed(true);
	}
	
	/// <summary>
	/// Throws ArgumentException when Initialize fails, including when the stored atom is not a
	/// DictAtom.
	/// </summary>
	public TextPairElement(Atom atom, IndirectObject options) : this() {
		if (!Initialize(atom, options)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	
	public TextPairElement(IndirectObject options) : this() {
		if (!Initialize(options)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	
	/// <summary>
	/// Only the document of that is used. All and Empty set atom ownership, and Default leaves it
	/// unchanged.
	/// </summary>
	public TextPairElement(Element that, CreateMode scope = CreateMode.Default) : this() {
		if (scope == CreateMode.All) {
			SetOwnsAtom(true);
		}
		if (scope == CreateMode.Empty) {
			SetOwnsAtom(false);
		}
		AttachDocument(that.GetDocument());
	}
	
	public override bool Initialize(Atom atom0, IndirectObject options) {
		return base.Initialize(atom0, options) && (GetAtom() is DictAtom);
	}
	
	internal override void CollectKeys(System.Collections.Generic.List<string> v) {
		base.CollectKeys(v);
		v.AddRange(new string[] {ManifestStrings.ResolveString(-42010786), ManifestStrings.ResolveString(-42070989)});
	}
	
	/// <summary>
	/// The base result wins. Otherwise both keys are Value, and other names are None.
	/// </summary>
	public override ElementFlags GetKeyKind(string name) {
		ElementFlags kind = base.GetKeyKind(name);
		if (kind != ElementFlags.None) {
			return kind;
		}
		if (name == ManifestStrings.ResolveString(-42010786)
			|| name == ManifestStrings.ResolveString(-42070989)) {
			kind = ElementFlags.Value;
		}
		return kind;
	}
	
	public override void Accept(ContentVisitor context) {
		try {
			if (!context.BeginElement(this)) {
				return;
			}
			base.Accept(context);
			SetVisitor(context);
			context.BeginKey(ManifestStrings.ResolveString(-42010786));
			string label = GetLabel();
			if (label == null) {
				context.BeginBlock();
			}
			context.BeginKey(ManifestStrings.ResolveString(-42070989));
			string description = GetDescription();
			if (description == null) {
				context.BeginBlock();
			}
			return;
		}
		catch (System.Exception ex) {
			context.ReportError(this, ex);
			return;
		}
		finally {
			SetVisitor(null);
			context.EndElement(this);
		}
	}
	
	/// <summary>
	/// Reads through GetNameValue, while GetDescription uses GetStringValue, so the two keys are
	/// accessed with different typed accessors.
	/// </summary>
	public string GetLabel() {
		return GetNameValue(ManifestStrings.ResolveString(-42010786));
	}
	
	public void SetLabel(string _value_) {
		SetNameValue(ManifestStrings.ResolveString(-42010786), _value_);
	}
	
	public string GetDescription() {
		return GetStringValue(ManifestStrings.ResolveString(-42070989));
	}
	
	public void SetDescription(string _value_) {
		SetStringValue(ManifestStrings.ResolveString(-42070989), _value_);
	}
	
	public override void ResetElements() {
		base.ResetElements();
	}
}
