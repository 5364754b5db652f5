/*
 * An element over a dictionary atom with two keyed attributes: a caption string and a nullable
 * scale, read and written through the inherited alhb/alhc and alhf/alhg accessors. An instance is
 * built from an atom checked by CanAdopt, from a parse context, or from another element's algm()
 * context. The first two throw ArgumentException when their check fails. LookupAttribute reports
 * both keys as Simple, and WriteTo visits them in order through the writer.
 */
using System; 

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal class CaptionElement2 : Element
{
	public CaptionElement2()
	{
	}

	public CaptionElement2(Atom a, ParseContext b)
		: this()
	{
		if (!CanAdopt(a, b))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public CaptionElement2(ParseContext a)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(a))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// Default mode leaves algc untouched, while Enabled and Disabled set it before the other
	/// element's context is applied.
	/// </summary>
	public CaptionElement2(Element a, InitMode b = InitMode.Default)
		: this()
	{
		if (b == InitMode.Enabled)
		{
			algc(true);
		}
		if (b == InitMode.Disabled)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(a.algm());
	}

	public override bool CanAdopt(Atom a, ParseContext b)
	{
		if (base.CanAdopt(a, b))
		{
			return algo() is AtomDictionary;
		}
		return false;
	}

	internal override void CollectNames(System.Collections.Generic.List<string> a)
	{
		base.CollectNames(a);
		a.AddRange(new string[1] { StringTable.adwg(1990496619) });
	}

	/// <summary>
	/// A non-zero base result wins, and unknown names fall through to 0.
	/// </summary>
	public override ElementFlags LookupAttribute(string a)
	{
		ElementFlags flags = base.LookupAttribute(a);
		if (flags != 0)
		{
			return flags;
		}
		if (a == StringTable.adwg(1990524616))
		{
			flags = ElementFlags.Simple;
		}
		else if (a == StringTable.adwg(1990496619))
		{
			flags = ElementFlags.Simple;
		}
		return flags;
	}

	public override void WriteTo(ElementWriter a)
	{
		// The finally block runs even when the writer's check on this element returns false. So
		// algk is always reset to null and __nc727bfa483894b81e42e2a03 is always called.
		try
		{
			if (a.__n44b977c5a62e178b77d1971d(this))
			{
				base.WriteTo(a);
				algk(a);
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
				string text = GetCaption();
				if (text != StringTable.adwg(1990481893) && text != null)
				{
					a.__nb37deacc37298ade0c624e89(text);
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496619));
				if (!GetScale().HasValue)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
			}
		}
		catch (Exception exception)
		{
			a.__n5af374e949600c2c55db5594(this, exception);
		}
		finally
		{
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetCaption()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetCaption(string a)
	{
		alhc(StringTable.adwg(1990524616), a);
	}

	public double? GetScale()
	{
		return alhf(StringTable.adwg(1990496619));
	}

	public void SetScale(double? a)
	{
		alhg(StringTable.adwg(1990496619), a);
	}

	public override void Reset()
	{
		base.Reset();
	}
}
