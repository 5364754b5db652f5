/*
 * Wraps a dictionary atom as an element holding five scalar options (two integers, two booleans
 * and a double) plus one LabelElement2 child. Each option has a getter and a setter that read or
 * write the base Element's typed value under a resolved key string. Accept announces the same six
 * keys, in a fixed order, to a ContentVisitor.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class NumericOptionsElement : Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected LabelElement2 InnerElement;
	
	/// <summary>Constructs a new element for this type.</summary>
	public NumericOptionsElement() : base() {
	}
	
	/// <summary>
	/// Throws ArgumentException when Initialize fails, including when the stored atom is not a
	/// DictAtom.
	/// </summary>
	public NumericOptionsElement(Atom atom, IndirectObject options) : this() {
		if (!Initialize(atom, options)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	
	public NumericOptionsElement(IndirectObject options) : this() {
		if (!Initialize(options)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	
	/// <summary>
	/// Uses only the document of that. All and Empty set atom ownership, and Default leaves it
	/// unchanged.
	/// </summary>
	public NumericOptionsElement(Element that, CreateMode scope = CreateMode.Default) : this() {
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
	
	/// <summary>
	/// Base classification wins. Otherwise the six keys read by Accept are all Value, and any other
	/// name is None.
	/// </summary>
	public override ElementFlags GetKeyKind(string name) {
		ElementFlags kind = base.GetKeyKind(name);
		if (kind != ElementFlags.None) {
			return kind;
		}
		if (name == ManifestStrings.ResolveString(-42073366)
			|| name == ManifestStrings.ResolveString(-42070798)
			|| name == ManifestStrings.ResolveString(-42070790)
			|| name == ManifestStrings.ResolveString(-42071005)
			|| name == ManifestStrings.ResolveString(-42067397)
			|| name == ManifestStrings.ResolveString(-42070778)) {
			kind = ElementFlags.Value;
		}
		return kind;
	}
	
	public override void Accept(ContentVisitor context) {
		try {
			// A false result returns early, yet the finally block still clears the visitor and
			// calls EndElement.
			if (!context.BeginElement(this)) {
				return;
			}
			base.Accept(context);
			SetVisitor(context);
			context.BeginKey(ManifestStrings.ResolveString(-42073366));
			// For scalar keys the getter is called and its result discarded. The read happens
			// while SetVisitor holds the context, but nothing is passed to the context here.
			GetOrder();
			context.BeginKey(ManifestStrings.ResolveString(-42070798));
			GetEnabled();
			context.BeginKey(ManifestStrings.ResolveString(-42070790));
			GetLimit();
			context.BeginKey(ManifestStrings.ResolveString(-42071005));
			LabelElement2 inner = GetInnerElement();
			if (inner != null) {
				inner.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42067397));
			GetActive();
			context.BeginKey(ManifestStrings.ResolveString(-42070778));
			GetScale();
			return;
		}
		catch (System.Exception ex) {
			// Exceptions are reported and swallowed, so keys after the failing one are not
			// visited.
			context.ReportError(this, ex);
			return;
		}
		finally {
			SetVisitor(null);
			context.EndElement(this);
		}
	}
	
	/// <summary>
	/// The getter and setter for each option share one string id. That id must stay equal to the id
	/// used in GetKeyKind and Accept.
	/// </summary>
	public System.Nullable<int> GetOrder() {
		return GetIntValue(ManifestStrings.ResolveString(-42073366));
	}
	
	public void SetOrder(System.Nullable<int> value) {
		SetIntValue(ManifestStrings.ResolveString(-42073366), value);
	}
	
	public System.Nullable<bool> GetEnabled() {
		return GetBoolValue(ManifestStrings.ResolveString(-42070798));
	}
	
	public void SetEnabled(System.Nullable<bool> value) {
		SetBoolValue(ManifestStrings.ResolveString(-42070798), value);
	}
	
	public System.Nullable<int> GetLimit() {
		return GetIntValue(ManifestStrings.ResolveString(-42070790));
	}
	
	public void SetLimit(System.Nullable<int> value) {
		SetIntValue(ManifestStrings.ResolveString(-42070790), value);
	}
	
	public System.Nullable<bool> GetActive() {
		return GetBoolValue(ManifestStrings.ResolveString(-42067397));
	}
	
	public void SetActive(System.Nullable<bool> value) {
		SetBoolValue(ManifestStrings.ResolveString(-42067397), value);
	}
	
	public System.Nullable<double> GetScale() {
		return GetDoubleValue(ManifestStrings.ResolveString(-42070778));
	}
	
	public void SetScale(System.Nullable<double> value) {
		SetDoubleValue(ManifestStrings.ResolveString(-42070778), value);
	}
	
	public override void ResetElements() {
		base.ResetElements();
		InnerElement = null;
	}
}
