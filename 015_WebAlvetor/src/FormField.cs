/*
 * Wraps a dictionary-backed element with a label, a required kind and a list of child elements of
 * the same type, and validates it while writing. GetNodeType defers to the base class and then
 * classifies its own names. Write announces each name with Enter, reports a bad label or a missing
 * or unknown kind, and writes the children recursively. Reset clears the cached children after the
 * base reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class FormField : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<FormField> Children;

	/// <summary>
	/// Sets nothing itself, so the chaining constructors start from whatever initialized state the
	/// base class gives.
	/// </summary>
	public FormField()
	{
	}

	public FormField(Atom atom, ParseContext context)
		: this()
	{
		if (!CanAttach(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public FormField(ParseContext context)
		: this()
	{
		if (!CanAttach(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// Default leaves the initialized state untouched, Enable sets it and Disable clears it. This
	/// happens before the values are taken from the source's atom.
	/// </summary>
	public FormField(Element source, InitMode mode = InitMode.Default)
		: this()
	{
		if (mode == InitMode.Enable)
		{
			SetInitialized(true);
		}
		if (mode == InitMode.Disable)
		{
			SetInitialized(false);
		}
		InitializeFrom(source.GetAtom());
	}

	public override bool CanAttach(Atom atom, ParseContext context)
	{
		return base.CanAttach(atom, context) && GetContainer() is AtomDictionary;
	}

	internal override void AddKeys(List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string[1] { StringTable.Get(1990524646) });
	}

	/// <summary>
	/// A non-None base result wins. After that, two names map to Key and one to Container, and
	/// anything else, null included, stays None.
	/// </summary>
	public override ElementFlags GetNodeType(string name)
	{
		ElementFlags result = base.GetNodeType(name);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (name == StringTable.Get(1990524616) || name == StringTable.Get(1990524646))
		{
			result = ElementFlags.Key;
		}
		else if (name == StringTable.Get(1990500214))
		{
			result = ElementFlags.Container;
		}
		return result;
	}

	/// <summary>
	/// A false first Enter skips every check, but the finally block still clears the writer and
	/// calls Leave.
	/// </summary>
	public override void Write(ElementWriter writer)
	{
		try
		{
			if (!writer.Enter(this))
			{
				return;
			}
			base.Write(writer);
			SetWriter(writer);
			writer.Enter(StringTable.Get(1990524616));
			string text = GetLabel();
			// The label may be absent; if present, it must equal one fixed table value.
			if (text != StringTable.Get(1990500217) && text != null)
			{
				writer.ReportInvalid(text);
			}
			writer.Enter(StringTable.Get(1990524646));
			// The kind is required and must also pass IsKnownKind, so a null is reported as
			// missing and an unlisted value as invalid.
			string text2 = GetKind();
			if (text2 == null)
			{
				writer.ReportMissing();
			}
			if (text2 != null && !IsKnownKind(text2))
			{
				writer.ReportInvalid(text2);
			}
			writer.Enter(StringTable.Get(1990500214));
			ArrayElement<FormField> arrayElement = GetChildren();
			if (arrayElement != null)
			{
				// The count is read once, null slots are skipped, and each child is written
				// through its own Write. The Children field holds the writer only during the loop
				// and is cleared in finally.
				int count = arrayElement.Count;
				try
				{
					Children.SetWriter(GetWriter());
					for (int i = 0; i < count; i++)
					{
						FormField child = arrayElement[i];
						if (child != null)
						{
							child.Write(writer);
						}
					}
				}
				finally
				{
					Children.SetWriter(null);
				}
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

	/// <summary>
	/// Compares exactly and case-sensitively against twenty table strings.
	/// </summary>
	private static bool IsKnownKind(string kind)
	{
		return kind == StringTable.Get(1990500238)
			|| kind == StringTable.Get(1990500241)
			|| kind == StringTable.Get(1990500260)
			|| kind == StringTable.Get(1990500264)
			|| kind == StringTable.Get(1990500284)
			|| kind == StringTable.Get(1990500288)
			|| kind == StringTable.Get(1990500308)
			|| kind == StringTable.Get(1990500312)
			|| kind == StringTable.Get(1990500332)
			|| kind == StringTable.Get(1990500337)
			|| kind == StringTable.Get(1990499846)
			|| kind == StringTable.Get(1990499869)
			|| kind == StringTable.Get(1990499886)
			|| kind == StringTable.Get(1990499903)
			|| kind == StringTable.Get(1990499912)
			|| kind == StringTable.Get(1990499929)
			|| kind == StringTable.Get(1990499945)
			|| kind == StringTable.Get(1990499851)
			|| kind == StringTable.Get(1990499961)
			|| kind == StringTable.Get(1990499979);
	}

	/// <summary>
	/// The label uses the same table key that Annotation uses for its name property.
	/// </summary>
	public string GetLabel()
	{
		return GetStringValue(StringTable.Get(1990524616));
	}

	public void SetLabel(string value)
	{
		SetStringValue(StringTable.Get(1990524616), value);
	}

	public string GetKind()
	{
		return GetStringValue(StringTable.Get(1990524646));
	}

	public void SetKind(string value)
	{
		SetStringValue(StringTable.Get(1990524646), value);
	}

	public override void Reset()
	{
		base.Reset();
		Children = null;
	}
}
