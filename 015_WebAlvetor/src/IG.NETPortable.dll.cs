/*
 * Defines three element types, a form field, a link action and a transform dictionary, that store
 * their values under string-table keys through the typed get/set helpers of their base classes.
 * Each type registers extra keys, classifies keys into flag groups after its base class has had
 * the first say, and writes itself through an ElementWriter. A write begins the element, begins
 * each key in a fixed order, reports required values that are absent, and writes a value only when
 * it differs from a listed set of strings. Writer attachment is undone in finally blocks, and
 * release or reset methods drop the cached child fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class FormField2 : AnnotationElement4
{
	/// <summary>
	/// Array element behind the value list; Write attaches the current writer to it only while the
	/// list is walked, and ReleaseResources sets it to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> ValueList;

	public FormField2()
	{
	}

	/// <summary>
	/// Throws ArgumentException when the atom does not validate against the context; the message
	/// comes from the string table.
	/// </summary>
	public FormField2(Atom atom, ParseContext context)
		: this()
	{
		if (!IsValid(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public FormField2(ParseContext context)
		: this()
	{
		if (!IsValid(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// InitMode.On or Off sets the initial state to true or false before loading; Default leaves it
	/// as it is. The element's atom is then loaded, so a null element fails at GetAtom.
	/// </summary>
	public FormField2(Element element, InitMode mode = InitMode.Default)
		: this()
	{
		if (mode == InitMode.On)
		{
			SetInitialState(true);
		}
		if (mode == InitMode.Off)
		{
			SetInitialState(false);
		}
		LoadAtom(element.GetAtom());
	}

	/// <summary>
	/// Base keys are added first, so this key always follows them in the list.
	/// </summary>
	internal override void AddKeys(List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string[1] { StringTable.Get(1990499519) });
	}

	/// <summary>
	/// A nonzero result from the base class wins outright; only keys the base leaves unclassified
	/// reach the groups below, and a key in no group returns zero.
	/// </summary>
	public override ElementFlags GetKeyFlags(string key)
	{
		ElementFlags flags = base.GetKeyFlags(key);
		if (flags != 0)
		{
			return flags;
		}
		if (key == StringTable.Get(1990499519) || key == StringTable.Get(1990472692) || key == StringTable.Get(1990472232) || key == StringTable.Get(1990497437) || key == StringTable.Get(1990472279) || key == StringTable.Get(1990472293))
		{
			flags = ElementFlags.Known;
		}
		else if (key == StringTable.Get(1990472192) || key == StringTable.Get(1990472220) || key == StringTable.Get(1990472257) || key == StringTable.Get(1990472339))
		{
			flags = ElementFlags.Inheritable;
		}
		else if (key == StringTable.Get(1990472243))
		{
			// This key gets two flags combined, so a caller testing for Known alone still matches
			// it.
			flags = ElementFlags.Known | ElementFlags.Mixed;
		}
		else if (key == StringTable.Get(1990472299) || key == StringTable.Get(1990472335))
		{
			flags = ElementFlags.ArrayValue;
		}
		else if (key == StringTable.Get(1990472313))
		{
			flags = ElementFlags.IntegerValue;
		}
		return flags;
	}

	/// <summary>
	/// Returning early when Begin(this) is false still runs the finally block, so SetWriter(null)
	/// and End(this) happen on every path, including a caught exception.
	/// </summary>
	public override void Write(ElementWriter writer)
	{
		try
		{
			if (!writer.Begin(this))
			{
				return;
			}
			base.Write(writer);
			SetWriter(writer);
			writer.Begin(StringTable.Get(1990499519));
			// A null kind is reported as missing, which makes this key required; a non-null kind
			// is still skipped when it equals any of the four strings below.
			string text = GetKind();
			if (text == null)
			{
				writer.ReportMissing();
			}
			if (text != null && !(text == StringTable.Get(1990499527)) && !(text == StringTable.Get(1990499540)) && !(text == StringTable.Get(1990499551)) && !(text == StringTable.Get(1990499560)))
			{
				writer.WriteValue(text);
			}
			writer.Begin(StringTable.Get(1990472692));
			// Unlike the kind, a null type name is not reported; it is written only when it
			// matches none of the nine listed strings.
			string text2 = GetTypeName();
			if (text2 != null && !(text2 == StringTable.Get(1990523923)) && !(text2 == StringTable.Get(1990472359)) && !(text2 == StringTable.Get(1990497700)) && !(text2 == StringTable.Get(1990483895)) && !(text2 == StringTable.Get(1990472376)) && !(text2 == StringTable.Get(1990472393)) && !(text2 == StringTable.Get(1990472410)) && !(text2 == StringTable.Get(1990472427)) && !(text2 == StringTable.Get(1990472362)))
			{
				writer.WriteValue(text2);
			}
			writer.Begin(StringTable.Get(1990472192));
			GetOpenState();
			writer.Begin(StringTable.Get(1990472220));
			GetTitle();
			writer.Begin(StringTable.Get(1990472232));
			string text3 = GetAlternateText();
			if (text3 != null && !(text3 == StringTable.Get(1990514688)) && !(text3 == StringTable.Get(1990471940)) && !(text3 == StringTable.Get(1990471949)) && !(text3 == StringTable.Get(1990471958)))
			{
				writer.WriteValue(text3);
			}
			writer.Begin(StringTable.Get(1990472243));
			string text4 = GetValue();
			// The value and the default value are compared against the same three strings, so a
			// change to one list should be matched in the other.
			if (text4 != null && !(text4 == StringTable.Get(1990471967)) && !(text4 == StringTable.Get(1990471968)) && !(text4 == StringTable.Get(1990471978)))
			{
				writer.WriteValue(text4);
			}
			writer.Begin(StringTable.Get(1990472257));
			string text5 = GetDefaultValue();
			if (text5 != null && !(text5 == StringTable.Get(1990471967)) && !(text5 == StringTable.Get(1990471968)) && !(text5 == StringTable.Get(1990471978)))
			{
				writer.WriteValue(text5);
			}
			writer.Begin(StringTable.Get(1990497437));
			GetContents();
			writer.Begin(StringTable.Get(1990472293));
			GetFlags();
			writer.Begin(StringTable.Get(1990472279));
			GetQuadding();
			writer.Begin(StringTable.Get(1990472299));
			// The count is read once before the loop, and the finally block detaches the writer
			// from ValueList even if reading an element throws.
			IList<string> list = GetValueList();
			if (list != null)
			{
				int count = list.Count;
				try
				{
					ValueList.SetWriter(GetWriter());
					for (int i = 0; i < count; i++)
					{
						_ = list[i];
					}
				}
				finally
				{
					ValueList.SetWriter(null);
				}
			}
			writer.Begin(StringTable.Get(1990472335));
			string text6 = GetExportValue();
			if (text6 != null && !(text6 == StringTable.Get(1990471992)) && !(text6 == StringTable.Get(1990472002)) && !(text6 == StringTable.Get(1990472023)))
			{
				writer.WriteValue(text6);
			}
			writer.Begin(StringTable.Get(1990472313));
			GetMaxLength();
			writer.Begin(StringTable.Get(1990472339));
			GetHelpText();
		}
		catch (Exception ex)
		{
			writer.ReportError(this, ex);
		}
		finally
		{
			SetWriter(null);
			writer.End(this);
		}
	}

	/// <summary>
	/// Each get/set pair reads or writes one key through the base helper for its kind (name, text,
	/// bool or int); the key strings are shared with Write and GetKeyFlags, so renaming one key
	/// means changing all three places.
	/// </summary>
	public string GetTypeName()
	{
		return GetNameValue(StringTable.Get(1990472692));
	}

	public void SetTypeName(string value)
	{
		SetNameValue(StringTable.Get(1990472692), value);
	}

	public bool? GetOpenState()
	{
		return GetBoolValue(StringTable.Get(1990472192));
	}

	public void SetOpenState(bool? value)
	{
		SetBoolValue(StringTable.Get(1990472192), value);
	}

	public string GetTitle()
	{
		return GetTextValue(StringTable.Get(1990472220));
	}

	public void SetTitle(string value)
	{
		SetTextValue(StringTable.Get(1990472220), value);
	}

	public string GetAlternateText()
	{
		return GetNameValue(StringTable.Get(1990472232));
	}

	public void SetAlternateText(string value)
	{
		SetNameValue(StringTable.Get(1990472232), value);
	}

	public string GetValue()
	{
		return GetNameValue(StringTable.Get(1990472243));
	}

	public void SetValue(string value)
	{
		SetNameValue(StringTable.Get(1990472243), value);
	}

	public string GetDefaultValue()
	{
		return GetNameValue(StringTable.Get(1990472257));
	}

	public void SetDefaultValue(string value)
	{
		SetNameValue(StringTable.Get(1990472257), value);
	}

	public string GetContents()
	{
		return GetTextValue(StringTable.Get(1990497437));
	}

	public void SetContents(string value)
	{
		SetTextValue(StringTable.Get(1990497437), value);
	}

	public int? GetFlags()
	{
		return GetIntValue(StringTable.Get(1990472293));
	}

	public void SetFlags(int? value)
	{
		SetIntValue(StringTable.Get(1990472293), value);
	}

	public int? GetQuadding()
	{
		return GetIntValue(StringTable.Get(1990472279));
	}

	public void SetQuadding(int? value)
	{
		SetIntValue(StringTable.Get(1990472279), value);
	}

	public string GetExportValue()
	{
		return GetNameValue(StringTable.Get(1990472335));
	}

	public void SetExportValue(string value)
	{
		SetNameValue(StringTable.Get(1990472335), value);
	}

	public string GetMaxLength()
	{
		return GetTextValue(StringTable.Get(1990472313));
	}

	public void SetMaxLength(string value)
	{
		SetTextValue(StringTable.Get(1990472313), value);
	}

	public string GetHelpText()
	{
		return GetTextValue(StringTable.Get(1990472339));
	}

	public void SetHelpText(string value)
	{
		SetTextValue(StringTable.Get(1990472339), value);
	}

	/// <summary>
	/// Base resources are released before the list field is cleared.
	/// </summary>
	public override void ReleaseResources()
	{
		base.ReleaseResources();
		ValueList = null;
	}
}
/// <summary>
/// Link element whose link dictionary carries a text, a kind and a label, the last two also
/// registered as extra keys.
/// </summary>
internal sealed class LinkAction : TextElement4
{
	public LinkAction()
	{
	}

	public LinkAction(Atom atom, ParseContext context)
		: this()
	{
		if (!IsValid(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public LinkAction(ParseContext context)
		: this()
	{
		if (!IsValid(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public LinkAction(Element element, InitMode mode = InitMode.Default)
		: this()
	{
		if (mode == InitMode.On)
		{
			SetInitialState(true);
		}
		if (mode == InitMode.Off)
		{
			SetInitialState(false);
		}
		LoadAtom(element.GetAtom());
	}

	/// <summary>
	/// Two keys are appended after the base class's link keys, in this order.
	/// </summary>
	internal override void AddLinkKeys(List<string> keys)
	{
		base.AddLinkKeys(keys);
		keys.AddRange(new string[2]
		{
			StringTable.Get(1990524646),
			StringTable.Get(1990524359)
		});
	}

	/// <summary>
	/// Base flags take precedence; otherwise the three link keys are Known and every other key
	/// returns zero.
	/// </summary>
	public override ElementFlags LookupLinkFlags(string key)
	{
		ElementFlags flags = base.LookupLinkFlags(key);
		if (flags != 0)
		{
			return flags;
		}
		if (key == StringTable.Get(1990524616) || key == StringTable.Get(1990524646) || key == StringTable.Get(1990524359))
		{
			flags = ElementFlags.Known;
		}
		return flags;
	}

	/// <summary>
	/// Same begin, try, report and end pattern as the form field's Write: the text is optional, the
	/// kind is required, and the label is only checked for presence, never written here.
	/// </summary>
	public override void WriteLinkDictionary(ElementWriter writer)
	{
		try
		{
			if (!writer.Begin(this))
			{
				return;
			}
			base.WriteLinkDictionary(writer);
			SetWriter(writer);
			writer.Begin(StringTable.Get(1990524616));
			string text = GetText();
			if (text != null && !(text == StringTable.Get(1990478076)))
			{
				writer.WriteValue(text);
			}
			writer.Begin(StringTable.Get(1990524646));
			string text2 = GetKind();
			if (text2 == null)
			{
				writer.ReportMissing();
			}
			// The kind is compared against the same string-table entry that serves as the label
			// key, so a kind equal to that string is not written.
			if (text2 != null && !(text2 == StringTable.Get(1990524359)))
			{
				writer.WriteValue(text2);
			}
			writer.Begin(StringTable.Get(1990524359));
			if (GetLabel() == null)
			{
				writer.ReportMissing();
			}
		}
		catch (Exception ex)
		{
			writer.ReportError(this, ex);
		}
		finally
		{
			SetWriter(null);
			writer.End(this);
		}
	}

	public string GetLabel()
	{
		return GetTextValue(StringTable.Get(1990524359));
	}

	public void SetLabel(string value)
	{
		SetTextValue(StringTable.Get(1990524359), value);
	}

	public override void ClearState()
	{
		base.ClearState();
	}
}
internal sealed partial class TransformDictionary : TextElement2
{
	/// <summary>
	/// Cached sub-element, numeric array and child block fields; Reset sets all three to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ModeElement Subobject;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Values;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ElementBlock Child;

	public TransformDictionary()
	{
	}

	public TransformDictionary(Atom atom, ParseContext context)
		: this()
	{
		// Validation uses IsValidFor rather than the IsValid used by the other two types.
		if (!IsValidFor(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public TransformDictionary(ParseContext context)
		: this()
	{
		if (!IsValidFor(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public TransformDictionary(Element element, InitMode mode = InitMode.Default)
		: this()
	{
		if (mode == InitMode.On)
		{
			SetInitialState(true);
		}
		if (mode == InitMode.Off)
		{
			SetInitialState(false);
		}
		LoadAtom(element.GetAtom());
	}

	internal override void AddMatrixKeys(List<string> keys)
	{
		base.AddMatrixKeys(keys);
		keys.AddRange(new string[2]
		{
			StringTable.Get(1990483638),
			StringTable.Get(1990506046)
		});
	}

	/// <summary>
	/// When the base returns zero and the key is none of the four, returning flags is returning
	/// zero; any of the four yields Known.
	/// </summary>
	public override ElementFlags LookupFlags(string key)
	{
		ElementFlags flags = base.LookupFlags(key);
		if (flags != 0)
		{
			return flags;
		}
		if (!(key == StringTable.Get(1990483638)) && !(key == StringTable.Get(1990506046)) && !(key == StringTable.Get(1990517117)) && !(key == StringTable.Get(1990482679)))
		{
			return flags;
		}
		return ElementFlags.Known;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.Begin(this))
			{
				return;
			}
			base.WriteTo(writer);
			SetWriter(writer);
			writer.Begin(StringTable.Get(1990483638));
			// The style is required: null is reported as missing and nothing is written. A value
			// of 3 is written as "3", while 2 is left out.
			int? style = GetStyle();
			if (!style.HasValue)
			{
				writer.ReportMissing();
			}
			if (style.HasValue && style != 2)
			{
				writer.WriteValue(style.ToString());
			}
			writer.Begin(StringTable.Get(1990506046));
			// The subobject is required and, when present, writes itself with the same writer, so
			// its output nests inside this element's Begin and End.
			ModeElement subobject = GetSubobject();
			if (subobject == null)
			{
				writer.ReportMissing();
			}
			if (subobject != null)
			{
				subobject.WriteTo(writer);
			}
			writer.Begin(StringTable.Get(1990517117));
			// Six values are expected; a list of four triggers ReportCountMismatch(6, 4) but the
			// walk still covers all four entries, so a mismatch does not stop the write.
			IList<double> list = GetValues();
			if (list != null)
			{
				int count = list.Count;
				if (count != 6)
				{
					writer.ReportCountMismatch(6, count);
				}
				try
				{
					Values.SetWriter(GetWriter());
					for (int i = 0; i < count; i++)
					{
						_ = list[i];
					}
				}
				finally
				{
					Values.SetWriter(null);
				}
			}
			writer.Begin(StringTable.Get(1990482679));
			// The child block is optional: a null child is not reported and simply writes nothing.
			ElementBlock child = GetChild();
			if (child != null)
			{
				child.WriteTo(writer);
			}
		}
		catch (Exception ex)
		{
			writer.ReportError(this, ex);
		}
		finally
		{
			SetWriter(null);
			writer.End(this);
		}
	}

	public int? GetStyle()
	{
		return GetIntValue(StringTable.Get(1990483638));
	}

	public void SetStyle(int? value)
	{
		SetIntValue(StringTable.Get(1990483638), value);
	}

	/// <summary>
	/// Base state is reset before the three cached fields are dropped.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		Subobject = null;
		Values = null;
		Child = null;
	}
}
