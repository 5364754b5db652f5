internal sealed partial class AnnotatedTextElement : WebAlvetor.IG.Elements.Element
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected PdfDictionaryElement annotation;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ExtraElement decoration;

	public AnnotatedTextElement() : base() 
	{
	}
	public AnnotatedTextElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() { if (!IsAttachable(atom, context)) { throw new System.ArgumentException(StringTable.adwg(1990498551)); } }
	public AnnotatedTextElement(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) { throw new System.ArgumentException(StringTable.adwg(1990500139)); } }

	/// <summary>
	/// Enable passes true to algc and Disable passes false; InitMode.None skips algc entirely, and
	/// in every mode the value from element.algm() is then handed on.
	/// </summary>
	public AnnotatedTextElement(WebAlvetor.IG.Elements.Element element, InitMode mode = InitMode.None) : this()
	{
		if (mode == InitMode.Enable) algc(true); else 
		if (mode == InitMode.Disable) algc(false);
		__ne206b58d82add01ce440cdd3(element.algm());	
	}
	public override bool IsAttachable(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
	{
		// An atom is accepted only when the base check passes and algo() yields an AtomDictionary.
		return base.IsAttachable(atom, context) && algo() is AtomDictionary;
	}
	public override ElementFlags GetFlags(string key)
	{
		ElementFlags flags = base.GetFlags(key);
		// Base flags win; only when the base reports None are these three keys marked Known, and
		// any other key stays None.
		if (flags != ElementFlags.None) return flags;
		if (key == StringTable.adwg(1990524616) || key == StringTable.adwg(1990474130) || key == StringTable.adwg(1990474147))
			flags = ElementFlags.Known;
		return flags;
	}
	public override void WriteXml(ElementWriter writer)
	{
		try
		{
		// An early return here still runs the finally block, so algk(null) and the closing writer
		// call happen anyway.
		if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
		base.WriteXml(writer);
		algk(writer);
		writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
		{
		string text;
		text = GetText();
		// Text is written only when it is neither null nor equal to that table string.
		if (text != StringTable.adwg(1990482557) && text != null) writer.__nb37deacc37298ade0c624e89(text);
		}
		writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474130));
		{
		PdfDictionaryElement child;
		child = agfn();
		// A missing child writes nothing, but its key has already been emitted.
		if (child != null) child.WriteXml(writer);
		}
		writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474147));
		{
		ExtraElement child;
		child = agfp();
		if (child != null) child.WriteXml(writer);
		}
		}
		catch (System.Exception ex)
		{ writer.__n5af374e949600c2c55db5594(this, ex); }
		finally
		{
		algk(null);
		writer.__nc727bfa483894b81e42e2a03(this);
		}
	}
	public string GetText()
	{
		// This key is the same one WriteXml emits first and GetFlags treats as Known.
		return alhb(StringTable.adwg(1990524616));
	}
	public void SetText(string value)
	{
		alhc(StringTable.adwg(1990524616), value);
	}

	public override void Reset()
	{
		base.Reset();
		// Both cached children are cleared after the base reset.
		annotation = null;
		decoration = null;
	}
}
