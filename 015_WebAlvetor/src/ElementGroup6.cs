/*
 * Element backed by a content stream, with seven keyed members: three string or child lists, one
 * single child, a second pair of string and child lists, and two optional integers.
 * GetFlagsForName sorts member names into flags, raising the two string lists to Special when they
 * hold either of two marker names. WriteTo walks the members in a fixed order and calls the writer
 * with each key, then with the unrecognised strings, the child elements and a negative limit. Any
 * exception goes to the writer, and the element is always closed. CreateItemElement chooses a list
 * entry's element type from the name at the same position in the first string list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG;

internal partial class ElementGroup6 : WebAlvetor.IG.Elements.Element
{

	/// <summary>
	/// Each list slot gets algk(algj()) only while WriteTo walks the matching list, and algk(null)
	/// afterwards; ClearReferences drops all five.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> StringItems;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<PlainElement> ChildItems;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContentElement7 SingleChild;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> SecondaryStrings;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<PlainElement> ChildRecords;

	public ElementGroup6() : base()
	{
		algc(true);
	}

	public ElementGroup6(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
	{
		if (!Validate(atom, context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public ElementGroup6(ParseContext context) : this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// Mode cs or ce overrides the flag set by the default constructor before the source's context
	/// is loaded.
	/// </summary>
	public ElementGroup6(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.kd) : this()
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

	protected override void __ne206b58d82add01ce440cdd3(ParseContext context)
	{
		// Rebuilds from a new ContentStream over the context's amul instead of using the context
		// directly.
		__nd9102399f31803ef01d79549(new ContentStream(context.amul));
	}

	public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
	{
		// After the base check, only elements whose algq() is a ContentStream pass.
		return base.Validate(atom, context) && algq() is ContentStream;
	}

	internal override void CollectNames(System.Collections.Generic.List<string> names)
	{
		base.CollectNames(names);
		// Only the key read by GetPriority is added here; the remaining member keys are known to
		// GetFlagsForName alone.
		names.AddRange(new string[] {StringTable.adwg(1990487614)});
	}

	public override ElementFlags GetFlagsForName(string name)
	{
		ElementFlags flags = base.GetFlagsForName(name);
		// A flag from the base class takes precedence over the local table.
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		if (name == StringTable.adwg(1990487614))
		{
			flags = ElementFlags.Basic;
		}
		else if (name == StringTable.adwg(1990503502))
		{
			// The first string list is Basic, and CombineFlags adds Special if it holds a marker
			// name.
			flags = ElementGroup6.CombineFlags(kem(), ElementFlags.Basic);
		}
		else if (name == StringTable.adwg(1990472026))
		{
			flags = ElementFlags.Basic;
		}
		else if (name == StringTable.adwg(1990499796))
		{
			flags = ElementFlags.Secondary;
		}
		else if (name == StringTable.adwg(1990472052))
		{
			flags = ElementGroup6.CombineFlags(kes(), ElementFlags.Secondary);
		}
		else if (name == StringTable.adwg(1990472058))
		{
			flags = ElementFlags.Secondary;
		}
		else if (name == StringTable.adwg(1990472085))
		{
			// The key read by GetLimit is Special.
			flags = ElementFlags.Special;
		}

		return flags;
	}

	/// <summary>
	/// Adds Special once any entry equals either marker name. A null list returns flags unchanged;
	/// Secondary with one marker present gives Secondary | Special.
	/// </summary>
	private static ElementFlags CombineFlags(System.Collections.Generic.IList<string> names, ElementFlags flags)
	{
		if (!(names is null))
		{
			foreach (string name in names)
			{
				if (name == StringTable.adwg(1990472094) || name == StringTable.adwg(1990472110))
				{
					flags |= ElementFlags.Special;
				}
			}
		}

		return flags;
	}

	/// <summary>
	/// These ten names are exactly the ones CreateItemElement maps to element types, and WriteTo
	/// passes only strings outside this set to the writer.
	/// </summary>
	private static bool IsKnownName(string name)
	{
		return name == StringTable.adwg(1990472114)
			|| name == StringTable.adwg(1990472143)
			|| name == StringTable.adwg(1990504639)
			|| name == StringTable.adwg(1990472094)
			|| name == StringTable.adwg(1990472176)
			|| name == StringTable.adwg(1990471680)
			|| name == StringTable.adwg(1990471698)
			|| name == StringTable.adwg(1990472164)
			|| name == StringTable.adwg(1990471724)
			|| name == StringTable.adwg(1990472110);
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			// If the writer declines the element, return; the finally still detaches and closes
			// it.
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487614));
			// A missing priority causes an extra writer call after its key.
			if (!(GetPriority().HasValue))
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990503502));
			System.Collections.Generic.IList<string> items = kem();
			// A null list is skipped as a whole, while null entries and known names are skipped
			// one by one.
			if (!(items is null))
			{
				int itemCount = items.Count;
				try
				{
					StringItems.algk(algj());
					for (int index = 0; index < itemCount; index++)
					{
						string item = items[index];
						if (!(item is null) && !IsKnownName(item))
						{
							writer.__nb37deacc37298ade0c624e89(item);
						}
					}
				}
				finally
				{
					// The slot is reset even when a nested write throws, and the outer catch then
					// reports the error.
					StringItems.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472026));
			WebAlvetor.IG.Elements.ArrayElement<PlainElement> children = keo();
			if (!(children is null))
			{
				int childCount = children.Count;
				try
				{
					ChildItems.algk(algj());
					for (int index = 0; index < childCount; index++)
					{
						PlainElement child = children[index];
						if (!(child is null))
						{
							child.WriteTo(writer);
						}
					}
				}
				finally
				{
					ChildItems.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499796));
			ContentElement7 single = keq();
			if (!(single is null))
			{
				single.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472052));
			System.Collections.Generic.IList<string> secondaryItems = kes();
			if (!(secondaryItems is null))
			{
				int secondaryCount = secondaryItems.Count;
				try
				{
					SecondaryStrings.algk(algj());
					for (int index = 0; index < secondaryCount; index++)
					{
						string item = secondaryItems[index];
						if (!(item is null) && !IsKnownName(item))
						{
							writer.__nb37deacc37298ade0c624e89(item);
						}
					}
				}
				finally
				{
					SecondaryStrings.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472058));
			WebAlvetor.IG.Elements.ArrayElement<PlainElement> records = keu();
			if (!(records is null))
			{
				int recordCount = records.Count;
				try
				{
					ChildRecords.algk(algj());
					for (int index = 0; index < recordCount; index++)
					{
						PlainElement record = records[index];
						if (!(record is null))
						{
							record.WriteTo(writer);
						}
					}
				}
				finally
				{
					ChildRecords.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990472085));
			int? limit = GetLimit();
			// A null limit compares false under lifted comparison, so only a stored negative value
			// such as -1 is written.
			if (limit < 0)
			{
				writer.__nb37deacc37298ade0c624e89(limit.ToString());
			}
		}
		catch (System.Exception ex)
		{
			// Failures are reported to the writer together with this element instead of
			// propagating.
			writer.__n5af374e949600c2c55db5594(this, ex);
		}
		finally
		{
			// Runs after success, early return or error, so the writer always receives the closing
			// call.
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public int? GetPriority()
	{
		// The priority is a nullable integer stored under the same key that CollectNames
		// registers.
		return alhd(StringTable.adwg(1990487614));
	}

	public void SetPriority(int? value)
	{
		alhe(StringTable.adwg(1990487614), value);
	}

	public int? GetLimit()
	{
		return alhd(StringTable.adwg(1990472085));
	}

	public void SetLimit(int? value)
	{
		alhe(StringTable.adwg(1990472085), value);
	}

	private PlainElement CreateItemElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context, object index)
	{
		// The element type depends on the resolved atom: a null atom gives a PlainElement, and a
		// dictionary is typed by the name at the same position.
		WebAlvetor.IG.Atoms.Atom resolved = context.nxd(atom);
		if (resolved is NullAtom)
		{
			return new PlainElement(atom, context);
		}
		else if (resolved is AtomDictionary)
		{
			int position = (int)index;
			System.Collections.Generic.IList<string> items = kem();
			int itemCount = items is null ? 0 : items.Count;
			// A position past the name list, such as position 3 with 3 names, passes 4 and 3 to
			// algj() when it is set, and yields no element.
			if (position >= itemCount)
			{
				if (!(algj() is null))
				{
					algj().__n5db584360d07c81a5d3b3759(position + 1, itemCount);
				}

				return null;
			}

			string name = items[position];
			if (name == StringTable.adwg(1990472114)
				|| name == StringTable.adwg(1990472094)
				|| name == StringTable.adwg(1990472164)
				|| name == StringTable.adwg(1990471724))
			{
				return new PlainElement(atom, context);
			}
			if (name == StringTable.adwg(1990472143))
			{
				return new ImageOptionsElement(atom, context);
			}
			if (name == StringTable.adwg(1990472176))
			{
				return new ImageSettings(atom, context);
			}
			if (name == StringTable.adwg(1990504639))
			{
				return new ItemCountElement(atom, context);
			}
			if (name == StringTable.adwg(1990471680))
			{
				return new ImageElement2(atom, context);
			}
			if (name == StringTable.adwg(1990471698))
			{
				return new AtomElement(atom, context);
			}
			if (name == StringTable.adwg(1990472110))
			{
				return new NoteElement(atom, context);
			}
		}

		// Any other resolved atom type, or a name outside the table, gives null.
		return null;
	}

	public override void ClearReferences()
	{
		base.ClearReferences();
		StringItems = null;
		ChildItems = null;
		SingleChild = null;
		SecondaryStrings = null;
		ChildRecords = null;
	}


	private static class FactoryHolder
	{

		public static WebAlvetor.IG.Elements.Element.ElementDefault Factory;
	}
}
