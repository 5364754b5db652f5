/*
 * Defines a dictionary-backed element with thirteen keyed properties: six strings, a nullable int,
 * five string lists and a list of child elements. Serialize walks them in a fixed order, giving
 * the writer each key before its value, recursing into non-null children and handing algj's result
 * to each list wrapper through algk for the length of its loop. GetPropertyCode marks ten keys
 * Required and three Deprecated, and CollectPropertyNames adds four of the required ones to the
 * base list. The typed getter and setter pairs each read and write one key through the base, and
 * Reset discards the cached list wrappers.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementGroup3 : Element
{
	/// <summary>
	/// Each of the six wrapper fields below receives algj's result through algk only while
	/// Serialize reads its list, is set back to null in that loop's finally block, and is nulled by
	/// Reset.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> primaryStrings;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> childElements;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> secondaryStrings;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> tertiaryStrings;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> quaternaryStrings;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> extraStrings;

	/// <summary>
	/// No algc call is made here, unlike DoubleListElement, so the Default mode of the source
	/// constructor leaves the base's own setting in place.
	/// </summary>
	public ElementGroup3 ()
		: base ()
	{
	}

	public ElementGroup3 (Atom atom, ParseContext context)
		: this ()
	{
		if (!this.IsSupported (atom, context))
			throw new ArgumentException (StringTable.adwg (1990498551));
	}

	public ElementGroup3 (ParseContext context)
		: this ()
	{
		if (!this.IsSupported (context))
			throw new System.ArgumentException (StringTable.adwg (1990500139));
	}

	public ElementGroup3 (Element source, InitMode mode = InitMode.Default)
		: this ()
	{
		// Enabled and Disabled set algc explicitly; Default makes no call at all.
		if (mode == InitMode.Enabled)
			base.algc (true);
		if (mode == InitMode.Disabled)
			base.algc (false);
		this.__ne206b58d82add01ce440cdd3 (source.algm ());
	}

	/// <summary>
	/// The base check runs first, and algo() is tested for being an AtomDictionary only once that
	/// passes; the atom constructor throws unless both hold.
	/// </summary>
	public override bool IsSupported (Atom atom, ParseContext context)
	{
		return base.IsSupported (atom, context) && base.algo () is AtomDictionary;
	}

	internal override void CollectPropertyNames (List<string> names)
	{
		base.CollectPropertyNames (names);
		// The same four keys also appear in the Required group of GetPropertyCode.
		names.AddRange (new string[] {
			StringTable.adwg (1990497936),
			StringTable.adwg (1990497961),
			StringTable.adwg (1990497992),
			StringTable.adwg (1990498027)
		});
	}

	public override ElementFlags GetPropertyCode (string key)
	{
		ElementFlags flags = base.GetPropertyCode (key);
		if (flags != ElementFlags.None)
			return flags;
		// A null key returns None without running any of the comparisons below.
		if (key == null)
			return flags;
		// The first group is Required and the second Deprecated; any other key stays None. The
		// Deprecated group covers the child-element list, the secondary string list and the
		// caption, all of which Serialize still writes.
		if (key == StringTable.adwg (1990524616)
			|| key == StringTable.adwg (1990497559)
			|| key == StringTable.adwg (1990497560)
			|| key == StringTable.adwg (1990497619)
			|| key == StringTable.adwg (1990497632)
			|| key == StringTable.adwg (1990497642)
			|| key == StringTable.adwg (1990497936)
			|| key == StringTable.adwg (1990497961)
			|| key == StringTable.adwg (1990497992)
			|| key == StringTable.adwg (1990498027))
			flags = ElementFlags.Required;
		else if (key == StringTable.adwg (1990497596)
			|| key == StringTable.adwg (1990497612)
			|| key == StringTable.adwg (1990497582))
			flags = ElementFlags.Deprecated;
		return flags;
	}

	public override void Serialize (ElementWriter writer)
	{
		try {
			// Returning here still runs the finally block, so algk(null) and the writer's closing
			// call for this element happen on every path.
			if (!writer.__n44b977c5a62e178b77d1971d (this))
				return ;
			base.Serialize (writer);
			base.algk (writer);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990524616));
			string name = this.GetName ();
			// A null name, or one equal to the table entry, is not passed to the writer.
			if (name != StringTable.adwg (1990497660) && name != null)
				writer.__nb37deacc37298ade0c624e89 (name);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497559));
			this.GetOrder ();
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497560));
			IList<string> primary = this.esl ();
			if (primary != null) {
				int count = primary.Count;
				// If reading an item throws, the finally block still resets the wrapper before the
				// outer catch reports the exception.
				try {
					this.primaryStrings.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i)
						_ = primary [i];
				}
				finally {
					this.primaryStrings.algk (null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497596));
			// Each non-null child serializes itself into the same writer, so its output lands
			// between this key and the next; null entries are skipped and do not stop the loop.
			ArrayElement<Element> children = this.esn ();
			if (children != null) {
				int count = children.Count;
				try {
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
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497612));
			IList<string> secondary = this.esp ();
			if (secondary != null) {
				int count = secondary.Count;
				try {
					this.secondaryStrings.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i)
						_ = secondary [i];
				}
				finally {
					this.secondaryStrings.algk (null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497619));
			IList<string> tertiary = this.esr ();
			if (tertiary != null) {
				int count = tertiary.Count;
				try {
					this.tertiaryStrings.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i)
						_ = tertiary [i];
				}
				finally {
					this.tertiaryStrings.algk (null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497632));
			IList<string> quaternary = this.est ();
			if (quaternary != null) {
				int count = quaternary.Count;
				try {
					this.quaternaryStrings.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i)
						_ = quaternary [i];
				}
				finally {
					this.quaternaryStrings.algk (null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497642));
			this.GetDescriptionText ();
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497582));
			this.GetCaption ();
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497936));
			this.GetNote ();
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497961));
			this.GetAlias ();
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990497992));
			this.GetHint ();
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990498027));
			IList<string> extra = this.etf ();
			if (extra != null) {
				int count = extra.Count;
				try {
					this.extraStrings.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i)
						_ = extra [i];
				}
				finally {
					this.extraStrings.algk (null);
				}
			}
		}
		catch (Exception ex) {
			// An exception from any step above is handed to the writer together with this element
			// and is not rethrown, so output can stop partway through the key sequence.
			writer.__n5af374e949600c2c55db5594 (this, ex);
		}
		finally {
			// Runs on every path, including the early return, clearing algk and giving the writer
			// its closing call for this element.
			base.algk (null);
			writer.__nc727bfa483894b81e42e2a03 (this);
		}
	}

	/// <summary>
	/// Name, caption and hint go through alhb and alhc, description, note and alias through alhh
	/// and alhi, and order through alhd and alhe; each getter and setter pair shares one table key,
	/// the same key Serialize and GetPropertyCode use.
	/// </summary>
	public string GetName ()
	{
		return base.alhb (StringTable.adwg (1990524616));
	}

	public void SetName (string value)
	{
		base.alhc (StringTable.adwg (1990524616), value);
	}

	public int? GetOrder ()
	{
		return base.alhd (StringTable.adwg (1990497559));
	}

	public void SetOrder (int? value)
	{
		base.alhe (StringTable.adwg (1990497559), value);
	}

	public string GetDescriptionText ()
	{
		return base.alhh (StringTable.adwg (1990497642));
	}

	public void SetDescriptionText (string value)
	{
		base.alhi (StringTable.adwg (1990497642), value);
	}

	public string GetCaption ()
	{
		return base.alhb (StringTable.adwg (1990497582));
	}

	public void SetCaption (string value)
	{
		base.alhc (StringTable.adwg (1990497582), value);
	}

	public string GetNote ()
	{
		return base.alhh (StringTable.adwg (1990497936));
	}

	public void SetNote (string value)
	{
		base.alhi (StringTable.adwg (1990497936), value);
	}

	public string GetAlias ()
	{
		return base.alhh (StringTable.adwg (1990497961));
	}

	public void SetAlias (string value)
	{
		base.alhi (StringTable.adwg (1990497961), value);
	}

	public string GetHint ()
	{
		return base.alhb (StringTable.adwg (1990497992));
	}

	public void SetHint (string value)
	{
		base.alhc (StringTable.adwg (1990497992), value);
	}

	/// <summary>
	/// Nulls all six wrapper fields after the base reset.
	/// </summary>
	public override void Reset ()
	{
		base.Reset ();
		primaryStrings = null;
		childElements = null;
		secondaryStrings = null;
		tertiaryStrings = null;
		quaternaryStrings = null;
		extraStrings = null;
	}

	private static class ChildrenAccessorCache
	{
		public static Element.ElementDefault Accessor;
	}
}
