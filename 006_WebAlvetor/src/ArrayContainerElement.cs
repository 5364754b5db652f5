/*
 * Wraps a dictionary atom as an element with three child slots: a list of ResourceLinkElement
 * entries, one GroupElement9, and a list of GroupElement9 entries. Accept walks the slots in that
 * order and announces each key to a ContentVisitor before visiting its children. ResetElements
 * drops all three child references.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayContainerElement : Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<ResourceLinkElement> ItemsElement;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement9 SingleElement;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<GroupElement9> NestedItemsElement;
	
	/// <summary>Constructs a new element for this type.</summary>
	public ArrayContainerElement() : base() {
	}
	
	/// <summary>
	/// Throws ArgumentException when Initialize fails, including when the stored atom is not a
	/// DictAtom.
	/// </summary>
	public ArrayContainerElement(Atom atom, IndirectObject options) : this() {
		if (!Initialize(atom, options)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	
	public ArrayContainerElement(IndirectObject options) : this() {
		if (!Initialize(options)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	
	/// <summary>
	/// Only the document of that is used. All sets atom ownership to true, Empty sets it to false,
	/// and Default leaves it unchanged.
	/// </summary>
	public ArrayContainerElement(Element that, CreateMode scope = CreateMode.Default) : this() {
		if (scope == CreateMode.All) {
			SetOwnsAtom(true);
		}
		if (scope == CreateMode.Empty) {
			SetOwnsAtom(false);
		}
		AttachDocument(that.GetDocument());
	}
	
	/// <summary>
	/// The DictAtom test runs only after base initialization succeeds, and it checks GetAtom()
	/// rather than atom0.
	/// </summary>
	public override bool Initialize(Atom atom0, IndirectObject options) {
		return base.Initialize(atom0, options) && (GetAtom() is DictAtom);
	}
	
	internal override void CollectKeys(System.Collections.Generic.List<string> v) {
		base.CollectKeys(v);
		v.AddRange(new string[] {ManifestStrings.ResolveString(-42019902), ManifestStrings.ResolveString(-42071005)});
	}
	
	/// <summary>
	/// The base classification wins. Otherwise the three keys that Accept visits are Value, and any
	/// other name is None.
	/// </summary>
	public override ElementFlags GetKeyKind(string name) {
		ElementFlags kind = base.GetKeyKind(name);
		if (kind != ElementFlags.None) {
			return kind;
		}
		if (name == ManifestStrings.ResolveString(-42019902)
			|| name == ManifestStrings.ResolveString(-42071005)
			|| name == ManifestStrings.ResolveString(-42020860)) {
			kind = ElementFlags.Value;
		}
		return kind;
	}
	
	public override void Accept(ContentVisitor context) {
		try {
			// Returning here still runs the finally block, so EndElement is paired with every
			// BeginElement call.
			if (!context.BeginElement(this)) {
				return;
			}
			base.Accept(context);
			SetVisitor(context);
			context.BeginKey(ManifestStrings.ResolveString(-42019902));
			ArrayElement<ResourceLinkElement> items = GetItemsElement();
			// An absent list or single child is marked with BeginBlock after its key. The third
			// key gets no such marker.
			if (items == null) {
				context.BeginBlock();
			}
			if (items != null) {
				int _count = items.Count;
				try {
					// The count is read once and null entries are skipped. The list's visitor is
					// cleared in finally even if a child throws.
					ItemsElement.SetVisitor(GetVisitor());
					for (int index = 0; index < _count; index++) {
						ResourceLinkElement item = items[index];
						if (item != null) {
							item.Accept(context);
						}
					}
				}
				finally {
					ItemsElement.SetVisitor(null);
				}
			}
			context.BeginKey(ManifestStrings.ResolveString(-42071005));
			GroupElement9 single = GetSingleElement();
			if (single == null) {
				context.BeginBlock();
			}
			if (single != null) {
				single.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42020860));
			ArrayElement<GroupElement9> nestedItems = GetNestedItemsElement();
			if (nestedItems != null) {
				int _count = nestedItems.Count;
				try {
					NestedItemsElement.SetVisitor(GetVisitor());
					for (int index = 0; index < _count; index++) {
						GroupElement9 nested = nestedItems[index];
						if (nested != null) {
							nested.Accept(context);
						}
					}
				}
				finally {
					NestedItemsElement.SetVisitor(null);
				}
			}
			return;
		}
		catch (System.Exception ex) {
			// Exceptions are reported and swallowed, so keys after the failure are not visited.
			context.ReportError(this, ex);
			return;
		}
		finally {
			SetVisitor(null);
			context.EndElement(this);
		}
	}
	
	public override void ResetElements() {
		base.ResetElements();
		ItemsElement = null;
		SingleElement = null;
		NestedItemsElement = null;
	}
}
