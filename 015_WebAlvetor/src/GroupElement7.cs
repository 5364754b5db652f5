/*
 * Element holding an array of PageElement items, a label Element resolved on demand and an array
 * of ColorSpaceElement options; it accepts only a source whose algo() is an AtomDictionary.
 * WriteContent emits each property under its string-table key. While an array's entries write
 * themselves, the array is given algj() through algk, and the finally block clears it again.
 * Errors go to the writer rather than propagating. ResolveTarget caches the label in Label until
 * ResetState clears it along with the item and option fields.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement7 : Element
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<PageElement> Items;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element Label;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<ColorSpaceElement> Options;

	public GroupElement7()
	{
	}

	public GroupElement7(Atom atom, ParseContext context) : this()
	{
		if (!IsValidSource(atom, context))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public GroupElement7(ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// Remove passes true to algc and PrimitiveCopy passes false; plain Copy calls neither before
	/// taking over source.algm().
	/// </summary>
	public GroupElement7(Element source, InitMode mode = InitMode.Copy) : this()
	{
		if (mode == InitMode.Remove)
		{
			algc(true);
		}
		if (mode == InitMode.PrimitiveCopy)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	public override bool IsValidSource(Atom atom, ParseContext context)
	{
		return base.IsValidSource(atom, context) && algo() is AtomDictionary;
	}

	internal override void AddPropertyNames(List<string> names)
	{
		base.AddPropertyNames(names);
		names.AddRange(new string[]
		{
			StringTable.adwg(1990496615),
			StringTable.adwg(1990474183)
		});
	}

	/// <summary>
	/// A kind already set by the base class wins. Otherwise the three keys written by WriteContent
	/// map to ElementFlags.One, although AddPropertyNames lists only two of them.
	/// </summary>
	public override ElementFlags GetPropertyKind(string name)
	{
		ElementFlags kind = base.GetPropertyKind(name);
		if (kind != ElementFlags.Default)
		{
			return kind;
		}
		if (name == StringTable.adwg(1990496615) || name == StringTable.adwg(1990474183) || name == StringTable.adwg(1990504547))
		{
			kind = ElementFlags.One;
		}
		return kind;
	}

	public override void WriteContent(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				// Returning here still runs the outer finally, so algk(null) and
				// __nc727bfa483894b81e42e2a03 are called on every path.
				return;
			}
			base.WriteContent(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496615));
			ArrayElement<PageElement> pages = eqx();
			if (pages == null)
			{
				// A missing array writes only the __n939bf9a9f8b22deef6899a7c marker under its
				// key.
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (pages != null)
			{
				int count = pages.Count;
				try
				{
					Items.algk(algj());
					for (int i = 0; i < count; i++)
					{
						PageElement page = pages[i];
						if (page != null)
						{
							page.__nb9b449f3254bc431ac4e9941(writer);
						}
					}
				}
				finally
				{
					// The handle is cleared here even if a page throws partway through the loop.
					Items.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474183));
			Element target = ResolveTarget();
			if (target != null && target.algo() is NameAtom nameAtom)
			{
				_ = nameAtom.Text;
			}
			if (target != null && target.algo() is TextAtom textAtom)
			{
				_ = textAtom.amxf;
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504547));
			ArrayElement<ColorSpaceElement> options = erb();
			if (options != null)
			{
				int count = options.Count;
				try
				{
					Options.algk(algj());
					for (int i = 0; i < count; i++)
					{
						ColorSpaceElement option = options[i];
						if (option != null)
						{
							option.__nb9b449f3254bc431ac4e9941(writer);
						}
					}
				}
				finally
				{
					Options.algk(null);
				}
			}
		}
		catch (Exception ex)
		{
			// Exceptions are reported to the writer together with this element instead of being
			// rethrown.
			writer.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public Element ResolveTarget()
	{
		// Resolution runs only while Label is null; a reference that resolves to nothing leaves it
		// null, so the next call tries again.
		if (Label == null)
		{
			Atom reference = algr()[StringTable.adwg(1990474183)];
			Atom resolved = algm().nxd(reference);
			if (resolved != null)
			{
				if (resolved is NameAtom)
				{
					Label = new Element(reference, algm());
				}
				else if (resolved is TextAtom)
				{
					Label = new Element(reference, algm());
				}
			}
		}
		return Label;
	}

	/// <summary>
	/// Drops all three cached fields so that they are rebuilt after the base state is reset.
	/// </summary>
	public override void ResetState()
	{
		base.ResetState();
		Items = null;
		Label = null;
		Options = null;
	}

	private static class HandlerCache
	{
		public static Element.ElementDefault CreateHandler;

		public static Element.ElementDefault DisposeHandler;
	}
}
