/*
 * Wraps a dictionary-backed element whose named properties are read and written through
 * string-keyed accessors, and validates that element while serializing it. GetPropertyCode
 * classifies each property name into ElementFlags, deferring to the base class first, and
 * CheckAppearance can add NeedsAppearance for one name depending on the geometry. Serialize walks
 * the properties in a fixed order, announcing each name to the writer with Enter before reading or
 * writing its value and reporting missing or invalid values. Reset clears the seven cached element
 * fields after the base reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class Annotation : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement Style;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected PageElement Pattern;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ElementGroup4 Transform;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Fragments;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Ratios;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<ContentElement7> Decorations;

	/// <summary>
	/// Marks the instance initialized; every other constructor chains here, so they all start from
	/// that state.
	/// </summary>
	public Annotation()
	{
		SetInitialized(true);
	}

	/// <summary>
	/// Throws ArgumentException when the atom cannot attach under this context, as decided by the
	/// CanAttach override below.
	/// </summary>
	public Annotation(Atom atom, ParseContext context)
		: this()
	{
		if (!CanAttach(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public Annotation(ParseContext context)
		: this()
	{
		if (!CanAttach(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// With mode Default, the initialized state set by the chained constructor is kept; Enable sets
	/// it again and Disable clears it. In each case this happens before the values are taken from
	/// the source's atom.
	/// </summary>
	public Annotation(Element source, InitMode mode = InitMode.Default)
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

	/// <summary>
	/// Attaching needs both the base check and a container that is an AtomDictionary; any other
	/// container fails even when the base accepts.
	/// </summary>
	public override bool CanAttach(Atom atom, ParseContext context)
	{
		return base.CanAttach(atom, context) && GetContainer() is AtomDictionary;
	}

	/// <summary>
	/// Appends six more names after the base class's names, so the base names come first in the
	/// list.
	/// </summary>
	internal override void CollectPropertyNames(List<string> names)
	{
		base.CollectPropertyNames(names);
		names.AddRange(new string[6] { StringTable.Get(1990499613), StringTable.Get(1990502044), StringTable.Get(1990499619), StringTable.Get(1990499627), StringTable.Get(1990499644), StringTable.Get(1990499663) });
	}

	/// <summary>
	/// The base classification wins whenever it is not None. Otherwise the first matching branch
	/// below decides, and an unknown or null name yields None.
	/// </summary>
	public override ElementFlags GetPropertyCode(string name)
	{
		ElementFlags result = base.GetPropertyCode(name);
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (name == null)
		{
			return result;
		}
		// The single-letter literals are compared as given, before any table lookups.
		if (name == "C" || name == "F" || name == "M")
		{
			result = ElementFlags.Optional;
		}
		else if (name == "P")
		{
			result = ElementFlags.Reference;
		}
		else if (name == StringTable.Get(1990524616) || name == StringTable.Get(1990499613) || name == StringTable.Get(1990502044) || name == StringTable.Get(1990503908) || name == StringTable.Get(1990499704) || name == StringTable.Get(1990499663))
		{
			result = ElementFlags.Key;
		}
		else if (name == StringTable.Get(1990499644))
		{
			result = ElementFlags.Reference;
		}
		else if (name == StringTable.Get(1990499685))
		{
			result = ElementFlags.Text;
		}
		else if (name == StringTable.Get(1990499694))
		{
			// This one name is Container, possibly widened by CheckAppearance.
			result = CheckAppearance(ElementFlags.Container);
		}
		else if (name == StringTable.Get(1990499627))
		{
			result = ElementFlags.Container;
		}
		else if (name == StringTable.Get(1990500047))
		{
			result = ElementFlags.Hidden;
		}
		else if (name == StringTable.Get(1990524615) || name == StringTable.Get(1990499703) || name == StringTable.Get(1990523942) || name == StringTable.Get(1990523951) || name == StringTable.Get(1990499666))
		{
			result = ElementFlags.Extension;
		}
		return result;
	}

	/// <summary>
	/// Folds MergeFlags over each name in order, and a null list returns the flags unchanged. For
	/// example, a list holding one Hidden-producing name and the Locked-producing name turns None
	/// into Hidden | Locked.
	/// </summary>
	protected internal static ElementFlags MergeFlags(IList<string> names, ElementFlags flags)
	{
		if (names != null)
		{
			foreach (string item in names)
			{
				flags = MergeFlags(item, flags);
			}
		}
		return flags;
	}

	/// <summary>
	/// Three names add Hidden, one other name adds Locked, and every other name leaves the flags as
	/// passed. Bits that are already set are never removed.
	/// </summary>
	protected internal static ElementFlags MergeFlags(string name, ElementFlags flags)
	{
		if (!(name == StringTable.Get(1990499725)) && !(name == StringTable.Get(1990499728)) && !(name == StringTable.Get(1990499745)))
		{
			if (name == StringTable.Get(1990499772))
			{
				flags |= ElementFlags.Locked;
			}
		}
		else
		{
			flags |= ElementFlags.Hidden;
		}
		return flags;
	}

	/// <summary>
	/// Each property is announced with writer.Enter before its checks, so reports made afterwards
	/// are tied to that name. A false first Enter skips everything, though the finally block still
	/// clears the writer and calls Leave.
	/// </summary>
	public override void Serialize(ElementWriter writer)
	{
		try
		{
			if (!writer.Enter(this))
			{
				return;
			}
			// The base serialization runs before SetWriter, so this object's writer is set only
			// for the property checks below.
			base.Serialize(writer);
			SetWriter(writer);
			writer.Enter(StringTable.Get(1990524616));
			string text = GetName();
			// The name property may be absent; if it is present, it must equal one fixed table
			// value.
			if (text != StringTable.Get(1990499776) && text != null)
			{
				writer.ReportInvalid(text);
			}
			writer.Enter(StringTable.Get(1990499613));
			// The kind property is required, and a null value is reported as missing.
			if (GetKind() == null)
			{
				writer.ReportMissing();
			}
			writer.Enter(StringTable.Get(1990502044));
			// The style is also required and, when present, is written through its own WriteTo.
			RectangleElement style = GetStyle();
			if (style == null)
			{
				writer.ReportMissing();
			}
			if (style != null)
			{
				style.WriteTo(writer);
			}
			writer.Enter(StringTable.Get(1990503908));
			// Several getters here are called with their results unused. An exception from any of
			// them is caught below and passed to ReportError together with this element.
			GetCaption();
			writer.Enter(StringTable.Get(1990499619));
			PageElement pattern = GetPattern();
			if (pattern != null)
			{
				// A pattern with no parent is reported as unresolved through this element's
				// writer, but it is still written.
				if (pattern.GetParent() == null && GetWriter() != null)
				{
					GetWriter().ReportUnresolved();
				}
				pattern.Write(writer);
			}
			writer.Enter(StringTable.Get(1990499685));
			GetTooltip();
			writer.Enter(StringTable.Get(1990524359));
			GetAlternateText();
			writer.Enter(StringTable.Get(1990499796));
			GetOrder();
			writer.Enter(StringTable.Get(1990499694));
			ElementGroup4 transform = GetTransform();
			if (transform != null)
			{
				transform.Write(writer);
			}
			writer.Enter(StringTable.Get(1990499627));
			GetState();
			writer.Enter(StringTable.Get(1990499704));
			ArrayElement<Element> arrayElement = GetFragments();
			if (arrayElement != null)
			{
				// The count is read once before the loop, and null slots are skipped. The
				// Fragments field holds the writer only while the items are written, and it is
				// cleared in finally even if a write throws.
				int count = arrayElement.Count;
				try
				{
					Fragments.SetWriter(GetWriter());
					for (int i = 0; i < count; i++)
					{
						Element element = arrayElement[i];
						if (element != null)
						{
							element.Write(writer);
						}
					}
				}
				finally
				{
					Fragments.SetWriter(null);
				}
			}
			writer.Enter(StringTable.Get(1990499804));
			IList<double> list = GetRatios();
			if (list != null)
			{
				int count2 = list.Count;
				try
				{
					Ratios.SetWriter(GetWriter());
					for (int j = 0; j < count2; j++)
					{
						// Only values from 0 to 1 inclusive pass: -0.5 and 1.2 are each reported,
						// while 0 and 1 are not. NaN fails both comparisons, so it is not
						// reported.
						double num = list[j];
						if (num < 0.0)
						{
							writer.ReportInvalid(num.ToString());
						}
						if (num > 1.0)
						{
							writer.ReportInvalid(num.ToString());
						}
					}
				}
				finally
				{
					Ratios.SetWriter(null);
				}
			}
			writer.Enter(StringTable.Get(1990499644));
			GetRotation();
			writer.Enter(StringTable.Get(1990500047));
			Element element2 = GetSource();
			if (element2 != null)
			{
				element2.Write(writer);
			}
			writer.Enter(StringTable.Get(1990499663));
			GetBorderWidth();
			writer.Enter(StringTable.Get(1990499703));
			ArrayElement<ContentElement7> arrayElement2 = GetDecorations();
			if (arrayElement2 != null)
			{
				int count3 = arrayElement2.Count;
				try
				{
					Decorations.SetWriter(GetWriter());
					for (int k = 0; k < count3; k++)
					{
						ContentElement7 decoration = arrayElement2[k];
						if (decoration != null)
						{
							decoration.Write(writer);
						}
					}
				}
				finally
				{
					Decorations.SetWriter(null);
				}
			}
			writer.Enter(StringTable.Get(1990523942));
			GetOpacity();
			writer.Enter(StringTable.Get(1990523951));
			GetScale();
			writer.Enter(StringTable.Get(1990524615));
			string text2 = GetAppearanceState();
			// A null appearance state is accepted; any other value must be one of the states
			// checked in IsKnownState.
			if (text2 != null && !IsKnownState(text2))
			{
				writer.ReportInvalid(text2);
			}
			writer.Enter(StringTable.Get(1990499666));
			GetValue();
		}
		catch (Exception ex)
		{
			// Any exception from the steps above ends the pass for this element and is reported
			// rather than rethrown.
			writer.ReportError(this, ex);
		}
		finally
		{
			// Runs on every exit path, including the early return when Enter refuses, so the
			// writer does not stay set on this element and Leave is called even when Enter
			// returned false.
			SetWriter(null);
			writer.Leave(this);
		}
	}

	/// <summary>
	/// Compares exactly and case-sensitively against seventeen table strings; any mismatch,
	/// including one of case, returns false.
	/// </summary>
	private static bool IsKnownState(string state)
	{
		return state == StringTable.Get(1990523952)
			|| state == StringTable.Get(1990523988)
			|| state == StringTable.Get(1990524015)
			|| state == StringTable.Get(1990499812)
			|| state == StringTable.Get(1990524034)
			|| state == StringTable.Get(1990524099)
			|| state == StringTable.Get(1990524150)
			|| state == StringTable.Get(1990524565)
			|| state == StringTable.Get(1990523993)
			|| state == StringTable.Get(1990524028)
			|| state == StringTable.Get(1990524051)
			|| state == StringTable.Get(1990524067)
			|| state == StringTable.Get(1990524083)
			|| state == StringTable.Get(1990524124)
			|| state == StringTable.Get(1990521607)
			|| state == StringTable.Get(1990523973)
			|| state == StringTable.Get(1990524140);
	}

	/// <summary>
	/// Leaves the flags unchanged when a transform exists, when the kind is one of three table
	/// values, when there is no style, or when style value 0 equals value 2 or value 1 equals value
	/// 3. Otherwise it adds NeedsAppearance. The values are compared after AtomValue.FormatNumber,
	/// so numbers that format to the same text count as equal. For example, 0, 0, 0, 10 match at
	/// indices 0 and 2 and return the flags unchanged, while 0, 0, 100, 50 add NeedsAppearance.
	/// </summary>
	private ElementFlags CheckAppearance(ElementFlags flags)
	{
		if (GetTransform() != null)
		{
			return flags;
		}
		string text = GetKind();
		if (text == StringTable.Get(1990499829) || text == StringTable.Get(1990499833) || text == StringTable.Get(1990499338))
		{
			return flags;
		}
		RectangleElement style = GetStyle();
		if (style == null || AtomValue.FormatNumber(style.GetValues()[0]) == AtomValue.FormatNumber(style.GetValues()[2]) || AtomValue.FormatNumber(style.GetValues()[1]) == AtomValue.FormatNumber(style.GetValues()[3]))
		{
			return flags;
		}
		return flags | ElementFlags.NeedsAppearance;
	}

	/// <summary>
	/// Each accessor pair reads or writes one property under the same table key that Serialize
	/// enters for it. String, text, int and double values go through separate base helpers, and the
	/// numeric ones use nullable types, so null can be passed to the setters.
	/// </summary>
	public string GetName()
	{
		return GetStringValue(StringTable.Get(1990524616));
	}

	public void SetName(string value)
	{
		SetStringValue(StringTable.Get(1990524616), value);
	}

	public string GetKind()
	{
		return GetStringValue(StringTable.Get(1990499613));
	}

	public void SetKind(string value)
	{
		SetStringValue(StringTable.Get(1990499613), value);
	}

	public string GetCaption()
	{
		return GetTextValue(StringTable.Get(1990503908));
	}

	public void SetCaption(string value)
	{
		SetTextValue(StringTable.Get(1990503908), value);
	}

	public string GetTooltip()
	{
		return GetTextValue(StringTable.Get(1990499685));
	}

	public void SetTooltip(string value)
	{
		SetTextValue(StringTable.Get(1990499685), value);
	}

	public string GetAlternateText()
	{
		return GetTextValue(StringTable.Get(1990524359));
	}

	public void SetAlternateText(string value)
	{
		SetTextValue(StringTable.Get(1990524359), value);
	}

	public int? GetOrder()
	{
		return GetIntValue(StringTable.Get(1990499796));
	}

	public void SetOrder(int? value)
	{
		SetIntValue(StringTable.Get(1990499796), value);
	}

	public string GetState()
	{
		return GetStringValue(StringTable.Get(1990499627));
	}

	public void SetState(string value)
	{
		SetStringValue(StringTable.Get(1990499627), value);
	}

	public int? GetRotation()
	{
		return GetIntValue(StringTable.Get(1990499644));
	}

	public void SetRotation(int? value)
	{
		SetIntValue(StringTable.Get(1990499644), value);
	}

	public int? GetBorderWidth()
	{
		return GetIntValue(StringTable.Get(1990499663));
	}

	public void SetBorderWidth(int? value)
	{
		SetIntValue(StringTable.Get(1990499663), value);
	}

	public double? GetOpacity()
	{
		return GetDoubleValue(StringTable.Get(1990523942));
	}

	public void SetOpacity(double? value)
	{
		SetDoubleValue(StringTable.Get(1990523942), value);
	}

	public double? GetScale()
	{
		return GetDoubleValue(StringTable.Get(1990523951));
	}

	public void SetScale(double? value)
	{
		SetDoubleValue(StringTable.Get(1990523951), value);
	}

	public string GetAppearanceState()
	{
		return GetStringValue(StringTable.Get(1990524615));
	}

	public void SetAppearanceState(string value)
	{
		SetStringValue(StringTable.Get(1990524615), value);
	}

	public string GetValue()
	{
		return GetTextValue(StringTable.Get(1990499666));
	}

	public void SetValue(string value)
	{
		SetTextValue(StringTable.Get(1990499666), value);
	}

	public override void Reset()
	{
		base.Reset();
		Style = null;
		Pattern = null;
		Transform = null;
		Fragments = null;
		Ratios = null;
		Source = null;
		Decorations = null;
	}
}
