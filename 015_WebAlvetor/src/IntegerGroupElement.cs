/*
 * An element attached to a ContentStream. It holds three nullable integer entries, one text entry
 * limited to a fixed set of values, a nested ElementGroup6 and a list-item child. Name resolution
 * asks the base class first, then the inner group, then this class's own names, so a name known
 * earlier wins. WriteTo writes the inner group, or reports it missing, then enters each entry in
 * turn and checks the text against three allowed values. Finally it writes the list item, marking
 * the document modified when that item has no parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Drawing.Text;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class IntegerGroupElement : Element
{
	public IntegerGroupElement()
	{
		// Assign-on-copy starts on, so copying with InitMode.Default keeps it.
		SetAssignOnCopy(lassignOnCopy: true);
	}

	public IntegerGroupElement(Atom atomParent, ParseContext idr)
		: this()
	{
		if (!CanAttachTo(atomParent, idr))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public IntegerGroupElement(ParseContext idr)
		: this()
	{
		if (!CanAttachTo(idr))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public IntegerGroupElement(Element eSource, InitMode mode = InitMode.Default)
		: this()
	{
		if (mode == InitMode.AssignOnCopy)
		{
			SetAssignOnCopy(lassignOnCopy: true);
		}
		if (mode == InitMode.NoAssignOnCopy)
		{
			SetAssignOnCopy(lassignOnCopy: false);
		}
		InitializeFrom(eSource.GetContext());
	}

	protected override void InitializeFrom(ParseContext idr)
	{
		// Builds a fresh ContentStream over the context's document and runs the single-argument
		// attach check with it.
		CanAttachTo(new ContentStream(idr.Document));
	}

	public override bool CanAttachTo(Atom atomParent, ParseContext idr)
	{
		// Uses GetObject rather than GetAtom, so attachment depends on the underlying object being
		// a ContentStream.
		if (base.CanAttachTo(atomParent, idr) && GetObject() is ContentStream)
		{
			return true;
		}
		return false;
	}

	internal override void AddChildNames(List<string> names)
	{
		base.AddChildNames(names);
		names.AddRange(new string[4]
		{
			StringTable.Get(1990482994),
			StringTable.Get(1990483008),
			StringTable.Get(1990483030),
			StringTable.Get(1990499613)
		});
	}

	public override ElementFlags ResolveKind(string name)
	{
		ElementFlags copyOf = base.ResolveKind(name);
		if (copyOf != 0)
		{
			return copyOf;
		}
		// The inner group is consulted after the base class but before this class's own names; a
		// null group just skips this step.
		ElementGroup6 group = GetInnerGroup();
		if (group != null)
		{
			copyOf = group.GetFlagsForName(name);
			if (copyOf != 0)
			{
				return copyOf;
			}
		}
		// The three integer names map to Value, the text name to Inherited and the list-item name
		// to ChildElement; a name matching none of them returns None.
		if (!(name == StringTable.Get(1990482994)))
		{
			if (!(name == StringTable.Get(1990483008)) && !(name == StringTable.Get(1990483030)))
			{
				if (!(name == StringTable.Get(1990499613)))
				{
					if (name == StringTable.Get(1990496354))
					{
						return ElementFlags.ChildElement;
					}
					return ElementFlags.None;
				}
				return ElementFlags.Inherited;
			}
			return ElementFlags.Value;
		}
		return ElementFlags.Value;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.Enter(this))
			{
				return;
			}
			base.WriteTo(writer);
			SetWriter(writer);
			ElementGroup6 group = GetInnerGroup();
			if (group != null)
			{
				group.WriteTo(writer);
			}
			// The missing group is reported only after the group step, and the remaining entries
			// are still entered.
			if (group == null)
			{
				writer.ReportMissing();
			}
			writer.Enter(StringTable.Get(1990482994));
			GetIntegerA();
			writer.Enter(StringTable.Get(1990483008));
			GetIntegerB();
			writer.Enter(StringTable.Get(1990483030));
			GetIntegerC();
			writer.Enter(StringTable.Get(1990499613));
			string text = GetText();
			// Null passes this check; any non-null text outside the three allowed values is
			// reported with the offending value.
			if (text != StringTable.Get(1990483044) && text != StringTable.Get(1990483049) && text != StringTable.Get(1990483077) && text != null)
			{
				writer.ReportInvalidValue(text);
			}
			writer.Enter(StringTable.Get(1990496354));
			ListItemElement item = GetListItem();
			if (item != null)
			{
				if (item.GetParent() == null && GetDocument() != null)
				{
					GetDocument().MarkModified();
				}
				item.WriteTo(writer);
			}
		}
		catch (Exception exception)
		{
			writer.ReportError(this, exception);
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public ElementGroup6 GetInnerGroup()
	{
		// Delegates to the base GetGroup and adds no caching of its own.
		return GetGroup();
	}

	public int? GetIntegerA()
	{
		// Each getter and setter pair reads and writes through the same key, which is also the
		// name ResolveKind maps to Value.
		return GetIntValue(StringTable.Get(1990482994));
	}

	public void SetIntegerA(int? value)
	{
		SetIntValue(StringTable.Get(1990482994), value);
	}

	public int? GetIntegerB()
	{
		return GetIntValue(StringTable.Get(1990483008));
	}

	public void SetIntegerB(int? value)
	{
		SetIntValue(StringTable.Get(1990483008), value);
	}

	public int? GetIntegerC()
	{
		return GetIntValue(StringTable.Get(1990483030));
	}

	public void SetIntegerC(int? value)
	{
		SetIntValue(StringTable.Get(1990483030), value);
	}

	public string GetText()
	{
		return GetStringValue(StringTable.Get(1990499613));
	}

	public void SetText(string value)
	{
		SetStringValue(StringTable.Get(1990499613), value);
	}

	public override void ResetState()
	{
		base.ResetState();
	}
}
