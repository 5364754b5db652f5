internal sealed class TextElement8 : FontElement
{
	public TextElement8 ()
		: base ()
	{
		// Starts enabled; the copy constructor may switch this off through InitMode.Disabled.
		base.algc (true);
	}

	public TextElement8 (WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
		: this ()
	{
		if (!this.IsSupported (atom, context))
			throw new System.ArgumentException (StringTable.adwg (1990498551));
	}

	public TextElement8 (ParseContext context)
		: this ()
	{
		if (!this.IsSupported (context))
			throw new System.ArgumentException (StringTable.adwg (1990500139));
	}

	public TextElement8 (WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
		: this ()
	{
		if (mode == InitMode.Enabled)
			base.algc (true);
		if (mode == InitMode.Disabled)
			base.algc (false);
		this.__ne206b58d82add01ce440cdd3 (source.algm ());
	}

	internal override void CollectPropertyNames (System.Collections.Generic.List<string> names)
	{
		base.CollectPropertyNames (names);
		names.AddRange (new string[] {
			StringTable.adwg (1990499613)
		});
	}

	public override ElementFlags GetPropertyCode (string key)
	{
		ElementFlags flags = base.GetPropertyCode (key);
		if (flags != ElementFlags.None)
			return flags;
		// Base flags win; otherwise one key is FixedValue and the text key is TextString.
		if (key == StringTable.adwg (1990499613))
			flags = ElementFlags.FixedValue;
		else if (key == StringTable.adwg (1990496586))
			flags = ElementFlags.TextString;
		return flags;
	}

	public override void Serialize (ElementWriter writer)
	{
		try {
			if (!writer.__n44b977c5a62e178b77d1971d (this))
				return ;
			base.Serialize (writer);
			base.algk (writer);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990499613));
			string kind = this.GetKind ();
			// A null kind is reported to the writer, so kind is expected to be present.
			if (kind == null)
				writer.__n939bf9a9f8b22deef6899a7c ();
			// A null kind or one equal to the default string is not written as a value.
			if (kind != StringTable.adwg (1990499833) && kind != null)
				writer.__nb37deacc37298ade0c624e89 (kind);
			writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990496586));
			this.GetText ();
		}
		catch (System.Exception ex) {
			// Errors are handed to the writer with this element instead of propagating.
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
	}
}
