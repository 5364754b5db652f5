/*
 * Writes a named reference to an ElementWriter in this key order: a name string, a PageElement
 * child, then a referenced Element. IsValid also requires the parsed atom to be a dictionary.
 * GetFlagForName types all three names as String when the base class returns 0. The referenced
 * element is not written inline; only its algn() is passed to algj(). ResetFields clears both
 * child fields after the base reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class NamedReferenceElement : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected PageElement KeyElement;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element ValueElement;
	public NamedReferenceElement()
	{
	}
	public NamedReferenceElement(Atom d, ParseContext e): this()
	{
		if(IsValid(d,e) == false)
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}
	public NamedReferenceElement(ParseContext d): this()
	{
		if(IsValid(d) == false)
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}
	public NamedReferenceElement(Element d, InitMode e = InitMode.Default): this()
	{
		if(e == InitMode.Protected)
		{
			algc(true);
		}
		if(e == InitMode.Unprotected)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(d.algm());
	}
	/// <summary>
	/// Accepts only when the base check passes and algo() is an AtomDictionary. Because &amp;&amp;
	/// short-circuits, algo() is not consulted when the base check fails.
	/// </summary>
	public override bool IsValid(Atom d, ParseContext e)
	{
		return base.IsValid(d,e) && algo() is AtomDictionary;
	}
	internal override void CollectKeys(List<string> d)
	{
		base.CollectKeys(d);
		// Adds the name key and the value key. The page key written between them is not collected.
		d.AddRange(new string[]{StringTable.adwg(1990524616),StringTable.adwg(1990476361)});
	}
	public override ElementFlags GetFlagForName(string d)
	{
		ElementFlags e = base.GetFlagForName(d);
		if(e != 0)
		{
			return e;
		}
		if(d == StringTable.adwg(1990524616) || d == StringTable.adwg(1990477945) || d == StringTable.adwg(1990476361))
		{
			e = ElementFlags.String;
		}
		return e;
	}
	public override void WriteTo(ElementWriter s)
	{
		// Exceptions go to the writer with this element. The finally block unbinds the writer and
		// closes the element on every exit path, including the early return.
		try
		{
			if(s.__n44b977c5a62e178b77d1971d(this) == false)
			{
				return;
			}
			base.WriteTo(s);
			algk(s);
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string q2 = GetName();
			// A null name triggers the writer's __n939bf9a9f8b22deef6899a7c call. The name is
			// written only when it is non-null and differs from the excluded table value.
			if(q2 == null)
			{
				s.__n939bf9a9f8b22deef6899a7c();
			}
			if(q2 != StringTable.adwg(1990482760) && q2 != null)
			{
				s.__nb37deacc37298ade0c624e89(q2);
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477945));
			PageElement h2 = pcq();
			if(h2 != null)
			{
				// When the page child has no algn() and algj() is available,
				// algj().__ne3881a5bc3975940b2d1c5f9() runs before the child is written.
				if(h2.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				h2.WriteTo(s);
			}
			s.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476361));
			Element k2 = pcs();
			// The value element is never passed to its own WriteTo. A null value triggers
			// __n939bf9a9f8b22deef6899a7c; otherwise its algn() goes to algj() when algj() is
			// available.
			if(k2 == null)
			{
				s.__n939bf9a9f8b22deef6899a7c();
			}
			if(k2 != null && algj() != null)
			{
				algj().__nf263c38df661fc96378e06d6(k2.algn());
			}
		}
		catch(System.Exception i2)
		{
			s.__n5af374e949600c2c55db5594(this,i2);
		}
		finally
		{
			algk(null);
			s.__nc727bfa483894b81e42e2a03(this);
		}
	}
	public string GetName()
	{
		return alhb(StringTable.adwg(1990524616));
	}
	public void SetName(string d)
	{
		alhc(StringTable.adwg(1990524616),d);
	}
	public override void ResetFields()
	{
		base.ResetFields();
		KeyElement = null;
		ValueElement = null;
	}
}
