/*
 * Dictionary-backed element with a name, a TextListElement child array and a string array,
 * serialised as three keys in a fixed order. Its constructors validate an atom or a context and
 * throw ArgumentException on failure, or take another element's value. The writer method writes
 * the base content, then the name unless it is null or one of three skipped strings, then each
 * child. Any exception is caught and reported to the writer.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ListElement3 : Element
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<TextListElement> Children;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> Names;

	public ListElement3()
	{
	}

	public ListElement3(Atom atom, ParseContext context)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(atom, context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public ListElement3(ParseContext context)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public ListElement3(Element source, InitMode mode = default(InitMode))
		: this()
	{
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

	internal override void __ndc62295d014af4af8e78db15(System.Collections.Generic.List<string> keys)
	{
		base.__ndc62295d014af4af8e78db15(keys);
		// Only two of the three keys accepted by the flag lookup below are appended here; the
		// child-array key is not.
		keys.AddRange(new string[2]
		{
			StringTable.adwg(1990487788),
			StringTable.adwg(1990476763)
		});
	}

	public override ElementFlags __n97198a6b218792c4cc6bddab(string key)
	{
		ElementFlags result = base.__n97198a6b218792c4cc6bddab(key);
		if (result != 0)
		{
			return result;
		}
		// Base flags win when nonzero; otherwise these three keys give Known.
		if (key == StringTable.adwg(1990487788) || key == StringTable.adwg(1990476524) || key == StringTable.adwg(1990476763))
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
				// An early return still runs the finally block, so algk(null) and the closing
				// writer call always happen.
				return;
			}
			base.__nb9b449f3254bc431ac4e9941(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487788));
			string text = GetName();
			// A null name calls writer.__n939bf9a9f8b22deef6899a7c, and the next test then skips
			// writing a value.
			if (text == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (text != StringTable.adwg(1990497358) && text != StringTable.adwg(1990476182) && text != StringTable.adwg(1990476139) && text != null)
			{
				writer.__nb37deacc37298ade0c624e89(text);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476524));
			ArrayElement<TextListElement> arrayElement = zsx();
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
						TextListElement child = arrayElement[i];
						child?.__nb9b449f3254bc431ac4e9941(writer);
					}
				}
				finally
				{
					Children.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476763));
			System.Collections.Generic.IList<string> list = zsz();
			// A null list gets the same writer call as a null name.
			if (list == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (list != null)
			{
				int count2 = list.Count;
				try
				{
					// Names is set only while the list is walked and is reset in finally.
					Names.algk(algj());
					for (int j = 0; j < count2; j++)
					{
						_ = list[j];
					}
				}
				finally
				{
					Names.algk(null);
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

	public string GetName()
	{
		return alhb(StringTable.adwg(1990487788));
	}

	public void SetName(string value)
	{
		alhc(StringTable.adwg(1990487788), value);
	}

	public override void __n9ef522829c44334a86576c8e()
	{
		base.__n9ef522829c44334a86576c8e();
		// Both child holders are dropped after the base cleanup.
		Children = null;
		Names = null;
	}
}
