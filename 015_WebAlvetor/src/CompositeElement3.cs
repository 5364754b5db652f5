/*
 * Element subclass whose valid form is a dictionary atom, with label, weight and kind accessors
 * plus a child array, which it serialises as four keys in a fixed order. Its constructors either
 * validate an atom or a context and throw ArgumentException on failure, or build from another
 * element's value. The writer method emits base content, then each key followed by its value when
 * that value is present and not one of the skipped strings, then each child. Any exception is
 * reported to the writer instead of being thrown.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class CompositeElement3 : Element
{
	private static class TypeCache
	{
		public static Element.ElementDefault Cache;
	}

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Children;

	public CompositeElement3()
	{
	}

	public CompositeElement3(Atom atom, ParseContext context)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(atom, context))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public CompositeElement3(ParseContext context)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public CompositeElement3(Element source, InitMode mode = default(InitMode))
		: this()
	{
		// InitMode values other than Enabled and Disabled leave algc uncalled.
		if (mode == InitMode.Enabled)
		{
			algc(true);
		}
		if (mode == InitMode.Disabled)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	public override bool __nd9102399f31803ef01d79549(Atom atom, ParseContext context)
	{
		return base.__nd9102399f31803ef01d79549(atom, context) && algo() is AtomDictionary;
	}

	public override ElementFlags __n97198a6b218792c4cc6bddab(string key)
	{
		ElementFlags result = base.__n97198a6b218792c4cc6bddab(key);
		// A nonzero base result wins; otherwise only the four keys written below are flagged
		// Known, and any other key returns the zero result.
		if (result != 0)
		{
			return result;
		}
		if (key == StringTable.adwg(1990524616) || key == StringTable.adwg(1990524254) || key == StringTable.adwg(1990524646) || key == StringTable.adwg(1990499597))
		{
			return ElementFlags.Known;
		}
		return result;
	}

	public override void __nb9b449f3254bc431ac4e9941(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				// Returning here still runs the finally block, so algk(null) and the closing
				// writer call happen even when the writer declines this element.
				return;
			}
			base.__nb9b449f3254bc431ac4e9941(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string text = GetLabel();
			if (text != StringTable.adwg(1990499704) && text != null)
			{
				writer.__nb37deacc37298ade0c624e89(text);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524254));
			// The weight is read but never passed to the writer.
			_ = GetWeight();
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
			string text2 = GetKind();
			if (text2 != StringTable.adwg(1990524646) && text2 != StringTable.adwg(1990499597) && text2 != StringTable.adwg(1990515635) && text2 != StringTable.adwg(1990499439) && text2 != StringTable.adwg(1990499605) && text2 != null)
			{
				writer.__nb37deacc37298ade0c624e89(text2);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499597));
			ArrayElement<Element> arrayElement = zti();
			if (arrayElement != null)
			{
				int count = arrayElement.Count;
				try
				{
					// Children points at algj() only while the children are written, and finally
					// resets it even if a child throws.
					Children.algk(algj());
					for (int i = 0; i < count; i++)
					{
						Element element = arrayElement[i];
						element?.__nb9b449f3254bc431ac4e9941(writer);
					}
				}
				finally
				{
					Children.algk(null);
				}
			}
		}
		catch (System.Exception ex)
		{
			writer.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetLabel()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetLabel(string value)
	{
		alhc(StringTable.adwg(1990524616), value);
	}

	public double? GetWeight()
	{
		return alhf(StringTable.adwg(1990524254));
	}

	public void SetWeight(double? value)
	{
		alhg(StringTable.adwg(1990524254), value);
	}

	public string GetKind()
	{
		return alhb(StringTable.adwg(1990524646));
	}

	public void SetKind(string value)
	{
		alhc(StringTable.adwg(1990524646), value);
	}

	public override void __n9ef522829c44334a86576c8e()
	{
		base.__n9ef522829c44334a86576c8e();
		Children = null;
	}
}
