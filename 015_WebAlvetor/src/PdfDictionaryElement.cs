/*
 * Handles an element that parses only when the base parse succeeds and algo() is then an
 * AtomDictionary; the two parsing constructors throw otherwise. It writes seven named entries in a
 * fixed order, the same seven names that __n97198a6b218792c4cc6bddab marks Known. The first two
 * are text values exposed by the Get/Set pairs. The other five are child elements held in fields,
 * which __n9ef522829c44334a86576c8e clears together.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class PdfDictionaryElement : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ShapeElement2 Header;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DocumentElement Body;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContentElement5 Footer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected TextFieldElement Trailer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ContentElement7> Items;

	public PdfDictionaryElement()
	{
	}

	public PdfDictionaryElement(Atom atom, ParseContext source)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(atom, source))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public PdfDictionaryElement(ParseContext source)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(source))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// Copies from another element; Default leaves algc uncalled, while Enable and Disable pass
	/// true or false.
	/// </summary>
	public PdfDictionaryElement(Element element, InitMode mode = InitMode.Default)
		: this()
	{
		if (mode == InitMode.Enable)
		{
			algc(true);
		}
		if (mode == InitMode.Disable)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(element.algm());
	}

	public override bool __nd9102399f31803ef01d79549(Atom atom, ParseContext source)
	{
		if (base.__nd9102399f31803ef01d79549(atom, source))
		{
			return algo() is AtomDictionary;
		}
		return false;
	}

	/// <summary>
	/// A nonzero result from the base class wins; otherwise only the seven entry names written
	/// below get Known, and any other name or null gets 0.
	/// </summary>
	public override ElementFlags __n97198a6b218792c4cc6bddab(string name)
	{
		ElementFlags flags = base.__n97198a6b218792c4cc6bddab(name);
		if (flags != 0)
		{
			return flags;
		}
		if (name != null)
		{
			if (name == StringTable.adwg(1990524616)
				|| name == StringTable.adwg(1990474681)
				|| name == StringTable.adwg(1990474697)
				|| name == StringTable.adwg(1990497358)
				|| name == StringTable.adwg(1990474713)
				|| name == StringTable.adwg(1990474741)
				|| name == StringTable.adwg(1990474240))
			{
				flags = ElementFlags.Known;
			}
		}
		return flags;
	}

	/// <summary>
	/// An early return when the writer's call with this element gives false still runs the finally
	/// block, so algk(null) and the closing writer call happen either way. Exceptions go to the
	/// writer instead of propagating.
	/// </summary>
	public override void __nb9b449f3254bc431ac4e9941(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.__nb9b449f3254bc431ac4e9941(writer);
			algk(writer);
			// Each entry name goes to the writer before its value, even when the value is then
			// skipped.
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string text = GetPrimaryText();
			// The first text entry skips null and one specific string; the second skips null and
			// three specific strings.
			if (!(text == StringTable.adwg(1990482653)) && text != null)
			{
				writer.__nb37deacc37298ade0c624e89(text);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474681));
			string text2 = GetSecondaryText();
			if (!(text2 == StringTable.adwg(1990487361)) && !(text2 == StringTable.adwg(1990500066)) && !(text2 == StringTable.adwg(1990500092)) && text2 != null)
			{
				writer.__nb37deacc37298ade0c624e89(text2);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474697));
			ShapeElement2 header = lcv();
			if (header != null)
			{
				header.__nb9b449f3254bc431ac4e9941(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497358));
			DocumentElement body = lcx();
			if (body != null)
			{
				// When the child's algn() is null and algj() is set,
				// algj().__ne3881a5bc3975940b2d1c5f9 runs before the write; the footer gets the
				// same step.
				if (body.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				body.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474713));
			ContentElement5 footer = lcz();
			if (footer != null)
			{
				if (footer.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				footer.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474741));
			TextFieldElement trailer = ldb();
			if (trailer != null)
			{
				trailer.Serialize(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474240));
			ArrayElement<ContentElement7> arrayElement = ldd();
			if (arrayElement != null)
			{
				int count = arrayElement.Count;
				try
				{
					// Items holds algj() only while the array is written, and gets null again in
					// finally even if an item throws.
					Items.algk(algj());
					for (int i = 0; i < count; i++)
					{
						ContentElement7 item = arrayElement[i];
						if (item != null)
						{
							item.__nb9b449f3254bc431ac4e9941(writer);
						}
					}
				}
				finally
				{
					Items.algk(null);
				}
			}
		}
		catch (Exception ex)
		{
			writer.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetPrimaryText()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	/// <summary>
	/// Stores under the key that GetPrimaryText reads and the writer emits first.
	/// </summary>
	public void SetPrimaryText(string value)
	{
		alhc(StringTable.adwg(1990524616), value);
	}

	public string GetSecondaryText()
	{
		return alhb(StringTable.adwg(1990474681));
	}

	public void SetSecondaryText(string value)
	{
		alhc(StringTable.adwg(1990474681), value);
	}

	/// <summary>
	/// Resets the base state, then drops all five child fields.
	/// </summary>
	public override void __n9ef522829c44334a86576c8e()
	{
		base.__n9ef522829c44334a86576c8e();
		Header = null;
		Body = null;
		Footer = null;
		Trailer = null;
		Items = null;
	}

	private static class Defaults
	{
		public static Element.ElementDefault Handler;
	}
}
