/*
 * A DoubleArrayElement2 over a content stream that adds an inner group and one integer length key.
 * GetPropertyType checks the base, then the inner group, then its own key. WriteTo writes the
 * group and then the length key. Any failure becomes a report to the writer, and algk is always
 * reset in finally.
 */
using System; 

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class IndexedChildElement : DoubleArrayElement2
{
	/// <summary>
	/// algc starts enabled, so only InitMode.Disabled in the copying constructor changes it.
	/// </summary>
	public IndexedChildElement()
	{
		algc(true);
	}

	public IndexedChildElement(Atom a, ParseContext b)
		: this()
	{
		if (!CanAdopt(a, b))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public IndexedChildElement(ParseContext a)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(a))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public IndexedChildElement(Element a, InitMode b = InitMode.Default)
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

	/// <summary>
	/// Builds a ContentStream over amul and hands it to __nd9102399f31803ef01d79549; the bool
	/// result is discarded here.
	/// </summary>
	protected override void __ne206b58d82add01ce440cdd3(ParseContext a)
	{
		__nd9102399f31803ef01d79549(new ContentStream(a.amul));
	}

	public override bool CanAdopt(Atom a, ParseContext b)
	{
		if (base.CanAdopt(a, b))
		{
			return algq() is ContentStream;
		}
		return false;
	}

	internal override void CollectPropertyNames(System.Collections.Generic.List<string> a)
	{
		base.CollectPropertyNames(a);
		a.AddRange(new string[1] { StringTable.adwg(1990483611) });
	}

	public override ElementFlags GetPropertyType(string a)
	{
		ElementFlags flags = base.GetPropertyType(a);
		if (flags != 0)
		{
			return flags;
		}
		ElementGroup6 group = GetInnerElement();
		if (group != null)
		{
			flags = group.GetFlagsForName(a);
			if (flags != 0)
			{
				return flags;
			}
		}
		if (a == StringTable.adwg(1990483611))
		{
			flags = ElementFlags.Simple;
		}
		return flags;
	}

	public override void WriteTo(ElementWriter a)
	{
		try
		{
			if (a.__n44b977c5a62e178b77d1971d(this))
			{
				base.WriteTo(a);
				algk(a);
				ElementGroup6 group = GetInnerElement();
				if (group != null)
				{
					group.WriteTo(a);
				}
				if (group == null)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483611));
				int? num = GetLength();
				if (!num.HasValue)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				// A length of 4 is not written, nor is null, which instead triggers
				// __n939bf9a9f8b22deef6899a7c; a length of 6 would be written as "6".
				if (num.HasValue && num.GetValueOrDefault() != 4)
				{
					a.__nb37deacc37298ade0c624e89(num.ToString());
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

	public ElementGroup6 GetInnerElement()
	{
		return alht();
	}

	public override void ClearReferences()
	{
		base.ClearReferences();
	}
}
