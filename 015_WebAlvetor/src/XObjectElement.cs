/*
 * Dictionary-valued element with two named entries, read through GetLabel and GetMode. Write
 * checks both through the engine, and keyword lookup marks both names Known once the base class
 * has returned no flags.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class XObjectElement : Element
{
	public XObjectElement()
	{
	}

	public XObjectElement(Atom own, ParseContext vis)
		: this()
	{
		if (!Accepts(own, vis))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public XObjectElement(ParseContext vis)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(vis))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// RefreshPath passes true and Annotate passes false to algc before state is copied from the
	/// source's algm result.
	/// </summary>
	public XObjectElement(Element from, InitMode options = InitMode.None)
		: this()
	{
		if (options == InitMode.RefreshPath)
		{
			algc(true);
		}
		if (options == InitMode.Annotate)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(from.algm());
	}

	public override bool Accepts(Atom own, ParseContext vis)
	{
		return base.__nd9102399f31803ef01d79549(own, vis) && algo() is AtomDictionary;
	}

	/// <summary>
	/// Only the first of the two names is added here, although LookupKeyword recognises both.
	/// </summary>
	internal override void CollectNames(List<string> names)
	{
		base.__ndc62295d014af4af8e78db15(names);
		names.AddRange(new string[]
		{
			StringTable.adwg(1990499666)
		});
	}

	public override ElementFlags LookupKeyword(string name)
	{
		ElementFlags flags = base.__n97198a6b218792c4cc6bddab(name);
		if (flags != 0)
		{
			return flags;
		}
		if (name == StringTable.adwg(1990499666) || name == StringTable.adwg(1990476212))
		{
			flags = ElementFlags.Known;
		}
		return flags;
	}

	public override void Write(ElementWriter engine)
	{
		// Failures are handed to the engine with this element instead of propagating. The finally
		// block still runs after the early return, clearing algk and closing the element.
		try
		{
			if (!engine.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.__nb9b449f3254bc431ac4e9941(engine);
			algk(engine);
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499666));
			// A missing label triggers the engine's argument-free call.
			if (GetLabel() == null)
			{
				engine.__n939bf9a9f8b22deef6899a7c();
			}
			engine.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476212));
			string mode = GetMode();
			// A mode is passed to the engine only when it is non-null and equals neither of the
			// two listed strings.
			if (mode != StringTable.adwg(1990481062) && mode != StringTable.adwg(1990481071) && mode != null)
			{
				engine.__nb37deacc37298ade0c624e89(mode);
			}
		}
		catch (Exception ex)
		{
			engine.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			engine.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetLabel()
	{
		return alhh(StringTable.adwg(1990499666));
	}

	public void SetLabel(string value)
	{
		alhi(StringTable.adwg(1990499666), value);
	}

	public string GetMode()
	{
		return alhb(StringTable.adwg(1990476212));
	}

	public void SetMode(string value)
	{
		alhc(StringTable.adwg(1990476212), value);
	}

	public override void Reset()
	{
		base.__n9ef522829c44334a86576c8e();
	}
}
