/*
 * Wraps a dictionary atom as an element whose properties read and write single name or text
 * entries, and which holds two child elements in fields. WriteTo visits its keys in a fixed order.
 * It writes the name and subtype only when they differ from the compared strings, flags a missing
 * subtype, and recurses into each child that is present. Errors go to the writer, and the writer
 * is detached and left in finally. The subtype key is added to the collected key list, and
 * ClearFields drops both children.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class CompositeElement2 : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element firstChild;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element secondChild;

	public CompositeElement2()
	{
	}

	public CompositeElement2(Atom atom, ParseContext context)
		: this()
	{
		if (!IsValid(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public CompositeElement2(ParseContext context)
		: this()
	{
		if (!IsValid(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public CompositeElement2(Element element, InitMode mode = InitMode.Default)
		: this()
	{
		switch (mode)
		{
			case InitMode.Locked:
				SetLocked(true);
				break;
			case InitMode.Unlocked:
				SetLocked(false);
				break;
		}
		Attach(element.GetOwner());
	}

	public override bool IsValid(Atom atom, ParseContext context)
	{
		if (base.IsValid(atom, context))
		{
			return GetAtom() is AtomDictionary;
		}
		return false;
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		// Appends the subtype key after the keys the base collected.
		keys.AddRange(new string[1] { StringTable.Get(1990524646) });
	}

	public override ElementFlags ResolveKeyFlags(string key)
	{
		ElementFlags result = base.ResolveKeyFlags(key);
		// Applies only when the base returns None; these five keys become Known, and any other key
		// stays None.
		if (result == ElementFlags.None)
		{
			if (key == StringTable.Get(1990524616)
				|| key == StringTable.Get(1990524646)
				|| key == StringTable.Get(1990503333)
				|| key == StringTable.Get(1990478016)
				|| key == StringTable.Get(1990497683))
			{
				result = ElementFlags.Known;
			}
		}
		return result;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			// A refused Visit returns early, yet finally still detaches the writer and calls
			// Leave.
			if (!writer.Visit(this))
			{
				return;
			}
			base.WriteTo(writer);
			SetWriter(writer);
			writer.Visit(StringTable.Get(1990524616));
			string name = Name;
			if (name != StringTable.Get(1990499945) && name != null)
			{
				writer.WriteValue(name);
			}
			writer.Visit(StringTable.Get(1990524646));
			string subtype = Subtype;
			// A null subtype is reported with WriteMissing; the following check excludes null, so
			// nothing else is written for it.
			if (subtype == null)
			{
				writer.WriteMissing();
			}
			if (subtype != StringTable.Get(1990483578) && subtype != StringTable.Get(1990483587) && subtype != null)
			{
				writer.WriteValue(subtype);
			}
			writer.Visit(StringTable.Get(1990503333));
			_ = Comment;
			writer.Visit(StringTable.Get(1990478016));
			Element element = GetFirstChild();
			// Each present child writes itself with the same writer right after its key is
			// visited.
			if (element != null)
			{
				element.WriteTo(writer);
			}
			writer.Visit(StringTable.Get(1990497683));
			element = GetSecondChild();
			if (element != null)
			{
				element.WriteTo(writer);
			}
		}
		catch (Exception ex)
		{
			writer.ReportError(this, ex);
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public string Name
	{
		get
		{
			return GetNameEntry(StringTable.Get(1990524616));
		}
		set
		{
			SetNameEntry(StringTable.Get(1990524616), value);
		}
	}

	public string Subtype
	{
		get
		{
			return GetNameEntry(StringTable.Get(1990524646));
		}
		set
		{
			SetNameEntry(StringTable.Get(1990524646), value);
		}
	}

	public string Comment
	{
		get
		{
			return GetTextEntry(StringTable.Get(1990503333));
		}
		set
		{
			SetTextEntry(StringTable.Get(1990503333), value);
		}
	}

	public override void ClearFields()
	{
		base.ClearFields();
		// Both child references are dropped after the base clears its fields.
		firstChild = null;
		secondChild = null;
	}
}
