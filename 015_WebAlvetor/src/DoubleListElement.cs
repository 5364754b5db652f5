/*
 * Defines a FontElement subclass with three keys of its own: a kind, a list of doubles and a text.
 * CollectPropertyNames and GetPropertyCode report the first two as Required and the text as
 * TextString. Serialize hands the writer this element first and then each key in that fixed order,
 * each followed by its value, and any exception is reported to the writer instead of propagating.
 * Reset drops the cached levelValues wrapper.
 */
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class DoubleListElement : FontElement
{
	/// <summary>
	/// Receives algj's result through algk only while Serialize reads the levels list, and is set
	/// back to null afterwards; Reset also drops it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> levelValues;

	public DoubleListElement ()
		: base ()
	{
		// Every other constructor chains here through this(), so each one starts with algc(true).
		base.algc (true);
	}

	public DoubleListElement (Atom atom, ParseContext context)
		: this ()
	{
		if (!this.IsSupported (atom, context))
			throw new System.ArgumentException (StringTable.adwg (1990498551));
	}

	public DoubleListElement (ParseContext context)
		: this ()
	{
		if (!this.IsSupported (context))
			throw new System.ArgumentException (StringTable.adwg (1990500139));
	}

	public DoubleListElement (Element source, InitMode mode = InitMode.Default)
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
			StringTable.adwg (1990477857)
		});
	}

	public override ElementFlags GetPropertyCode (string key)
	{
		ElementFlags flags = base.GetPropertyCode (key);
		// A non-None flag from the base wins, so the checks below apply only to keys the base
		// leaves unclassified; any other key falls through as None.
		if (flags != ElementFlags.None)
			return flags;
		if (key == StringTable.adwg (1990499613))
			flags = ElementFlags.Required;
		else if (key == StringTable.adwg (1990477857))
			flags = ElementFlags.Required;
		else if (key == StringTable.adwg (1990496586))
			flags = ElementFlags.TextString;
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
			// Only a non-null kind that matches none of the four table entries is passed to the
			// writer; a null kind was handled by the call just above.
			if (kind != StringTable.adwg (1990483831) && kind != StringTable.adwg (1990483847) && kind != StringTable.adwg (1990483792) && kind != StringTable.adwg (1990483863) && kind != null)
				writer.__nb37deacc37298ade0c624e89 (kind);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990477857));
			IList<double> levels = this.eui ();
			if (levels == null)
				writer.__n939bf9a9f8b22deef6899a7c ();
			if (levels != null) {
				int count = levels.Count;
				// algk holds algj's result only for the length of the loop; the finally block
				// resets it to null even if reading an item throws.
				try {
					this.levelValues.algk (this.algj ());
					for (int i = 0 ; i < count ; ++i)
						_ = levels [i];
				}
				finally {
					this.levelValues.algk (null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990496586));
			this.GetText ();
		}
		catch (System.Exception ex) {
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
		levelValues = null;
	}
}
