/// <summary>
/// Element backed by a dictionary atom whose referenced element is resolved on first request and
/// cached until Reset.
/// </summary>
internal sealed class ReferenceElement2 : WebAlvetor.IG.Elements.Element
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element linkedElement;

	public ReferenceElement2 ()
		: base ()
	{
	}

	public ReferenceElement2 (WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
		: this ()
	{
		// Rejects atoms that fail the base check or are not dictionaries, so every instance wraps
		// a dictionary.
		if (!this.IsSupported (atom, context))
			throw new System.ArgumentException (StringTable.adwg (1990498551));
	}

	public ReferenceElement2 (ParseContext context)
		: this ()
	{
		if (!this.IsSupported (context))
			throw new System.ArgumentException (StringTable.adwg (1990500139));
	}

	public ReferenceElement2 (WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
		: this ()
	{
		if (mode == InitMode.Enabled)
			base.algc (true);
		if (mode == InitMode.Disabled)
			base.algc (false);
		// The source's context is adopted after the enable or disable choice is applied; Default
		// leaves that state as the base constructor set it.
		this.__ne206b58d82add01ce440cdd3 (source.algm ());
	}

	public override bool IsSupported (WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
	{
		return base.IsSupported (atom, context) && base.algo () is AtomDictionary;
	}

	public override ElementFlags GetPropertyCode (string key)
	{
		// Flags from the base take precedence; this class only classifies keys the base reports as
		// None.
		ElementFlags flags = base.GetPropertyCode (key);
		if (flags != ElementFlags.None)
			return flags;
		if (key == StringTable.adwg (1990524616))
			flags = ElementFlags.Required;
		else if (key == StringTable.adwg (1990499597))
			flags = ElementFlags.Required;
		else if (key == StringTable.adwg (1990499619))
			flags = ElementFlags.Required;
		return flags;
	}

	public override void Serialize (ElementWriter writer)
	{
		try {
			// A false result means the writer declined this element, so nothing is written and the
			// finally block still runs.
			if (!writer.__n44b977c5a62e178b77d1971d (this))
				return ;
			base.Serialize (writer);
			// The writer is attached for the duration of the walk and detached in finally even
			// when a step throws.
			base.algk (writer);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990524616));
			string title = this.GetTitle ();
			// A null title or one equal to the default string is not passed to the writer.
			if (title != StringTable.adwg (1990495079) && title != null)
				writer.__nb37deacc37298ade0c624e89 (title);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990499597));
			WebAlvetor.IG.Elements.Element target = this.GetReferencedElement ();
			if (target != null && target.algo () is AtomValue)
				_ = ((AtomValue)target.algo ()).RealValue;
			if (target != null && target.algo () is TextAtom)
				_ = ((TextAtom)target.algo ()).amxf;
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990499619));
			this.GetDescription ();
		}
		catch (System.Exception ex) {
			writer.__n5af374e949600c2c55db5594 (this, ex);
		}
		finally {
			base.algk (null);
			writer.__nc727bfa483894b81e42e2a03 (this);
		}
	}

	public string GetTitle ()
	{
		return base.alhb (StringTable.adwg (1990524616));
	}

	public void SetTitle (string value)
	{
		base.alhc (StringTable.adwg (1990524616), value);
	}

	public WebAlvetor.IG.Elements.Element GetReferencedElement ()
	{
		// The first call with no cached value resolves the reference; a null result is not cached,
		// so later calls try again.
		if (this.linkedElement == null) {
			WebAlvetor.IG.Atoms.Atom reference = base.algr ()[StringTable.adwg (1990499597)];
			WebAlvetor.IG.Atoms.Atom resolved = this.algm ().nxd (reference);
			if (resolved != null) {
				// Only value or text atoms produce a linked element; any other resolved kind
				// leaves the cache empty.
				if (resolved is AtomValue)
					this.linkedElement = new WebAlvetor.IG.Elements.Element (reference, this.algm ());
				else if (resolved is TextAtom)
					this.linkedElement = new WebAlvetor.IG.Elements.Element (reference, this.algm ());
			}
		}

		return this.linkedElement;
	}

	public string GetDescription ()
	{
		return base.alhh (StringTable.adwg (1990499619));
	}

	public void SetDescription (string value)
	{
		base.alhi (StringTable.adwg (1990499619), value);
	}

	public override void Reset ()
	{
		base.Reset ();
		// Clears the cached reference so the next GetReferencedElement resolves against current
		// data.
		this.linkedElement = null;
	}

	private static class ReferenceAccessorCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault Accessor;
	}
}
