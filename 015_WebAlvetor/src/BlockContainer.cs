/*
 * Models an element backed by a dictionary atom whose keys are listed for enumeration, classified
 * for lookup and written out in a fixed sequence. Instances are built by validating an atom and
 * context, by validating a context alone, or by copying from another element. Typed accessors read
 * and write single keys by their table entries. WriteTo walks the keys in order between begin and
 * end calls on the supplied writer, writing child elements, arrays and values, and ResetFields
 * drops the cached child fields.
 */
using WebAlvetor.IG.Elements;

internal sealed partial class BlockContainer : WebAlvetor.IG.Elements.Element
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<ArrayBase> Blocks;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element Body;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementGroup4 Prefix;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementGroup4 Suffix;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RangeElement2 Spacer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Children;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected FormField Trailer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ComponentSetElement Extras;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element Tail;

	public BlockContainer()
	{
	}

	/// <summary>
	/// Throws ArgumentException when IsCompatible rejects the atom and context, so every instance
	/// built this way has passed that check.
	/// </summary>
	public BlockContainer(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
		: this()
	{
		if (!IsCompatible(a, b))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	/// <summary>
	/// Validates the context alone through the inherited check and throws ArgumentException on
	/// failure.
	/// </summary>
	public BlockContainer(ParseContext a)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(a))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// InitMode.Enabled or Disabled passes true or false to algc first, while any other mode leaves
	/// that setting alone; the source element's algm() result is applied in every case.
	/// </summary>
	public BlockContainer(WebAlvetor.IG.Elements.Element a, InitMode b = default(InitMode))
		: this()
	{
		if (b == InitMode.Enabled)
		{
			algc(a: true);
		}
		else if (b == InitMode.Disabled)
		{
			algc(a: false);
		}
		__ne206b58d82add01ce440cdd3(a.algm());
	}

	/// <summary>
	/// Accepts only when the base check passes and algo() returns an AtomDictionary, so a
	/// base-compatible atom that is not a dictionary still yields false.
	/// </summary>
	public override bool IsCompatible(WebAlvetor.IG.Atoms.Atom a, ParseContext b)
	{
		if (base.IsCompatible(a, b))
		{
			return algo() is AtomDictionary;
		}
		return false;
	}

	/// <summary>
	/// Appends this type's two keys after the base keys, so base keys always come first in the
	/// list.
	/// </summary>
	internal override void CollectKeys(System.Collections.Generic.List<string> a)
	{
		base.CollectKeys(a);
		a.AddRange(new string[2]
		{
			StringTable.adwg(1990515627),
			StringTable.adwg(1990480456)
		});
	}

	/// <summary>
	/// Base flags win whenever they are not None. Otherwise the key is switched on its length
	/// first, so each string is compared only with the table entries of that length. For example,
	/// "T" has length 1, hits a character case and returns Known, while any key of six or more
	/// characters falls through to None.
	/// </summary>
	public override ElementFlags LookupFlags(string a)
	{
		ElementFlags flags = base.LookupFlags(a);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		// A null key returns the base result, which at this point is None.
		if (a == null)
		{
			return flags;
		}
		switch (a.Length)
		{
		case 1:
			switch (a[0])
			{
			case 'A':
			case 'F':
			case 'T':
			case 'V':
				return ElementFlags.Known;
			}
			break;
		case 2:
			// Of the two-character keys, three are Known, one is Indirect and one is Inheritable.
			if (a == StringTable.adwg(1990499694) || a == StringTable.adwg(1990496384) || a == StringTable.adwg(1990497559))
			{
				return ElementFlags.Known;
			}
			if (a == StringTable.adwg(1990499421))
			{
				return ElementFlags.Indirect;
			}
			if (a == StringTable.adwg(1990480488))
			{
				return ElementFlags.Inheritable;
			}
			break;
		case 3:
			if (a == StringTable.adwg(1990480456))
			{
				return ElementFlags.Known;
			}
			break;
		case 4:
			if (a == StringTable.adwg(1990483343) || a == StringTable.adwg(1990480466) || a == StringTable.adwg(1990480485))
			{
				return ElementFlags.Known;
			}
			break;
		case 5:
			if (a == StringTable.adwg(1990480497) || a == StringTable.adwg(1990480517))
			{
				return ElementFlags.Known;
			}
			if (a == StringTable.adwg(1990480521))
			{
				return ElementFlags.Indirect;
			}
			break;
		}
		return ElementFlags.None;
	}

	/// <summary>
	/// If the writer's begin call with this element returns false, nothing is written, but the
	/// finally block still runs. As a result, algk(null) and the closing writer call happen on
	/// every path, including early return and exception.
	/// </summary>
	public override void WriteTo(ElementWriter a)
	{
		try
		{
			if (!a.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(a);
			// algk holds the writer while the keys are written and is reset to null in the finally
			// block.
			algk(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483343));
			// Blocks.algk is set only for the length of the loop and reset in its own finally, so
			// an item that throws still leaves it null before the outer handler runs.
			ArrayElement<ArrayBase> arrayElement = dyj();
			if (arrayElement != null)
			{
				int count = arrayElement.Count;
				try
				{
					Blocks.algk(algj());
					for (int i = 0; i < count; i++)
					{
						ArrayBase item = arrayElement[i];
						// Null entries in the array are skipped rather than written.
						item?.__nb9b449f3254bc431ac4e9941(a);
					}
				}
				finally
				{
					Blocks.algk(null);
				}
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515627));
			// A null name gets the writer's parameterless call instead of a value.
			if (Name() == null)
			{
				a.__n939bf9a9f8b22deef6899a7c();
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497220));
			Element element = dyn();
			if (element?.algo() is NameAtom nameAtom)
			{
				_ = nameAtom.Text;
			}
			if (element != null && element.GetType().IsGenericType && element.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
			{
				System.Collections.Generic.IList<string> list = (System.Collections.Generic.IList<string>)element;
				if (list != null)
				{
					int count2 = list.Count;
					for (int j = 0; j < count2; j++)
					{
						_ = list[j];
					}
				}
			}
			element?.__nb9b449f3254bc431ac4e9941(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497559));
			SlotOne();
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480497));
			SlotTwo();
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480517));
			SlotThree();
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499796));
			SlotFour();
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480466));
			SlotFive();
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480485));
			SlotSix();
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499694));
			dzb()?.__nb9b449f3254bc431ac4e9941(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480521));
			dzd()?.__nb9b449f3254bc431ac4e9941(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499421));
			dzf()?.WriteTo(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480456));
			ArrayElement<Element> arrayElement2 = dzh();
			// As with the name, a missing Children array triggers the parameterless call; the two
			// ifs are exclusive, so exactly one branch runs.
			if (arrayElement2 == null)
			{
				a.__n939bf9a9f8b22deef6899a7c();
			}
			if (arrayElement2 != null)
			{
				int count3 = arrayElement2.Count;
				try
				{
					Children.algk(algj());
					for (int k = 0; k < count3; k++)
					{
						Element element2 = arrayElement2[k];
						element2?.__nb9b449f3254bc431ac4e9941(a);
					}
				}
				finally
				{
					Children.algk(null);
				}
			}
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990494997));
			dzj()?.Write(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496384));
			dzl()?.__nb9b449f3254bc431ac4e9941(a);
			a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480488));
			Element element3 = dzn();
			if (element3?.algo() is TextAtom textAtom)
			{
				_ = textAtom.amxf;
			}
			element3?.__nb9b449f3254bc431ac4e9941(a);
		}
		catch (System.Exception ex)
		{
			a.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			a.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <summary>
	/// Reads the name key as a string through alhh; SetName writes the same key through alhi.
	/// </summary>
	public string Name()
	{
		return alhh(StringTable.adwg(1990515627));
	}

	public void SetName(string a)
	{
		alhi(StringTable.adwg(1990515627), a);
	}

	/// <summary>
	/// Each slot getter reads a nullable int through alhd under its own table key, and the matching
	/// setter writes it through alhe. These are the same keys WriteTo passes to the writer just
	/// before each slot call.
	/// </summary>
	public int? SlotOne()
	{
		return alhd(StringTable.adwg(1990497559));
	}

	public void SetSlotOne(int? a)
	{
		alhe(StringTable.adwg(1990497559), a);
	}

	public int? SlotTwo()
	{
		return alhd(StringTable.adwg(1990480497));
	}

	public void SetSlotTwo(int? a)
	{
		alhe(StringTable.adwg(1990480497), a);
	}

	public int? SlotThree()
	{
		return alhd(StringTable.adwg(1990480517));
	}

	public void SetSlotThree(int? a)
	{
		alhe(StringTable.adwg(1990480517), a);
	}

	public int? SlotFour()
	{
		return alhd(StringTable.adwg(1990499796));
	}

	public void SetSlotFour(int? a)
	{
		alhe(StringTable.adwg(1990499796), a);
	}

	public int? SlotFive()
	{
		return alhd(StringTable.adwg(1990480466));
	}

	public void SetSlotFive(int? a)
	{
		alhe(StringTable.adwg(1990480466), a);
	}

	public int? SlotSix()
	{
		return alhd(StringTable.adwg(1990480485));
	}

	public void SetSlotSix(int? a)
	{
		alhe(StringTable.adwg(1990480485), a);
	}

	/// <summary>
	/// Nulls all nine cached child fields after the base reset.
	/// </summary>
	public override void ResetFields()
	{
		base.ResetFields();
		Blocks = null;
		Body = null;
		Prefix = null;
		Suffix = null;
		Spacer = null;
		Children = null;
		Trailer = null;
		Extras = null;
		Tail = null;
	}

	private static class CallbackCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault FirstCallback;

		public static WebAlvetor.IG.Elements.Element.ElementDefault SecondCallback;
	}
}
