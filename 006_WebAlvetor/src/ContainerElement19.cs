/*
 * Wraps a dictionary atom as an element with ten GroupElement15 child slots, each read under its
 * own key. GetKeyKind lets the base class decide first, then classifies some single-letter and
 * two-letter names as Required or Optional. Accept announces all ten keys to the ContentVisitor in
 * a fixed order and visits each child that is present. ResetElements clears every child field
 * after the base reset.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement19 : Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementOne;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementTwo;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementThree;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementFour;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementFive;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementSix;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementSeven;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementEight;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementNine;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement15 ChildElementTen;
	
	/// <summary>Constructs a new element for this type.</summary>
	public ContainerElement19() : base() {
	}
	
	/// <summary>
	/// Throws ArgumentException when Initialize returns false, including when the stored atom is
	/// not a DictAtom.
	/// </summary>
	public ContainerElement19(Atom atom, IndirectObject options) : this() {
		if (!Initialize(atom, options)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}
	
	public ContainerElement19(IndirectObject options) : this() {
		if (!Initialize(options)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}
	
	/// <summary>
	/// Takes only the document from that. All and Empty set atom ownership to true or false, and
	/// Default leaves it unchanged.
	/// </summary>
	public ContainerElement19(Element that, CreateMode scope = CreateMode.Default) : this() {
		if (scope == CreateMode.All) {
			SetOwnsAtom(true);
		}
		if (scope == CreateMode.Empty) {
			SetOwnsAtom(false);
		}
		AttachDocument(that.GetDocument());
	}
	
	/// <summary>
	/// Short-circuits: the DictAtom test runs only if base initialization succeeded, and it tests
	/// GetAtom() instead of atom0.
	/// </summary>
	public override bool Initialize(Atom atom0, IndirectObject options) {
		return base.Initialize(atom0, options) && (GetAtom() is DictAtom);
	}
	
	public override ElementFlags GetKeyKind(string name) {
		ElementFlags kind = base.GetKeyKind(name);
		if (kind != ElementFlags.None) {
			return kind;
		}
		// A null name, or one longer than two characters, falls through and returns None.
		if (name != null) {
			if (name.Length == 1) {
				// For example, "E" becomes Required, while "Q" stays None because the switch has
				// no matching case.
				switch (name[0]) {
					case 'D':
					case 'E':
					case 'U':
					case 'X':
						kind = ElementFlags.Required;
						break;
				}
			}
			else if (name.Length == 2) {
				// Two-letter names are compared against resolved strings. The two Required ones
				// are the keys Accept visits fifth and sixth, and the four Optional ones are its
				// seventh to tenth keys.
				if (name == ManifestStrings.ResolveString(-42070018)
					|| name == ManifestStrings.ResolveString(-42070025)) {
					kind = ElementFlags.Required;
				}
				else if (name == ManifestStrings.ResolveString(-42070068)
					|| name == ManifestStrings.ResolveString(-42070075)
					|| name == ManifestStrings.ResolveString(-42070062)
					|| name == ManifestStrings.ResolveString(-42055357)) {
					kind = ElementFlags.Optional;
				}
			}
		}
		return kind;
	}
	
	public override void Accept(ContentVisitor context) {
		try {
			// Returning here still runs the finally block, so EndElement is called even when
			// BeginElement declines the element.
			if (!context.BeginElement(this)) {
				return;
			}
			base.Accept(context);
			SetVisitor(context);
			// Each key is announced with BeginKey even when its child is null, and no BeginBlock
			// marker is emitted for an absent child.
			context.BeginKey(ManifestStrings.ResolveString(-42055399));
			GroupElement15 childOne = GetChildElementOne();
			if (childOne != null) {
				childOne.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42070997));
			GroupElement15 childTwo = GetChildElementTwo();
			if (childTwo != null) {
				childTwo.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42071005));
			GroupElement15 childThree = GetChildElementThree();
			if (childThree != null) {
				childThree.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42070981));
			GroupElement15 childFour = GetChildElementFour();
			if (childFour != null) {
				childFour.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42070018));
			GroupElement15 childFive = GetChildElementFive();
			if (childFive != null) {
				childFive.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42070025));
			GroupElement15 childSix = GetChildElementSix();
			if (childSix != null) {
				childSix.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42070068));
			GroupElement15 childSeven = GetChildElementSeven();
			if (childSeven != null) {
				childSeven.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42070075));
			GroupElement15 childEight = GetChildElementEight();
			if (childEight != null) {
				childEight.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42070062));
			GroupElement15 childNine = GetChildElementNine();
			if (childNine != null) {
				childNine.Accept(context);
			}
			context.BeginKey(ManifestStrings.ResolveString(-42055357));
			GroupElement15 childTen = GetChildElementTen();
			if (childTen != null) {
				childTen.Accept(context);
			}
			return;
		}
		catch (System.Exception ex) {
			// Exceptions go to ReportError and are swallowed, so children after the failing key
			// are not visited.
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
		ChildElementOne = null;
		ChildElementTwo = null;
		ChildElementThree = null;
		ChildElementFour = null;
		ChildElementFive = null;
		ChildElementSix = null;
		ChildElementSeven = null;
		ChildElementEight = null;
		ChildElementNine = null;
		ChildElementTen = null;
	}
	
	/// <summary>
	/// Nested holder for one static ElementFactory reference shared by all instances of
	/// ContainerElement19.
	/// </summary>
	private static class DescriptorCache {
		public static WebAlvetor.IG.Elements.Element.ElementFactory Descriptor;
	}
}
