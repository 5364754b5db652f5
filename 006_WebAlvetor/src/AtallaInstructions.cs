/*
 * Defines five element types that sit over atoms, list and classify their keys, and walk their
 * contents for a ContentVisitor. Each Accept calls BeginElement, then goes through its keys in a
 * fixed order. For each key it calls BeginKey, fetches the value, opens a block for some absent
 * values, passes values outside an accepted set to ProcessOperator, and recurses into child
 * elements through their own Accept. Array children are read with the visitor attached to the held
 * array field, which a finally block detaches. Exceptions go to ReportError, and EndElement runs
 * in a finally, so it is called even when BeginElement returns false.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ValueListElement3 : ElementBase3 {

	/// <summary>
	/// Held array for the numeric list key. Accept attaches the visitor to it while reading
	/// entries, and ResetElements sets it back to null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> Values;

		/// <summary>
		/// Marks the element as owning its atom. Every other constructor chains here first, so an
		/// exact-mode twin keeps this ownership.
		/// </summary>
		public ValueListElement3 (
		) : base() {
		SetOwnsAtom (true);
	}	
	
	public ValueListElement3 (
		Atom atom, IndirectObject eparent) : this() {
		// Turns a rejected atom or parent into ArgumentException, so this constructor never
		// returns an uninitialized instance.
		if (!Initialize (atom, eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
	}

	public ValueListElement3 (
		IndirectObject eparent) : this() {
		if (!Initialize (eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
	}

	public ValueListElement3 (
		Element twin, CreateMode twinMode = CreateMode.exact) : this() {
		// Scrubbed forces ownership on, regularized forces it off, and exact keeps what the
		// chained constructor set. Apart from the twin's document, this constructor takes nothing
		// from the twin.
		if (twinMode == CreateMode.scrubbed) SetOwnsAtom (true); else if (twinMode == CreateMode.regularized) SetOwnsAtom (false);
		AttachDocument (twin.GetDocument ());
	}

	
		/// <summary>
		/// Appends this type's two required keys after the base class's keys, so the list runs from
		/// base keys to derived keys.
		/// </summary>
		internal override void CollectKeys (List<string> chain) {
		base.CollectKeys(chain);
		chain.AddRange (new string[]{ManifestStrings.ResolveString (-42070989),ManifestStrings.ResolveString (-42018545)});
	}

		public override ElementFlags GetKeyKind (string name) {
		// A non-zero classification from the base class wins. Only keys the base leaves at 0 are
		// matched below, and a key matched by neither returns 0.
		ElementFlags res = base.GetKeyKind (name);
		if (res != 0) return res;
		if (name == ManifestStrings.ResolveString (-42070989)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42018545)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42074012)) res = ElementFlags.Optional;
		return res;
	}


		/// <summary>
		/// The early return after a false BeginElement still passes through the finally block, so
		/// SetVisitor(null) and EndElement run for that element as well.
		/// </summary>
		public override void Accept (ContentVisitor builder) {
				try {
			if (!builder.BeginElement (this)) return;
			base.Accept (builder);
			SetVisitor (builder);
			builder.BeginKey (ManifestStrings.ResolveString (-42070989));
			string result = GetSource ();
			// An absent source opens a block. A present source that matches none of the four
			// accepted strings is handed to ProcessOperator.
			if (result == null) builder.BeginBlock ();
			if (result != ManifestStrings.ResolveString (-42021287) && result != ManifestStrings.ResolveString (-42021207) && result != ManifestStrings.ResolveString (-42021250) && result != ManifestStrings.ResolveString (-42021191) && result != null) builder.ProcessOperator (result);
			builder.BeginKey (ManifestStrings.ResolveString (-42018545));
			IList<double> values = GetValues ();
			// A null list opens a block, because the key is classified Required. A present list is
			// read entry by entry.
			if (values == null) builder.BeginBlock ();
			if (values != null) {
				int count = values.Count;
				try {
					// The visitor is attached to the held field, not the local list, while entries
					// are read. The finally detaches it even if a read throws.
					Values.SetVisitor (GetVisitor ());
					for (int i = 0; i < count; i ++) {
						// Each entry is read only for the access itself; the value is discarded.
						_ = values [i];
					}
				} finally {
					Values.SetVisitor (null);
				}
			}
			builder.BeginKey (ManifestStrings.ResolveString (-42074012));
			GetText ();
		}

				catch (Exception xx) {
			// Exceptions from any step of the walk are handed to ReportError against this element
			// instead of propagating to the caller.
			builder.ReportError (this, xx);
		}

				finally {
			// Clears the visitor before EndElement, so the element keeps no reference to builder
			// once the walk ends.
			SetVisitor (null);
			builder.EndElement (this);
		}

	}

	/// <summary>
	/// Text is stored as a plain string under the optional key that Accept visits last.
	/// </summary>
	public override string Text
	{
		get { return GetStringValue(ManifestStrings.ResolveString (-42074012)); }
		set { SetStringValue(ManifestStrings.ResolveString (-42074012), value); }
	}
	
	/// <summary>
	/// Resets base state first, then nulls the held array.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements ();
		Values = null;
	}

}
internal sealed partial class CompositeElement7 : Element {
	/// <summary>
	/// Held array of link elements for the second required key. Accept attaches the visitor to it
	/// while visiting each link.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<ResourceLinkElement> Items;
		/// <summary>
		/// Held array for the optional last key; its entries may be any Element.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> Children;
	
		/// <summary>
		/// Unlike the ElementBase3-derived types here, this constructor leaves atom ownership
		/// unchanged, so an exact-mode twin keeps the base setting.
		/// </summary>
		public CompositeElement7 (
		) {
	}
	
	public CompositeElement7 (
		Atom atom, IndirectObject eparent) : this() {
		if (!Initialize (atom, eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
	}

	public CompositeElement7 (
		IndirectObject eparent) : this() {
		if (!Initialize (eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
	}

	public CompositeElement7 (
		Element twin, CreateMode twinMode = CreateMode.exact) : this() {
		if (twinMode == CreateMode.scrubbed) SetOwnsAtom (true); else if (twinMode == CreateMode.regularized) SetOwnsAtom (false);
		AttachDocument (twin.GetDocument ());
	}

		/// <summary>
		/// Succeeds only when the base accepts the arguments and the resulting atom is a DictAtom.
		/// The atom-taking constructor turns a false result into ArgumentException.
		/// </summary>
		public override bool Initialize (Atom atom, IndirectObject eparent) {
		return base.Initialize (atom, eparent) && GetAtom () is DictAtom;
	}
	

		internal override void CollectKeys (List<string> chain) {
		base.CollectKeys(chain);
		// Adds the single marker key after the base keys.
		chain.AddRange (new string[]{ManifestStrings.ResolveString (-42045466)});
	}

		public override ElementFlags GetKeyKind (string name) {
		ElementFlags res = base.GetKeyKind (name);
		if (res != 0) return res;
		if (name == ManifestStrings.ResolveString (-42045466)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42019902)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42071027)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42019879)) res = ElementFlags.Optional;
		return res;
	}


		/// <summary>
		/// Visits marker, link items, title and children, in that order.
		/// </summary>
		public override void Accept (ContentVisitor builder) {
				try {
			if (!builder.BeginElement (this)) return;
			base.Accept (builder);
			SetVisitor (builder);
			builder.BeginKey (ManifestStrings.ResolveString (-42045466));
			string marker = GetMarker ();
			if (marker == null) builder.BeginBlock ();
			// A non-null marker is reported unless it equals the one accepted string. A null
			// marker has already opened a block above.
			if (marker != ManifestStrings.ResolveString (-42022293) && marker != null) builder.ProcessOperator (marker);
			builder.BeginKey (ManifestStrings.ResolveString (-42019902));
			ArrayElement<ResourceLinkElement> items = GetItems ();
			// A null items array is skipped without a block, and null entries inside it are passed
			// over.
			if (items != null) {
				int count = items.Count;
				try {
					Items.SetVisitor (GetVisitor ());
					for (int i = 0; i < count; i ++) {
						ResourceLinkElement item = items [i];
						// Each link runs its own Accept with the same builder, so its errors are
						// reported against the link rather than this element.
						if (item != null) item.Accept (builder);
					}
				} finally {
					Items.SetVisitor (null);
				}
			}
			builder.BeginKey (ManifestStrings.ResolveString (-42071027));
			string title = GetTitle ();
			// Title accepts four strings, and any other non-null value goes to ProcessOperator. A
			// null title is passed over without a block.
			if (title != ManifestStrings.ResolveString (-42019882) && title != ManifestStrings.ResolveString (-42020830) && title != ManifestStrings.ResolveString (-42020802) && title != ManifestStrings.ResolveString (-42020853) && title != null) builder.ProcessOperator (title);
			builder.BeginKey (ManifestStrings.ResolveString (-42019879));
			ArrayElement<Element> children = GetChildren ();
			if (children != null) {
				int count = children.Count;
				try {
					// Same attach-and-detach pattern as for the items: the held Children field
					// carries the visitor only while entries are visited.
					Children.SetVisitor (GetVisitor ());
					for (int i = 0; i < count; i ++) {
						Element child = children [i];
						if (child != null) child.Accept (builder);
					}
				} finally {
					Children.SetVisitor (null);
				}
			}
		}

				catch (Exception xx) {
			builder.ReportError (this, xx);
		}

				finally {
			SetVisitor (null);
			builder.EndElement (this);
		}

	}

	/// <summary>
	/// Marker and title are plain string values stored under the same resolved names that Accept
	/// uses.
	/// </summary>
	public string GetMarker () {
		return GetStringValue(ManifestStrings.ResolveString (-42045466));
	}
	
	public void SetMarker (
		string value) {
		SetStringValue(ManifestStrings.ResolveString (-42045466), value);
	}
	
	
	public string GetTitle () {
		return GetStringValue(ManifestStrings.ResolveString (-42071027));
	}
	
	public void SetTitle (
		string value) {
		SetStringValue(ManifestStrings.ResolveString (-42071027), value);
	}
	
	public override void ResetElements() {
		base.ResetElements ();
		Items = null;
		// Nulls both held arrays after the base reset.
		Children = null;
	}

	/// <summary>
	/// Nested static holder for an ElementFactory field shared by all instances of this type.
	/// </summary>
	private static class TypeDefaults {
		public static Element.ElementFactory Defaults;
	}

}
internal sealed partial class SeriesElement : ElementBase3 {
	/// <summary>
	/// Held fields for the samples array and three optional sub-elements. ResetElements nulls all
	/// four.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> Samples;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ShapeElement FillStyle;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement Shape;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected GroupElement16 Label;
	
		public SeriesElement (
		) : base() {
		SetOwnsAtom (true);
	}	
	
	public SeriesElement (
		Atom atom, IndirectObject eparent) : this() {
		if (!Initialize (atom, eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
	}

	public SeriesElement (
		IndirectObject eparent) : this() {
		if (!Initialize (eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
	}

	public SeriesElement (
		Element twin, CreateMode twinMode = CreateMode.exact) : this() {
		if (twinMode == CreateMode.scrubbed) SetOwnsAtom (true); else if (twinMode == CreateMode.regularized) SetOwnsAtom (false);
		AttachDocument (twin.GetDocument ());
	}

	
		internal override void CollectKeys (List<string> chain) {
		base.CollectKeys(chain);
		// Adds this type's two required keys after the base keys. The remaining classified keys
		// are not appended here.
		chain.AddRange (new string[]{ManifestStrings.ResolveString (-42070989),ManifestStrings.ResolveString (-42023983)});
	}

		public override ElementFlags GetKeyKind (string name) {
		ElementFlags res = base.GetKeyKind (name);
		if (res != 0) return res;
		if (name == ManifestStrings.ResolveString (-42070989)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42023983)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42046420)) res = ElementFlags.Integer;
		else if (name == ManifestStrings.ResolveString (-42010781)) res = ElementFlags.Name;
		else if (name == ManifestStrings.ResolveString (-42023231)) res = ElementFlags.Optional;
		else if (name == ManifestStrings.ResolveString (-42074012)) res = ElementFlags.Optional;
		else if (name == ManifestStrings.ResolveString (-42072899)) res = ElementFlags.Optional;
		else if (name == ManifestStrings.ResolveString (-42074090)) res = ElementFlags.Optional;
		else if (name == ManifestStrings.ResolveString (-42072913)) res = ElementFlags.Optional;
		else if (name == ManifestStrings.ResolveString (-42023202)) res = PageElement2.CombineFlags (GetKind (), ElementFlags.Optional);
		return res;
	}


		public override void Accept (ContentVisitor builder) {
				try {
			if (!builder.BeginElement (this)) return;
			base.Accept (builder);
			SetVisitor (builder);
			builder.BeginKey (ManifestStrings.ResolveString (-42070989));
			string result = GetSource ();
			if (result == null) builder.BeginBlock ();
			// The source has a single accepted string here. Any other non-null value is reported.
			if (result != ManifestStrings.ResolveString (-42021348) && result != null) builder.ProcessOperator (result);
			builder.BeginKey (ManifestStrings.ResolveString (-42023983));
			// The caption is fetched only to test it for null; an absent caption opens a block.
			if (GetCaption () == null) builder.BeginBlock ();
			builder.BeginKey (ManifestStrings.ResolveString (-42046420));
			int? order = GetOrder ();
			// Order is reported when it lies outside 0 to 2. For example, -1 and 3 reach
			// ProcessOperator as "-1" and "3", while 0, 1, 2 and null pass without a report.
			if (order != null && order < 0) builder.ProcessOperator (order.ToString ());
			if (order != null && order > 2) builder.ProcessOperator (order.ToString ());
			builder.BeginKey (ManifestStrings.ResolveString (-42010781));
			GetDescription ();
			builder.BeginKey (ManifestStrings.ResolveString (-42023231));
			// Samples are optional, so a null array is skipped without a block.
			IList<double> samples = GetSamples ();
			if (samples != null) {
				int count = samples.Count;
				try {
					Samples.SetVisitor (GetVisitor ());
					for (int i = 0; i < count; i ++) {
						_ = samples [i];
					}
				} finally {
					Samples.SetVisitor (null);
				}
			}
			builder.BeginKey (ManifestStrings.ResolveString (-42074012));
			string text = GetText ();
			// Text accepts three strings, and any other non-null value is reported.
			if (text != ManifestStrings.ResolveString (-42021348) && text != ManifestStrings.ResolveString (-42023209) && text != ManifestStrings.ResolveString (-42023111) && text != null) builder.ProcessOperator (text);
			builder.BeginKey (ManifestStrings.ResolveString (-42072899));
			ShapeElement fillStyle = GetFillStyle ();
			// Each present sub-element is visited recursively with the same builder. Absent ones
			// are skipped without a block.
			if (fillStyle != null) fillStyle.Accept (builder);
			builder.BeginKey (ManifestStrings.ResolveString (-42074090));
			RectangleElement shape = GetShape ();
			if (shape != null) shape.Accept (builder);
			builder.BeginKey (ManifestStrings.ResolveString (-42072913));
			GroupElement16 label = GetLabel ();
			if (label != null) label.Accept (builder);
			builder.BeginKey (ManifestStrings.ResolveString (-42023202));
			string kind = GetKind ();
			// Kind must be one of ten accepted strings. Any other non-null value is reported, and
			// null is passed over.
			if (kind != ManifestStrings.ResolveString (-42021223) && kind != ManifestStrings.ResolveString (-42072950) && kind != ManifestStrings.ResolveString (-42046147) && kind != ManifestStrings.ResolveString (-42070877) && kind != ManifestStrings.ResolveString (-42070894) && kind != ManifestStrings.ResolveString (-42023162) && kind != ManifestStrings.ResolveString (-42023152) && kind != ManifestStrings.ResolveString (-42023072) && kind != ManifestStrings.ResolveString (-42070850) && kind != ManifestStrings.ResolveString (-42070897) && kind != null) builder.ProcessOperator (kind);
		}

				catch (Exception xx) {
			builder.ReportError (this, xx);
		}

				finally {
			SetVisitor (null);
			builder.EndElement (this);
		}

	}

	/// <summary>
	/// Caption is stored as a name value rather than a plain string, and so is description below.
	/// </summary>
	public string GetCaption () {
		return GetNameValue(ManifestStrings.ResolveString (-42023983));
	}
	
	public void SetCaption (
		string value) {
		SetNameValue(ManifestStrings.ResolveString (-42023983), value);
	}
	
	/// <summary>
	/// A null order passes the range check in Accept without a report.
	/// </summary>
	public int? GetOrder () {
		return GetIntValue (ManifestStrings.ResolveString (-42046420));
	}
	
	public void SetOrder (
		int? value) {
		SetIntValue (ManifestStrings.ResolveString (-42046420), value);
	}

	public string GetDescription () {
		return GetNameValue(ManifestStrings.ResolveString (-42010781));
	}
	
	public void SetDescription (
		string value) {
		SetNameValue(ManifestStrings.ResolveString (-42010781), value);
	}
	
	public override string Text
	{
		get { return GetStringValue(ManifestStrings.ResolveString (-42074012)); }
		set { SetStringValue(ManifestStrings.ResolveString (-42074012), value); }
	}

	/// <summary>
	/// Kind feeds both the accepted-value check in Accept and the flags GetKeyKind returns for its
	/// own key.
	/// </summary>
	public string GetKind () {
		return GetStringValue(ManifestStrings.ResolveString (-42023202));
	}
	
	public void SetKind (
		string value) {
		SetStringValue(ManifestStrings.ResolveString (-42023202), value);
	}

	/// <summary>
	/// Nulls all four held child fields after the base reset.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements ();
		Samples = null;
		FillStyle = null;
		Shape = null;
		Label = null;
	}

}
internal sealed partial class WrapperElement2 : Element {
	/// <summary>
	/// Held destination child that Accept visits under the single key this type classifies.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ExplicitDestination Content;
	
		/// <summary>
		/// Marks the element fixed and leaves atom ownership unchanged, so an exact-mode twin keeps
		/// the base setting.
		/// </summary>
		public WrapperElement2 (
		) {
		SetFixed (true);
	}
	
	public WrapperElement2 (
		Atom atom, IndirectObject eparent) : this() {
		if (!Initialize (atom, eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
	}

	public WrapperElement2 (
		IndirectObject eparent) : this() {
		if (!Initialize (eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
	}

	public WrapperElement2 (
		Element twin, CreateMode twinMode = CreateMode.exact) : this() {
		if (twinMode == CreateMode.scrubbed) SetOwnsAtom (true); else if (twinMode == CreateMode.regularized) SetOwnsAtom (false);
		AttachDocument (twin.GetDocument ());
	}

		/// <summary>
		/// Requires a DictAtom, like CompositeElement7. The atom-taking constructor throws when
		/// this check fails.
		/// </summary>
		public override bool Initialize (Atom atom, IndirectObject eparent) {
		return base.Initialize (atom, eparent) && GetAtom () is DictAtom;
	}

		public override ElementFlags GetKeyKind (string name) {
		ElementFlags res = base.GetKeyKind (name);
		if (res != 0) return res;
		// Recognizes one key and flags it Direct. Any other name the base leaves at 0 returns 0.
		if (name == ManifestStrings.ResolveString (-42071005)) return ElementFlags.Direct;
		return 0;
	}


		public override void Accept (ContentVisitor builder) {
				try {
			if (!builder.BeginElement (this)) return;
			base.Accept (builder);
			SetVisitor (builder);
			builder.BeginKey (ManifestStrings.ResolveString (-42071005));
			ExplicitDestination content = GetContent ();
			// A missing destination opens a block; a present one runs its own Accept with the same
			// builder.
			if (content == null) builder.BeginBlock ();
			if (content != null) content.Accept (builder);
		}

				catch (Exception xx) {
			builder.ReportError (this, xx);
		}

				finally {
			SetVisitor (null);
			builder.EndElement (this);
		}

	}

	/// <summary>
	/// Nested static holder for an ElementFactory field shared by all instances of this type.
	/// </summary>
	private static class WrapperDefaults {
		public static Element.ElementFactory Defaults;
	}

}
internal sealed partial class ContainerElement14 : ElementBase3 {
	/// <summary>
	/// Held arrays for the required parts key and the notes key, plus the footer group between
	/// them.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> Parts;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected GroupElement16 Footer;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> Notes;
	
		public ContainerElement14 (
		) : base() {
		SetOwnsAtom (true);
	}	
	
	public ContainerElement14 (
		Atom atom, IndirectObject eparent) : this() {
		if (!Initialize (atom, eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42071591));
	}

	public ContainerElement14 (
		IndirectObject eparent) : this() {
		if (!Initialize (eparent)) throw new ArgumentException (ManifestStrings.ResolveString (-42070523));
	}

	public ContainerElement14 (
		Element twin, CreateMode twinMode = CreateMode.exact) : this() {
		if (twinMode == CreateMode.scrubbed) SetOwnsAtom (true); else if (twinMode == CreateMode.regularized) SetOwnsAtom (false);
		AttachDocument (twin.GetDocument ());
	}

	
		internal override void CollectKeys (List<string> chain) {
		base.CollectKeys(chain);
		// Adds the source and parts keys after the base keys.
		chain.AddRange (new string[]{ManifestStrings.ResolveString (-42070989),ManifestStrings.ResolveString (-42018219)});
	}

		public override ElementFlags GetKeyKind (string name) {
		ElementFlags res = base.GetKeyKind (name);
		if (res != 0) return res;
		if (name == ManifestStrings.ResolveString (-42070989)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42018219)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42072913)) res = ElementFlags.Required;
		else if (name == ManifestStrings.ResolveString (-42074012)) res = ElementFlags.Optional;
		else if (name == ManifestStrings.ResolveString (-42018137)) res = ElementFlags.Multiple;
		return res;
	}


		public override void Accept (ContentVisitor builder) {
				try {
			if (!builder.BeginElement (this)) return;
			base.Accept (builder);
			SetVisitor (builder);
			builder.BeginKey (ManifestStrings.ResolveString (-42070989));
			string result = GetSource ();
			if (result == null) builder.BeginBlock ();
			// The source has a single accepted string, and any other non-null value is reported.
			if (result != ManifestStrings.ResolveString (-42021136) && result != null) builder.ProcessOperator (result);
			builder.BeginKey (ManifestStrings.ResolveString (-42018219));
			ArrayElement<Element> parts = GetParts ();
			// A null parts array opens a block because the key is required. Null entries inside a
			// present array are skipped.
			if (parts == null) builder.BeginBlock ();
			if (parts != null) {
				int count = parts.Count;
				try {
					Parts.SetVisitor (GetVisitor ());
					for (int i = 0; i < count; i ++) {
						Element part = parts [i];
						if (part != null) part.Accept (builder);
					}
				} finally {
					Parts.SetVisitor (null);
				}
			}
			builder.BeginKey (ManifestStrings.ResolveString (-42072913));
			// The footer key is classified Required, but a null footer is passed over without a
			// block.
			GroupElement16 footer = GetFooter ();
			if (footer != null) footer.Accept (builder);
			builder.BeginKey (ManifestStrings.ResolveString (-42074012));
			GetText ();
			builder.BeginKey (ManifestStrings.ResolveString (-42018137));
			ArrayElement<Element> notes = GetNotes ();
			// Notes are visited like parts, with the held Notes field carrying the visitor only
			// during the loop. A null array is skipped.
			if (notes != null) {
				int count = notes.Count;
				try {
					Notes.SetVisitor (GetVisitor ());
					for (int i = 0; i < count; i ++) {
						Element note = notes [i];
						if (note != null) note.Accept (builder);
					}
				} finally {
					Notes.SetVisitor (null);
				}
			}
		}

				catch (Exception xx) {
			builder.ReportError (this, xx);
		}

				finally {
			SetVisitor (null);
			builder.EndElement (this);
		}

	}

	public override string Text
	{
		get { return GetStringValue(ManifestStrings.ResolveString (-42074012)); }
		set { SetStringValue(ManifestStrings.ResolveString (-42074012), value); }
	}
	
	/// <summary>
	/// Nulls the two held arrays and the footer after the base reset.
	/// </summary>
	public override void ResetElements() {
		base.ResetElements ();
		Parts = null;
		Footer = null;
		Notes = null;
	}

	/// <summary>
	/// Nested static holder for an ElementFactory field shared by all instances of this type.
	/// </summary>
	private static class ContainerDefaults {
		public static Element.ElementFactory Defaults;
	}

}
