/*
 * An element over a content stream whose parts are a header group, label and title strings, a
 * documents array, a named element, an element collection, a second group, a limit and a color
 * space. Its constructors follow the other element types, but the no-argument one already calls
 * algc(true). LookupAttribute answers from the base, then the header group, then its own keys.
 * WriteTo emits the parts in a fixed key order, and Reset clears the six child fields.
 */
using System; 

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements; 

internal sealed partial class CompositeElement6 : Element
{
	private static class SharedKeys
	{
		public static Element.ElementDefault FirstKey;

		public static Element.ElementDefault SecondKey;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<DocumentElement> Documents;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element Header;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementCollection2<Element> Elements;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementGroup6 Group;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected LimitElement Limit;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ColorSpaceElement ColorSpace;

	public CompositeElement6()
	{
		algc(true);
	}

	public CompositeElement6(Atom a, ParseContext b)
		: this()
	{
		if (!CanAdopt(a, b))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public CompositeElement6(ParseContext a)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(a))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// Because this() already called algc(true), Default and Enabled both leave it true; only
	/// Disabled changes it.
	/// </summary>
	public CompositeElement6(Element a, InitMode b = InitMode.Default)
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
	/// Wraps the context's amul in a new ContentStream and passes it to
	/// __nd9102399f31803ef01d79549. The bool result is discarded here, although the ParseContext
	/// constructor throws when it is false.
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

	internal override void CollectNames(System.Collections.Generic.List<string> a)
	{
		base.CollectNames(a);
		a.AddRange(new string[2]
		{
			StringTable.adwg(1990499613),
			StringTable.adwg(1990504547)
		});
	}

	/// <summary>
	/// Order matters here: base flags come first, then any flags the header group reports, so
	/// either can shadow the keys below.
	/// </summary>
	public override ElementFlags LookupAttribute(string a)
	{
		ElementFlags flags = base.LookupAttribute(a);
		if (flags != 0)
		{
			return flags;
		}
		ElementGroup6 group = GetHeaderChild();
		if (group != null)
		{
			flags = group.GetFlagsForName(a);
			if (flags != 0)
			{
				return flags;
			}
		}
		// This check must come before the switch, because reading Length on a null name would
		// throw.
		if (a == null)
		{
			return flags;
		}
		// Dispatching on length means each name is compared only with keys it could equal. A key
		// can match only under the case equal to its own length, so a renamed key needs its
		// comparison moved. Lengths 3, 5, 6 and 8, and any unlisted length, return 0.
		switch (a.Length)
		{
		case 3:
		case 5:
		case 6:
		case 8:
			break;
		case 2:
			// Two-character names are split further by their first character; only the 'A' key
			// yields Indirect, the others Simple.
			switch (a[0])
			{
			case 'A':
				if (a == StringTable.adwg(1990484492))
				{
					flags = ElementFlags.Indirect;
				}
				break;
			case 'D':
				if (a == StringTable.adwg(1990484987))
				{
					flags = ElementFlags.Simple;
				}
				break;
			case 'V':
				if (a == StringTable.adwg(1990484978))
				{
					flags = ElementFlags.Simple;
				}
				break;
			}
			break;
		case 4:
			if (a == StringTable.adwg(1990524616))
			{
				flags = ElementFlags.Simple;
			}
			break;
		case 7:
			if (a == StringTable.adwg(1990499613))
			{
				flags = ElementFlags.Simple;
			}
			break;
		case 9:
			if (a == StringTable.adwg(1990524530))
			{
				flags = ElementFlags.Simple;
			}
			break;
		case 13:
			if (a == StringTable.adwg(1990484501))
			{
				flags = ElementFlags.Simple;
			}
			break;
		case 10:
			if (a == StringTable.adwg(1990504547))
			{
				flags = ElementFlags.Simple;
			}
			break;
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
				// A missing header group is reported with __n939bf9a9f8b22deef6899a7c instead of
				// being written.
				ElementGroup6 group = GetHeaderChild();
				if (group != null)
				{
					group.WriteTo(a);
				}
				if (group == null)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
				string text = GetLabel();
				// The label is written only when it is non-null and differs from the StringTable
				// entry it is compared with.
				if (text != StringTable.adwg(1990487155) && text != null)
				{
					a.__nb37deacc37298ade0c624e89(text);
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
				string text2 = GetTitle();
				// A null title triggers __n939bf9a9f8b22deef6899a7c and skips the write; two
				// StringTable values are also skipped.
				if (text2 == null)
				{
					a.__n939bf9a9f8b22deef6899a7c();
				}
				if (text2 != StringTable.adwg(1990484513) && text2 != StringTable.adwg(1990484523) && text2 != null)
				{
					a.__nb37deacc37298ade0c624e89(text2);
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484978));
				ArrayElement<DocumentElement> arrayElement = akoz();
				if (arrayElement != null)
				{
					// Documents holds algj() only during the loop and is reset in finally even if
					// a child throws. Null entries are skipped, so an array of 3 with one null
					// writes 2.
					int count = arrayElement.Count;
					try
					{
						Documents.algk(algj());
						for (int i = 0; i < count; i++)
						{
							DocumentElement document = arrayElement[i];
							if (document != null)
							{
								document.WriteTo(a);
							}
						}
					}
					finally
					{
						Documents.algk(null);
					}
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484987));
				Element element = akpb();
				if (element != null)
				{
					// The name text is written first unless it is null or one of three StringTable
					// values; the element then writes itself either way.
					NameAtom name = element.algo() as NameAtom;
					if (name != null)
					{
						string text3 = name.Text;
						if (text3 != StringTable.adwg(1990499796) && text3 != StringTable.adwg(1990515611) && text3 != StringTable.adwg(1990499597) && text3 != null)
						{
							a.__nb37deacc37298ade0c624e89(text3);
						}
					}
				}
				if (element != null)
				{
					element.WriteTo(a);
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524530));
				ElementCollection2<Element> collection = akpd();
				if (collection != null)
				{
					collection.WriteTo(a);
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484501));
				ElementGroup6 group2 = akpf();
				if (group2 != null)
				{
					// When the second group's algn() is null, __ne3881a5bc3975940b2d1c5f9 is
					// called on algj() before the group writes.
					if (group2.algn() == null && algj() != null)
					{
						algj().__ne3881a5bc3975940b2d1c5f9();
					}
					group2.WriteTo(a);
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484492));
				LimitElement limit = akph();
				if (limit != null)
				{
					limit.WriteTo(a);
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504547));
				ColorSpaceElement colorSpace = akpj();
				if (colorSpace != null)
				{
					colorSpace.WriteTo(a);
				}
			}
		}
		catch (Exception exception)
		{
			// Any failure is handed to the writer along with this element instead of propagating.
			a.__n5af374e949600c2c55db5594(this, exception);
		}
		finally
		{
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public ElementGroup6 GetHeaderChild()
	{
		return alht();
	}

	public string GetLabel()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetLabel(string a)
	{
		alhc(StringTable.adwg(1990524616), a);
	}

	public string GetTitle()
	{
		return alhb(StringTable.adwg(1990499613));
	}

	public void SetTitle(string a)
	{
		alhc(StringTable.adwg(1990499613), a);
	}

	public override void Reset()
	{
		base.Reset();
		Documents = null;
		Header = null;
		Elements = null;
		Group = null;
		Limit = null;
		ColorSpace = null;
	}
}
