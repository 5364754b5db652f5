/*
 * Recursive element with three members: nested lists of the same type, a flat list read as
 * key/value pairs, and an integer list expected to hold two values. WriteTo visits them in that
 * order. Each nested list writes itself, the pairs are checked for an even count and for each
 * value's type, and the integer list is checked for a count of two. CreateChild and CreateEntry
 * build the entries. Child lists share this list's definition. Even entries become plain elements,
 * and odd entries come from the definition when one is set, otherwise from a DefaultContext
 * factory chosen by TValue, otherwise from a validated new TValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG;

internal sealed partial class TypedElementList2<TValue> : ResourceElement where TValue : WebAlvetor.IG.Elements.Element, new()
{

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WebAlvetor.IG.Elements.ArrayElement<TypedElementList2<TValue>> children;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> entries;
	/// <summary>
	/// Gets algk(writer) only while WriteTo walks the integer list, and algk(null) afterwards.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WebAlvetor.IG.Elements.AtomicArrayElement<int> limits;

	public TypedElementList2() : base()
	{
		algc(true);
	}

	public TypedElementList2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
	{
		if (!Validate(atom, context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public TypedElementList2(ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public TypedElementList2(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.kd) : this()
	{
		if (mode == InitMode.cs)
		{
			algc(true);
		}
		if (mode == InitMode.ce)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}

	public override ElementFlags GetFlagsForName(string name)
	{
		ElementFlags flags = base.GetFlagsForName(name);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		// All three member keys are Basic; any other name is None unless the base class flags it.
		if (name == StringTable.adwg(1990483343) || name == StringTable.adwg(1990476358) || name == StringTable.adwg(1990476609))
		{
			return ElementFlags.Basic;
		}
		return ElementFlags.None;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483343));
			WebAlvetor.IG.Elements.ArrayElement<TypedElementList2<TValue>> kids = kfe();
			if (!(kids is null))
			{
				try
				{
					// The nested list is attached to the writer while its children write
					// themselves, and is detached in the finally.
					kids.algk(writer);
					int kidCount = kids.Count;
					for (int index = 0; index < kidCount; index++)
					{
						TypedElementList2<TValue> kid = kids[index];
						if (!(kid is null))
						{
							kid.WriteTo(writer);
						}
					}
				}
				finally
				{
					kids.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476358));
			WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> pairs = kfh();
			if (!(pairs is null))
			{
				try
				{
					pairs.algk(writer);
					int pairCount = pairs.Count;
					// An odd count such as 5 passes 5 and 6 to the writer, because every key needs
					// a value; the loop still walks all 5 entries.
					if (pairCount % 2 == 1)
					{
						writer.__n5db584360d07c81a5d3b3759(pairCount, pairCount + 1);
					}
					for (int index = 0; index < pairCount; index++)
					{
						WebAlvetor.IG.Elements.Element entry = pairs[index];
						if (!(entry is null))
						{
							// Even positions are keys: the index and algn() go to the writer, and
							// a key whose algu() is null is reported with the AtomValue type name
							// beside its atom's type name.
							if (index % 2 == 0)
							{
								writer.__n44b977c5a62e178b77d1971d(index);
								writer.__nf263c38df661fc96378e06d6(entry.algn());
								if (entry.algu() is null)
								{
									writer.__neddfe75ca795c36e5a3997c6(typeof(AtomValue).Name, entry.algo().GetType().Name, entry.algo());
								}
							}
							if (index % 2 == 1)
							{
								// Odd positions are values: a TValue writes itself, and anything
								// else is reported with the TValue name beside its actual type
								// name.
								if (entry is TValue)
								{
									entry.WriteTo(writer);
								}
								else
								{
									writer.__n44b977c5a62e178b77d1971d(index);
									writer.__neddfe75ca795c36e5a3997c6(typeof(TValue).Name, entry.GetType().Name, entry.algo());
								}
							}
						}
					}
				}
				finally
				{
					pairs.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476609));
			System.Collections.Generic.IList<int> range = kfk();
			if (!(range is null))
			{
				try
				{
					limits.algk(writer);
					int rangeCount = range.Count;
					// Any count other than two, such as three entries, passes 2 and the actual
					// count to the writer.
					if (rangeCount != 2)
					{
						writer.__n5db584360d07c81a5d3b3759(2, rangeCount);
					}
					for (int index = 0; index < rangeCount; index++)
					{
						_ = range[index];
					}
				}
				finally
				{
					limits.algk(null);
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

	private WebAlvetor.IG.Elements.Element CreateChild(WebAlvetor.IG.Atoms.Atom atom, ParseContext context, object index)
	{
		// The resolved atom is discarded, and the child is validated against the original atom.
		context.nxd(atom);
		TypedElementList2<TValue> child = new TypedElementList2<TValue>();
		if (child.Validate(atom, context))
		{
			// A valid child takes this list's definition, so its odd entries are built the same
			// way.
			child.SetDefinition(GetDefinition());
			return child;
		}
		return null;
	}

	private WebAlvetor.IG.Elements.Element CreateEntry(WebAlvetor.IG.Atoms.Atom atom, ParseContext context, object index)
	{
		// Index parity decides the role: 0, 2, 4 make key elements, while 1, 3, 5 make values.
		if ((int)index % 2 == 0)
		{
			return new WebAlvetor.IG.Elements.Element(atom, context);
		}
		if (!(GetDefinition() is null))
		{
			// A definition set on the list overrides every type-based default below.
			return GetDefinition().Invoke(atom, context, index);
		}
		else if (typeof(TValue) == typeof(ContentElement7))
		{
			// ContentElement7 uses ajxj, while CompositeElement2, ListElement2 and the base
			// Element all use ajwx.
			return DefaultContext.ajxj(atom, context, index);
		}
		else if (typeof(TValue) == typeof(CompositeElement2))
		{
			return DefaultContext.ajwx(atom, context, index);
		}
		else if (typeof(TValue) == typeof(ListElement2))
		{
			return DefaultContext.ajwx(atom, context, index);
		}
		else if (typeof(TValue) == typeof(WebAlvetor.IG.Elements.Element))
		{
			return DefaultContext.ajwx(atom, context, index);
		}
		// Any other TValue is built with its parameterless constructor and kept only if it
		// validates against the atom; otherwise the result is null.
		TValue value = new TValue();
		if (!value.Validate(atom, context))
		{
			return null;
		}
		return value;
	}
}
