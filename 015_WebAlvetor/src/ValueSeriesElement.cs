/*
 * Defines a FontElement subclass whose Serialize writes nine keys in a fixed order: a kind, a list
 * of doubles, child elements, a CompositeElement3, a second list of doubles, a RangeElement4, a
 * text, a TextElement5 and trailing elements. Before each value the writer receives its key,
 * nested elements serialize into the same writer, and each list wrapper holds algj's result
 * through algk only while its list is read. GetPropertyCode classifies the same nine keys, and
 * Reset nulls the seven cached fields.
 */
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ValueSeriesElement : FontElement
{
	/// <summary>
	/// The two double-list wrappers and the two element-list wrappers receive algj's result through
	/// algk only during their Serialize loops. The three single-element fields are not set in this
	/// type's own code, and Reset nulls all seven.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> doubleValues;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> childElements;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected CompositeElement3 auxiliaryElement;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> rangeValues;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RangeElement4 secondaryElement;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TextElement5 extraSettings;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> trailingElements;

	public ValueSeriesElement ()
		: base ()
	{
		// Every other constructor chains here, so each one starts with algc(true).
		base.algc (true);
	}

	public ValueSeriesElement (Atom atom, ParseContext context)
		: this ()
	{
		if (!this.IsSupported (atom, context))
			throw new System.ArgumentException (StringTable.adwg (1990498551));
	}

	public ValueSeriesElement (ParseContext context)
		: this ()
	{
		if (!this.IsSupported (context))
			throw new System.ArgumentException (StringTable.adwg (1990500139));
	}

	public ValueSeriesElement (Element source, InitMode mode = InitMode.Default)
		: this ()
	{
		// Default keeps the algc(true) from this(); Enabled sets it again and Disabled overrides
		// it with false.
		if (mode == InitMode.Enabled)
			base.algc (true);
		if (mode == InitMode.Disabled)
			base.algc (false);
		this.__ne206b58d82add01ce440cdd3 (source.algm ());
	}

	internal override void CollectPropertyNames (List<string> names)
	{
		base.CollectPropertyNames (names);
		names.AddRange (new string[] {
			StringTable.adwg (1990499613),
			StringTable.adwg (1990477091)
		});
	}

	public override ElementFlags GetPropertyCode (string key)
	{
		ElementFlags flags = base.GetPropertyCode (key);
		if (flags != ElementFlags.None)
			return flags;
		// A null key returns None without running the comparisons below.
		if (key == null)
			return flags;
		// Five keys are Required. The Bounded key is the one whose values Serialize checks against
		// 0 and 1, the TextString key holds the text, and the Deprecated and Extension keys hold
		// the TextElement5 and the trailing elements. Any other key stays None.
		if (key == StringTable.adwg (1990499613)
			|| key == StringTable.adwg (1990477091)
			|| key == StringTable.adwg (1990481904)
			|| key == StringTable.adwg (1990497665)
			|| key == StringTable.adwg (1990497683))
			flags = ElementFlags.Required;
		else if (key == StringTable.adwg (1990497674))
			flags = ElementFlags.Bounded;
		else if (key == StringTable.adwg (1990496586))
			flags = ElementFlags.TextString;
		else if (key == StringTable.adwg (1990481838))
			flags = ElementFlags.Deprecated;
		else if (key == StringTable.adwg (1990478729))
			flags = ElementFlags.Extension;
		return flags;
	}

	public override void Serialize (ElementWriter writer)
	{
		try {
			// Returning here still runs the finally block, so algk(null) and the writer's closing
			// call happen on this path too.
			if (!writer.__n44b977c5a62e178b77d1971d (this))
				return ;
			base.Serialize (writer);
			base.algk (writer);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990499613));
			string kind = this.GetKind ();
			if (kind == null)
				writer.__n939bf9a9f8b22deef6899a7c ();
			// Only a non-null kind that differs from the one table entry is passed to the writer.
			if (kind != StringTable.adwg (1990483727) && kind != null)
				writer.__nb37deacc37298ade0c624e89 (kind);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990477091));
			IList<double> values = this.etr ();
			// A null list gets the same writer call as a null kind, and the loop below is skipped.
			if (values == null)
				writer.__n939bf9a9f8b22deef6899a7c ();
			if (values != null) {
				int count = values.Count;
				try {
					this.doubleValues.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i)
						_ = values [i];
				}
				finally {
					this.doubleValues.algk (null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990481904));
			ArrayElement<Element> children = this.ett ();
			if (children != null) {
				int count = children.Count;
				try {
					// Each non-null child serializes into the same writer between this key and the
					// next; null entries are skipped.
					this.childElements.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i) {
						Element child = children [i];
						if (child != null)
							child.Serialize (writer);
					}
				}
				finally {
					this.childElements.algk (null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497665));
			CompositeElement3 auxiliary = this.etv ();
			if (auxiliary != null)
				auxiliary.Serialize (writer);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497674));
			IList<double> range = this.etx ();
			if (range != null) {
				int count = range.Count;
				try {
					this.rangeValues.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i) {
						double value = range [i];
						// Values from 0 to 1 inclusive produce no call, while -0.2 or 1.5 each
						// produce one call with the value's text from ToString under the current
						// culture. NaN fails both comparisons and is passed over.
						if (value < 0) {
							writer.__nb37deacc37298ade0c624e89 (value.ToString ());
						}
						if (value > 1) {
							writer.__nb37deacc37298ade0c624e89 (value.ToString ());
						}
					}
				}
				finally {
					this.rangeValues.algk (null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497683));
			RangeElement4 secondary = this.etz ();
			if (secondary != null)
				secondary.Serialize (writer);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990496586));
			string text = this.GetText ();
			// A null text, or one equal to any of the three table entries, is not passed to the
			// writer.
			if (text != StringTable.adwg (1990477106) && text != StringTable.adwg (1990477133) && text != StringTable.adwg (1990477157) && text != null)
				writer.__nb37deacc37298ade0c624e89 (text);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990481838));
			TextElement5 settings = this.eub ();
			// This child is written through WriteTo, not Serialize like the other nested elements.
			if (settings != null)
				settings.WriteTo (writer);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990478729));
			ArrayElement<Element> trailing = this.eud ();
			if (trailing != null) {
				int count = trailing.Count;
				try {
					// Same pattern as the child list: the wrapper holds algj's result during the
					// loop and is reset in the finally block, and null entries are skipped.
					this.trailingElements.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i) {
						Element child = trailing [i];
						if (child != null)
							child.Serialize (writer);
					}
				}
				finally {
					this.trailingElements.algk (null);
				}
			}
		}
		catch (System.Exception ex) {
			// Exceptions from any step go to the writer with this element and are not rethrown, so
			// later keys may never be written.
			writer.__n5af374e949600c2c55db5594 (this, ex);
		}
		finally {
			base.algk (null);
			writer.__nc727bfa483894b81e42e2a03 (this);
		}
	}

	[System.Runtime.CompilerServices.SpecialNameAttribute]
	public override string GetText ()
	{
		return base.alhb (StringTable.adwg (1990496586));
	}

	[System.Runtime.CompilerServices.SpecialNameAttribute]
	public override void __n048c5489ecde02f6902d19f0 (string value)
	{
		base.alhc (StringTable.adwg (1990496586), value);
	}

	public override void Reset ()
	{
		base.Reset ();
		// Clears all seven cached fields after the base reset.
		doubleValues = null;
		childElements = null;
		auxiliaryElement = null;
		rangeValues = null;
		secondaryElement = null;
		extraSettings = null;
		trailingElements = null;
	}

	private static class ValueAccessorCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault ReadAccessor;

		public static WebAlvetor.IG.Elements.Element.ElementDefault WriteAccessor;
	}
}
