/*
 * Holds element classes for a document object model, two script operators, a hit tester that never
 * hits and a keyed cache record. Each element class follows the same cycle: constructors validate
 * a parsed atom or attach another element's source, a key list and a per-key flag lookup describe
 * the dictionary entries, and a write method walks those entries through an ElementWriter. Every
 * write pass brackets its work between writer.Visit(this) and writer.Leave(this), and holds the
 * writer on the element only for that pass. Reset drops the cached child fields after base state
 * is cleared. The operators pop operands from an EvalContext and push one result or a failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class MatrixElement2 : Element
{
	#region Protected Members
	/// <summary>
	/// Cached child objects for this element; Reset sets all four back to null after the base
	/// reset.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected NamedValueElement3 Entry;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected Element Target;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected ArrayStyleElement Style;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Values;
	#endregion // Protected Members

	#region Constructors and Destructor
	public MatrixElement2() : base()
	{
	}

	/// <summary>
	/// Runs the parameterless constructor first, then throws ArgumentException if IsValid rejects
	/// the atom in this context.
	/// </summary>
	public MatrixElement2(Atom atom, ParseContext context) : this()
	{
		if (!IsValid(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public MatrixElement2(ParseContext context) : this()
	{
		if (!IsValid(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// InitMode.None leaves the inline state as the base constructor set it; Inline and Reference
	/// force it on or off before the source's data is attached.
	/// </summary>
	public MatrixElement2(Element source, InitMode mode = InitMode.None) : this()
	{
		if (mode == InitMode.Inline)
		{
			SetInline(true);
		}
		if (mode == InitMode.Reference)
		{
			SetInline(false);
		}
		Attach(source.GetSource());
	}
	#endregion // Constructors and Destructor

	#region Implementation
	/// <summary>
	/// Base validation must pass first; &amp;&amp; short-circuits, so the dictionary check on the
	/// atom only runs for an atom the base accepts.
	/// </summary>
	public override bool IsValid(Atom atom, ParseContext context)
	{
		return base.IsValid(atom, context) && GetAtom() is AtomDictionary;
	}

	/// <summary>
	/// Base keys are added first, then this class's two keys are appended in a fixed order.
	/// </summary>
	internal override void AddKeys(List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string[] { StringTable.Get(1990503333), StringTable.Get(1990484879) });
	}

	/// <summary>
	/// A nonzero base result always wins. Otherwise the key's length, and sometimes its first
	/// character, filters candidates before any full string compare. A null key or an unmatched key
	/// returns 0. Example: "M" has length 1 and first character 'M', so it maps to Required without
	/// a table lookup, while a three-character key matches no case and gives 0.
	/// </summary>
	public override ElementFlags LookupFlags(string key)
	{
		ElementFlags flags;
		flags = base.LookupFlags(key);
		if (flags != 0)
		{
			return flags;
		}
		if (key != null)
		{
			switch (key.Length)
			{
				case 4:
					// The first-character test skips the table lookup and full compare for most
					// four-character keys.
					if (key[0] == 'D' && key == StringTable.Get(1990484894))
					{
						flags = ElementFlags.Structural;
					}
					else if (key[0] == 'T' && key == StringTable.Get(1990524616))
					{
						flags = ElementFlags.Required;
					}
					break;

				// Single-letter keys M, N, O and V are decided by character alone, with no string
				// table lookup.
				case 1:
					switch (key[0])
					{
						case 'M':
						case 'N':
						case 'O':
						case 'V':
							flags = ElementFlags.Required;
							break;
					}
					break;

				case 8:
					if (key == StringTable.Get(1990484879))
					{
						flags = ElementFlags.Structural;
					}
					break;

				case 2:
					if (key == StringTable.Get(1990484897))
					{
						flags = ElementFlags.Structural;
					}
					break;
			}
		}
		return flags;
	}

	/// <summary>
	/// Writes the element entry by entry. Each writer.Visit(string) marks the key whose value
	/// follows. If writer.Visit(this) returns false, nothing is written, but the finally block
	/// still runs, so Leave is called on every path.
	/// </summary>
	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.Visit(this))
			{
				return;
			}
			base.WriteTo(writer);
			// Keeps the active writer on the element for this pass so GetWriter calls below can
			// reach it. The finally block clears it.
			SetWriter(writer);
			writer.Visit(StringTable.Get(1990524616));
			string name;
			name = GetName();
			// The name is written only when it is non-null and differs from one fixed table
			// string.
			if (!(name == StringTable.Get(1990484906)) && name != null)
			{
				writer.WriteValue(name);
			}
			writer.Visit(StringTable.Get(1990503333));
			// A missing title is reported to the writer, but no value is written for it.
			if (GetTitle() == null)
			{
				writer.ReportMissing();
			}
			writer.Visit(StringTable.Get(1990484879));
			NamedValueElement3 entry;
			entry = GetEntry();
			if (entry != null)
			{
				// An entry object with no reference is noted as unreferenced before it is written.
				if (entry.GetReference() == null && GetWriter() != null)
				{
					GetWriter().NoteUnreferenced();
				}
				entry.WriteTo(writer);
			}
			writer.Visit(StringTable.Get(1990484894));
			Element target;
			target = GetTarget();
			if (target != null)
			{
				target.WriteTo(writer);
			}
			writer.Visit(StringTable.Get(1990484897));
			ArrayStyleElement style;
			style = GetStyle();
			if (style != null)
			{
				style.Write(writer);
			}
			writer.Visit(StringTable.Get(1990499519));
			System.Nullable<double> scale;
			scale = GetScale();
			// Scale is written only when it is present and negative, or present and above 1.
			// Example: 1.5 is written as "1.5", while 0.5, 1 and null write nothing.
			if (scale.GetValueOrDefault() < default(double) && scale.HasValue)
			{
				writer.WriteValue(scale.ToString());
			}
			if (scale.GetValueOrDefault() > 1 && scale.HasValue)
			{
				writer.WriteValue(scale.ToString());
			}
			writer.Visit(StringTable.Get(1990497220));
			GetVisible();
			writer.Visit(StringTable.Get(1990524359));
			System.Collections.Generic.IList<double> values;
			int count;
			values = GetValues();
			if (values != null)
			{
				count = values.Count;
				// Twelve values are expected. Any other count is reported with the expected and
				// actual numbers, and processing continues.
				if (count != 12)
				{
					writer.ReportCountMismatch(12, count);
				}
				try
				{
					// The Values helper holds the writer only inside this try, and the finally
					// block clears it even if reading a value throws.
					Values.SetWriter(GetWriter());
					for (int index = 0; index < count; index++)
					{
						double value;
						value = values[index];
					}
				}
				finally
				{
					Values.SetWriter(null);
				}
			}
			return;
		}
		catch (Exception exception)
		{
			// Any exception in the pass becomes an error report on the writer and is not rethrown.
			writer.ReportError(this, exception);
			return;
		}
		finally
		{
			// Runs on every exit path, including an early return from Visit, so the writer is
			// detached before Leave closes this element.
			SetWriter(null);
			writer.Leave(this);
		}
	}

	/// <summary>
	/// Name goes through the name-entry helpers, Title through the text helpers, Scale through the
	/// number helpers and Visible through the nullable bool helpers, each keyed by one table
	/// string.
	/// </summary>
	public string GetName()
	{
		return GetNameEntry(StringTable.Get(1990524616));
	}

	public void SetName(string value)
	{
		SetNameEntry(StringTable.Get(1990524616), value);
	}

	public string GetTitle()
	{
		return GetTextEntry(StringTable.Get(1990503333));
	}

	public void SetTitle(string value)
	{
		SetTextEntry(StringTable.Get(1990503333), value);
	}

	public System.Nullable<double> GetScale()
	{
		return GetNumberEntry(StringTable.Get(1990499519));
	}

	public void SetScale(System.Nullable<double> value)
	{
		SetNumberEntry(StringTable.Get(1990499519), value);
	}

	public System.Nullable<bool> GetVisible()
	{
		return GetBoolEntry(StringTable.Get(1990497220));
	}

	public void SetVisible(System.Nullable<bool> value)
	{
		SetBoolEntry(StringTable.Get(1990497220), value);
	}

	/// <summary>
	/// The base reset runs first, then the four cached children are dropped.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		Entry = null;
		Target = null;
		Style = null;
		Values = null;
	}
	#endregion // Implementation

	// Nested Types
	private static class PageDescriptors
	{
		#region Public Members
		public static Element.ElementDefault Descriptor;
		#endregion // Public Members
	}
}

internal partial class FontElement : Annotation
{
	#region Protected Members
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected BooleanChildElement Layout;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected Element Anchor;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected Annotation Child;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected ElementWithChild Extent;
	#endregion // Protected Members

	#region Constructors and Destructor
	/// <summary>
	/// The inline state is set on by default here, so with InitMode.None an instance made from
	/// another element stays inline.
	/// </summary>
	public FontElement() : base()
	{
		SetInline(true);
	}

	public FontElement(Atom atom, ParseContext context) : this()
	{
		if (!IsValid(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public FontElement(ParseContext context) : this()
	{
		if (!IsValid(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// Only InitMode.Reference turns the inline state off for this class.
	/// </summary>
	public FontElement(Element source, InitMode mode = InitMode.None) : this()
	{
		if (mode == InitMode.Inline)
		{
			SetInline(true);
		}
		if (mode == InitMode.Reference)
		{
			SetInline(false);
		}
		Attach(source.GetSource());
	}
	#endregion // Constructors and Destructor

	#region Implementation
	/// <summary>
	/// Base property names come first, then two names are appended.
	/// </summary>
	internal override void CollectPropertyNames(List<string> keys)
	{
		base.CollectPropertyNames(keys);
		keys.AddRange(new string[] { StringTable.Get(1990499613), StringTable.Get(1990477977) });
	}

	/// <summary>
	/// A nonzero base code wins. Two-character keys are split by first character, 'I' or 'R', and
	/// each other length is compared against at most one table string. Example: a two-character key
	/// starting with 'R' is checked against two strings, giving Optional or Deprecated, and any
	/// other first letter gives 0. A null key also gives 0.
	/// </summary>
	public override ElementFlags GetPropertyCode(string key)
	{
		ElementFlags flags;
		flags = base.GetPropertyCode(key);
		if (flags != 0)
		{
			return flags;
		}
		if (key != null)
		{
			switch (key.Length)
			{
				case 2:
					switch (key[0])
					{
						case 'I':
							if (key == StringTable.Get(1990496586))
							{
								flags = ElementFlags.Deprecated;
							}
							break;

						case 'R':
							if (key == StringTable.Get(1990499368))
							{
								flags = ElementFlags.Optional;
							}
							else if (key == StringTable.Get(1990480218))
							{
								flags = ElementFlags.Deprecated;
							}
							break;
					}
					break;

				case 7:
					if (key == StringTable.Get(1990499613))
					{
						flags = ElementFlags.Structural;
					}
					break;

				case 1:
					if (key == StringTable.Get(1990515627))
					{
						flags = ElementFlags.Inheritable;
					}
					break;

				case 5:
					if (key == StringTable.Get(1990499829))
					{
						flags = ElementFlags.Indirect;
					}
					break;

				case 12:
					if (key == StringTable.Get(1990497465))
					{
						flags = ElementFlags.Optional;
					}
					break;

				case 3:
					if (key == StringTable.Get(1990477977))
					{
						flags = ElementFlags.Optional;
					}
					break;

				case 4:
					if (key == StringTable.Get(1990477987))
					{
						flags = ElementFlags.Optional;
					}
					break;

				case 6:
					if (key == StringTable.Get(1990480810))
					{
						flags = ElementFlags.Extended;
					}
					break;
			}
		}
		return flags;
	}

	/// <summary>
	/// Follows the same Visit, SetWriter and Leave bracketing as the other write methods, including
	/// reporting instead of rethrowing exceptions.
	/// </summary>
	public override void Serialize(ElementWriter writer)
	{
		try
		{
			if (!writer.Visit(this))
			{
				return;
			}
			base.Serialize(writer);
			SetWriter(writer);
			writer.Visit(StringTable.Get(1990499613));
			// A missing kind is reported, but no kind value is written here.
			if (GetKind() == null)
			{
				writer.ReportMissing();
			}
			writer.Visit(StringTable.Get(1990515627));
			GetKind2();
			writer.Visit(StringTable.Get(1990499829));
			BooleanChildElement layout;
			layout = GetLayout();
			if (layout != null)
			{
				// A layout child without a reference is noted as unreferenced before it serializes
				// itself.
				if (layout.GetReference() == null && GetWriter() != null)
				{
					GetWriter().NoteUnreferenced();
				}
				layout.Serialize(writer);
			}
			writer.Visit(StringTable.Get(1990499368));
			Element anchor;
			anchor = GetAnchor();
			if (anchor != null)
			{
				anchor.WriteTo(writer);
			}
			writer.Visit(StringTable.Get(1990497465));
			GetLabel();
			writer.Visit(StringTable.Get(1990477977));
			Annotation child;
			child = GetChild();
			if (child != null)
			{
				// Uses the same unreferenced check as the layout child, applied to the nested
				// annotation.
				if (child.GetReference() == null && GetWriter() != null)
				{
					GetWriter().NoteUnreferenced();
				}
				child.Serialize(writer);
			}
			writer.Visit(StringTable.Get(1990477987));
			GetCode();
			writer.Visit(StringTable.Get(1990480218));
			string note;
			note = GetNote();
			// The note is written only if it is non-null and matches neither of two fixed table
			// strings.
			if (!(note == StringTable.Get(1990515619)) && !(note == StringTable.Get(1990524500)) && note != null)
			{
				writer.WriteValue(note);
			}
			writer.Visit(StringTable.Get(1990480810));
			ElementWithChild extent;
			extent = GetExtent();
			if (extent != null)
			{
				extent.WriteTo(writer);
			}
			return;
		}
		catch (Exception exception)
		{
			writer.ReportError(this, exception);
			return;
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public string GetKind2()
	{
		return GetTextEntry(StringTable.Get(1990515627));
	}

	public void SetKind2(string value)
	{
		SetTextEntry(StringTable.Get(1990515627), value);
	}

	public string GetLabel()
	{
		return GetTextEntry(StringTable.Get(1990497465));
	}

	public void SetLabel(string value)
	{
		SetTextEntry(StringTable.Get(1990497465), value);
	}

	public string GetCode()
	{
		return GetTextEntry(StringTable.Get(1990477987));
	}

	public void SetCode(string value)
	{
		SetTextEntry(StringTable.Get(1990477987), value);
	}

	public string GetNote()
	{
		return GetNameEntry(StringTable.Get(1990480218));
	}

	public void SetNote(string value)
	{
		SetNameEntry(StringTable.Get(1990480218), value);
	}

	/// <summary>
	/// Virtual, so subclasses can redirect the text accessors to another entry or storage.
	/// </summary>
	public virtual string GetText()
	{
		return GetNameEntry(StringTable.Get(1990496586));
	}

	public virtual void SetText(string value)
	{
		SetNameEntry(StringTable.Get(1990496586), value);
	}

	/// <summary>
	/// Clears the four cached children after base state is reset.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		Layout = null;
		Anchor = null;
		Child = null;
		Extent = null;
	}
	#endregion // Implementation

	// Nested Types
	private static class TextDescriptors
	{
		#region Public Members
		public static Element.ElementDefault Descriptor;
		#endregion // Public Members
	}
}

internal sealed partial class ActionElement2 : FormField
{
	#region Protected Members
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected Annotation Target;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected Element Parent;
	#endregion // Protected Members

	#region Constructors and Destructor
	public ActionElement2() : base()
	{
	}

	public ActionElement2(Atom atom, ParseContext context) : this()
	{
		if (!IsValid(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public ActionElement2(ParseContext context) : this()
	{
		if (!IsValid(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public ActionElement2(Element source, InitMode mode = InitMode.None) : this()
	{
		if (mode == InitMode.Inline)
		{
			SetInline(true);
		}
		if (mode == InitMode.Reference)
		{
			SetInline(false);
		}
		Attach(source.GetSource());
	}
	#endregion // Constructors and Destructor

	#region Implementation
	/// <summary>
	/// Appends three required keys after the base keys.
	/// </summary>
	internal override void AddKeys(List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string[] { StringTable.Get(1990524646), StringTable.Get(1990481291), StringTable.Get(1990497220) });
	}

	/// <summary>
	/// Each of the three keys maps to Required. Any other key, and null, gives 0 unless the base
	/// returned a nonzero code.
	/// </summary>
	public override ElementFlags GetNodeType(string key)
	{
		ElementFlags flags;
		flags = base.GetNodeType(key);
		if (flags != 0)
		{
			return flags;
		}
		if (key == StringTable.Get(1990524646))
		{
			flags = ElementFlags.Required;
		}
		else if (key == StringTable.Get(1990481291))
		{
			flags = ElementFlags.Required;
		}
		else if (key == StringTable.Get(1990497220))
		{
			flags = ElementFlags.Required;
		}
		return flags;
	}

	/// <summary>
	/// Kind and target are both reported when missing. Kind is written only when it differs from
	/// one default string, and the target serializes itself when present.
	/// </summary>
	public override void Write(ElementWriter writer)
	{
		try
		{
			if (!writer.Visit(this))
			{
				return;
			}
			base.Write(writer);
			SetWriter(writer);
			writer.Visit(StringTable.Get(1990524646));
			string kind;
			kind = GetKind();
			if (kind == null)
			{
				writer.ReportMissing();
			}
			if (!(kind == StringTable.Get(1990499912)) && kind != null)
			{
				writer.WriteValue(kind);
			}
			writer.Visit(StringTable.Get(1990481291));
			Annotation target;
			target = GetTarget();
			if (target == null)
			{
				writer.ReportMissing();
			}
			if (target != null)
			{
				target.Serialize(writer);
			}
			writer.Visit(StringTable.Get(1990497220));
			Element parent;
			parent = GetParent();
			// When the parent's atom is a NameAtom, its text is written unless it is null or one
			// of five fixed strings. The parent is then written in full whatever its atom type.
			if (parent != null && parent.GetAtom() is NameAtom)
			{
				string text;
				text = ((NameAtom)parent.GetAtom()).Text;
				if (!(text == StringTable.Get(1990499796)) && !(text == StringTable.Get(1990515611)) && !(text == StringTable.Get(1990503333)) && !(text == StringTable.Get(1990499619)) && !(text == StringTable.Get(1990499597)) && text != null)
				{
					writer.WriteValue(text);
				}
			}
			if (parent != null)
			{
				parent.WriteTo(writer);
			}
			return;
		}
		catch (Exception exception)
		{
			writer.ReportError(this, exception);
			return;
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	/// <summary>
	/// Base reset first, then both cached children are cleared.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		Target = null;
		Parent = null;
	}
	#endregion // Implementation

	// Nested Types
	private static class ActionDescriptors
	{
		#region Public Members
		public static Element.ElementDefault Descriptor;
		#endregion // Public Members
	}
}

internal sealed partial class ColorSpaceElement2 : Element
{
	#region Protected Members
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected Element First;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	protected Element Second;
	#endregion // Protected Members

	#region Constructors and Destructor
	public ColorSpaceElement2() : base()
	{
	}

	public ColorSpaceElement2(Atom atom, ParseContext context) : this()
	{
		if (!IsValid(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public ColorSpaceElement2(ParseContext context) : this()
	{
		if (!IsValid(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public ColorSpaceElement2(Element source, InitMode mode = InitMode.None) : this()
	{
		if (mode == InitMode.Inline)
		{
			SetInline(true);
		}
		if (mode == InitMode.Reference)
		{
			SetInline(false);
		}
		Attach(source.GetSource());
	}
	#endregion // Constructors and Destructor

	#region Implementation
	/// <summary>
	/// Same rule as the other dictionary elements: base validation, then the atom must be an
	/// AtomDictionary.
	/// </summary>
	public override bool IsValid(Atom atom, ParseContext context)
	{
		return base.IsValid(atom, context) && GetAtom() is AtomDictionary;
	}

	internal override void AddKeys(List<string> keys)
	{
		base.AddKeys(keys);
		keys.AddRange(new string[] { StringTable.Get(1990475285), StringTable.Get(1990484894) });
	}

	/// <summary>
	/// Flags for some keys depend on the element's current entries. The mode key is Required, plus
	/// Default when the mode equals one table string. The tag key starts as Optional and then
	/// depends on the tag value. Example: a null tag gives Optional|Default, one of the two listed
	/// tags gives Optional|Default, one of the four other listed tags gives Restricted alone, and
	/// any other tag stays Optional.
	/// </summary>
	public override ElementFlags LookupFlags(string key)
	{
		ElementFlags flags;
		flags = base.LookupFlags(key);
		if (flags != 0)
		{
			return flags;
		}
		if (key == StringTable.Get(1990524616))
		{
			flags = ElementFlags.Required;
		}
		else if (key == StringTable.Get(1990475285))
		{
			flags = ElementFlags.Required;
			if (GetMode() == StringTable.Get(1990477551))
			{
				flags |= ElementFlags.Default;
			}
		}
		else if (key == StringTable.Get(1990485523))
		{
			flags = ElementFlags.Required;
		}
		else if (key == StringTable.Get(1990484894))
		{
			flags = ElementFlags.Required;
		}
		else if (key == StringTable.Get(1990475587))
		{
			flags = ElementFlags.Optional;
			string tag;
			tag = GetTag();
			if (tag == null || tag == StringTable.Get(1990487172) || tag == StringTable.Get(1990475712))
			{
				flags |= ElementFlags.Default;
			}
			if (tag == StringTable.Get(1990487172) || tag == StringTable.Get(1990475712))
			{
				flags = ElementFlags.Optional | ElementFlags.Default;
			}
			else if (tag == StringTable.Get(1990475723) || tag == StringTable.Get(1990475736) || tag == StringTable.Get(1990475757) || tag == StringTable.Get(1990475762))
			{
				flags = ElementFlags.Restricted;
			}
		}
		return flags;
	}

	/// <summary>
	/// Name, mode and tag are written only when they are non-null and not one of their listed
	/// default strings. A missing mode is also reported.
	/// </summary>
	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.Visit(this))
			{
				return;
			}
			base.WriteTo(writer);
			SetWriter(writer);
			writer.Visit(StringTable.Get(1990524616));
			string name;
			name = GetName();
			if (!(name == StringTable.Get(1990482697)) && name != null)
			{
				writer.WriteValue(name);
			}
			writer.Visit(StringTable.Get(1990475285));
			string mode;
			mode = GetMode();
			if (mode == null)
			{
				writer.ReportMissing();
			}
			if (!(mode == StringTable.Get(1990477530)) && !(mode == StringTable.Get(1990477551)) && !(mode == StringTable.Get(1990475299)) && mode != null)
			{
				writer.WriteValue(mode);
			}
			writer.Visit(StringTable.Get(1990485523));
			Element first;
			first = GetFirst();
			// The first child is written inline through its own WriteTo.
			if (first != null)
			{
				first.WriteTo(writer);
			}
			writer.Visit(StringTable.Get(1990484894));
			Element second;
			second = GetSecond();
			// The second child is not written inline. Only its reference is registered, and only
			// while a writer is attached.
			if (second != null && GetWriter() != null)
			{
				GetWriter().AddReference(second.GetReference());
			}
			writer.Visit(StringTable.Get(1990475587));
			string tag;
			tag = GetTag();
			if (!(tag == StringTable.Get(1990487172)) && !(tag == StringTable.Get(1990475712)) && !(tag == StringTable.Get(1990475723)) && !(tag == StringTable.Get(1990475736)) && !(tag == StringTable.Get(1990475757)) && !(tag == StringTable.Get(1990475762)) && tag != null)
			{
				writer.WriteValue(tag);
			}
			return;
		}
		catch (Exception exception)
		{
			writer.ReportError(this, exception);
			return;
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public string GetName()
	{
		return GetNameEntry(StringTable.Get(1990524616));
	}

	public void SetName(string value)
	{
		SetNameEntry(StringTable.Get(1990524616), value);
	}

	public string GetMode()
	{
		return GetNameEntry(StringTable.Get(1990475285));
	}

	public void SetMode(string value)
	{
		SetNameEntry(StringTable.Get(1990475285), value);
	}

	/// <summary>
	/// The element type is chosen from the mode, but only when the context resolves the atom to a
	/// dictionary. Two mode strings both map to CollectionElement. An unlisted mode, or an atom
	/// that does not resolve to a dictionary, gives a plain NameElement.
	/// </summary>
	private NameElement CreateNameElement(Atom atom, ParseContext context, object state)
	{
		if (context.Resolve(atom) is AtomDictionary)
		{
			string mode;
			mode = GetMode();
			if (mode == StringTable.Get(1990477530))
			{
				return new LevelRecord(atom, context);
			}
			if (mode == StringTable.Get(1990477551) || mode == StringTable.Get(1990477552))
			{
				return new CollectionElement(atom, context);
			}
			if (mode == StringTable.Get(1990475299))
			{
				return new StringListElement2(atom, context);
			}
		}
		return new NameElement(atom, context);
	}

	public string GetTag()
	{
		return GetNameEntry(StringTable.Get(1990475587));
	}

	public void SetTag(string value)
	{
		SetNameEntry(StringTable.Get(1990475587), value);
	}

	/// <summary>
	/// Base reset first, then both cached children are cleared.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		First = null;
		Second = null;
	}
	#endregion // Implementation
}

internal sealed class AddOperator : OperatorBase
{
	#region Implementation
	/// <summary>
	/// Returns the operator's display text from the string table.
	/// </summary>
	public override string ToString()
	{
		return StringTable.Get(1990521555);
	}

	[SpecialName]
	public override OperatorKind OperatorCode()
	{
		return OperatorKind.Add2;
	}

	/// <summary>
	/// Pops two operands, and a pop error is passed to Fail unchanged. If either operand is a
	/// string literal, the string forms of both are joined in left-right order. Otherwise their
	/// double values are added. Example: 2 and 3 push 5, while "a" and 2 push "a" followed by the
	/// text of 2 in the context's format.
	/// </summary>
	public override ScriptValue Evaluate(EvalContext context)
	{
		ScriptValue.ConstantExpression left, right;
		ScriptValue error;
		error = context.PopOperands(out left, out right, StringTable.Get(1990521574));
		if (error != null)
		{
			return context.Fail(error);
		}
		if (left is ScriptValue.StringLiteral || right is ScriptValue.StringLiteral)
		{
			return context.Push(left.AsString(context.GetFormat()) + right.AsString(context.GetFormat()));
		}
		return context.Push(left.AsDouble(context.GetFormat()) + right.AsDouble(context.GetFormat()));
	}
	#endregion // Implementation
}

/// <summary>
/// A hit tester that never hits: it builds no shape, and both Contains overloads return false for
/// any point or operand.
/// </summary>
internal sealed class NullOperator : GeometryHitTester
{
	#region Public Members
	public OperandContext Context;

	public ImageSource Options;
	#endregion // Public Members

	#region Constructors and Destructor
	public NullOperator() : base()
	{
	}
	#endregion // Constructors and Destructor

	#region Implementation
	[SpecialName]
	public override AtomKind OperatorCode()
	{
		return AtomKind.InputOnly;
	}

	public override Operand2 CreateHitShape(EvalContext context, ushort index, Matrix2 matrix)
	{
		return null;
	}

	public override bool Contains(EvalContext context, ushort index, double x, double y)
	{
		return false;
	}

	public override bool Contains(EvalContext context, ushort index, Operand2 operand)
	{
		return false;
	}
	#endregion // Implementation
}

internal sealed class ReferenceOperator : OperatorBase
{
	#region Implementation
	public override string ToString()
	{
		return StringTable.Get(1990512832);
	}

	[SpecialName]
	public override OperatorKind OperatorCode()
	{
		return OperatorKind.Delete2;
	}

	/// <summary>
	/// Pops a name. A name without ':' goes through LookupName: an unfound name is pushed back as a
	/// name value, a non-object result pushes true, and an object pushes the property named by the
	/// text after the last delimiter. If the delimiter is absent, LastIndexOf gives -1 and the
	/// whole name is used. A name with ':' is looked up by its prefix, and "a:b:c" has separator 3,
	/// so property "c" is read from the found object.
	/// </summary>
	public override ScriptValue Evaluate(EvalContext context)
	{
		ScriptValue error;
		string name;
		error = context.PopName(out name);
		if (error != null)
		{
			return context.Fail(error);
		}
		ScriptValue.JsObject owner;
		int separator;
		separator = name.LastIndexOf(':');
		ScriptValue found;
		if (separator < 0)
		{
			char delimiter;
			error = context.LookupName(name, out found, out delimiter);
			if (error != null)
			{
				return context.Fail(error);
			}
			if (found == null)
			{
				return context.Push(context.MakeName(name));
			}
			owner = found as ScriptValue.JsObject;
			if (owner == null)
			{
				return context.Push(true);
			}
			return context.Push(owner.GetProperty(name.Substring(name.LastIndexOf(delimiter) + 1)));
		}
		error = context.LookupPrefixed(name, separator, out found);
		if (error != null)
		{
			return context.Fail(error);
		}
		owner = found as ScriptValue.JsObject;
		if (owner == null)
		{
			return context.Push(true);
		}
		return context.Push(owner.GetProperty(name.Substring(separator + 1)));
	}
	#endregion // Implementation
}

/// <summary>
/// Pairs a resolved item with the cache base's matrix, flags and callbacks, and builds cache keys
/// from it.
/// </summary>
internal sealed class TypedRecord<TBuilder, TValue> : ElementCache
	where TBuilder : Codecs.Builder<TBuilder, TValue>, new()
{
	#region Private Members
	private ResolvedItem<TBuilder, TValue> item;
	#endregion // Private Members

	#region Constructors and Destructor
	public TypedRecord(ResolvedItem<TBuilder, TValue> resolvedItem, Matrix2 matrix, uint flags, CallbackHelpers callbacks) : base(matrix, flags, callbacks)
	{
		// Stored as given; GetCache returns this same reference.
		item = resolvedItem;
	}
	#endregion // Constructors and Destructor

	#region Implementation
	public ResolvedItem<TBuilder, TValue> GetCache()
	{
		return item;
	}

	public string BuildKey(CachedResource resource)
	{
		// Intent, scale and kind are overwritten on every call before ComposeKey runs, so the
		// record's state reflects the last resource passed.
		SetIntent(resource.GetRenderingIntent());
		Scale = resource.Ratio;
		Kind = item.GetSecondaryType().TypeCode;
		return ComposeKey();
	}
	#endregion // Implementation
}
