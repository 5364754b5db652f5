/*
 * Represents a dictionary-backed element whose keys are read and written through the base class's
 * typed value helpers. LookupFlags classifies them, and WriteTo emits them in a fixed order after
 * the base output. The protected fields hold child elements. WriteTo attaches the current writer
 * to the array children only while walking them, and Reset clears all of those fields. The
 * parameterless constructor marks the element indirect, and the other constructors chain to it.
 * The parse constructors throw ArgumentException when CanAccept rejects the input. WriteTo never
 * lets an exception escape: errors go to ReportError, and End is called in every path.
 */
using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.Globalization; using System.Diagnostics; using System.Threading; using WebAlvetor.IG.Atoms; using WebAlvetor.IG.Atomics; using WebAlvetor.IG.Cartesian; using WebAlvetor.IG.Elements; internal sealed partial class DocumentElement : WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// The static field is shared by all DocumentElement instances and starts null until something
	/// assigns it.
	/// </summary>
	static class SchemaCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault Descriptor;
	}

/// <summary>
/// The twelve child fields below are set back to default by Reset. The array fields ColumnWidths,
/// Headers, Items, Sections, Entries and Cells get a writer only for the duration of their loop in
/// WriteTo.
/// </summary>
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> ColumnWidths;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> Headers;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AnchorElement Margin;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected PageElement2 Shading;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected BackgroundElement Background;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayStyleElement Footer;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ValueElement Frame;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<ColorSpaceElement3> Items;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<MatrixElement2> Sections;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<LinkTarget> Entries;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ActionsElement Options;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<WrapperElement> Cells;
	/// <summary>
	/// Every other constructor chains here, so an element starts indirect unless InitMode.Direct
	/// later clears the flag.
	/// </summary>
	public DocumentElement()
	{
	SetIndirect(true);
	}
	/// <summary>
	/// The dictionary check in CanAccept runs before the constructor returns, so an unaccepted atom
	/// never yields an instance.
	/// </summary>
	public DocumentElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
	{
		if(!CanAccept(atom,context))
		throw new System.ArgumentException(StringTable.Get(1990498551));
	}
	public DocumentElement(ParseContext context) : this()
	{
		if(!CanAccept(context))
		throw new System.ArgumentException(StringTable.Get(1990500139));
	}
	/// <summary>
	/// InitMode.Default keeps the indirect flag set by this(). Indirect and Direct set it
	/// explicitly before the source element's content is taken over through SetContent.
	/// </summary>
	public DocumentElement(WebAlvetor.IG.Elements.Element element,InitMode mode=InitMode.Default) : this()
	{
		if(mode==InitMode.Indirect)
		SetIndirect(true);
		if(mode==InitMode.Direct)
		SetIndirect(false);
		SetContent(element.GetContent());
	}
	/// <summary>
	/// The &amp;&amp; stops before GetAtom when the base check fails. When it passes, the atom must
	/// also be an AtomDictionary.
	/// </summary>
	public override bool CanAccept(WebAlvetor.IG.Atoms.Atom atom,ParseContext context)
	{
		return base.CanAccept(atom,context) && GetAtom() is AtomDictionary;
	}
	/// <summary>
	/// Appends three keys after the base keys. These are the same table entries that LookupFlags
	/// reports as Standard.
	/// </summary>
	internal override void AddTokens(System.Collections.Generic.List<string> keys)
	{
		base.AddTokens(keys);
		keys.AddRange(new string[]{StringTable.Get(1990484628),StringTable.Get(1990484637),StringTable.Get(1990484647)});
	}
	/// <summary>
	/// Flags from the base class take precedence when they are not None. Otherwise the key is
	/// dispatched on its length, and two-character keys also on their first letter, so only one or
	/// two table entries are ever compared. A null key or an unmatched key returns None.
	/// </summary>
	public override ElementFlags LookupFlags(string key)
	{
		ElementFlags result=base.LookupFlags(key);
		if(result!=ElementFlags.None)
		{
			return result;
		}
		if(key!=null)
		{
			switch(key.Length)
			{
			// For example, a two-character key starting with 'N' is compared against two entries,
			// and both matches give Advanced. A key starting with any letter not listed breaks out
			// and ends as None.
			case 2:
				switch(key[0])
				{
				case 'X':
					if(key==StringTable.Get(1990484628))
					return ElementFlags.Standard;
					break;
				case 'I':
					if(key==StringTable.Get(1990484661))
					return ElementFlags.Standard;
					break;
				case 'C':
					if(key==StringTable.Get(1990484670))
					return ElementFlags.Standard;
					break;
				case 'B':
					if(key==StringTable.Get(1990499386))
					return ElementFlags.Standard;
					break;
				case 'R':
					if(key==StringTable.Get(1990484897))
					return ElementFlags.Advanced;
					break;
				case 'L':
					if(key==StringTable.Get(1990484679))
					return ElementFlags.Advanced;
					break;
				case 'S':
					if(key==StringTable.Get(1990484680))
					return ElementFlags.Advanced;
					break;
				case 'N':
					if(key==StringTable.Get(1990484689))
					return ElementFlags.Advanced;
					if(key==StringTable.Get(1990484698))
					return ElementFlags.Advanced;
					break;
				case 'M':
					if(key==StringTable.Get(1990484707))
					return ElementFlags.Standard;
					if(key==StringTable.Get(1990484724))
					return ElementFlags.Specialized;
					break;
				}
				break;
			// Single-character keys are decided by the letter alone. 'P' and 'O' give Standard
			// without consulting the string table.
			case 1:
				switch(key[0])
				{
				case 'P':
					return ElementFlags.Standard;
				case 'O':
					return ElementFlags.Standard;
				}
				break;
			case 4:
				if(key==StringTable.Get(1990524616))
				return ElementFlags.Standard;
				break;
			case 3:
				if(key==StringTable.Get(1990484637))
				return ElementFlags.Standard;
				break;
			case 7:
				if(key==StringTable.Get(1990484647))
				return ElementFlags.Standard;
				break;
			case 8:
				if(key==StringTable.Get(1990484733))
				return ElementFlags.Specialized;
				break;
			case 6:
				if(key==StringTable.Get(1990484236))
				return ElementFlags.Specialized;
				break;
			}
		}
		return ElementFlags.None;
	}
	/// <summary>
	/// If writer.Begin(this) returns false, nothing further is written, but the finally block still
	/// clears the writer and calls End. Keys follow the base output in a fixed order, so the
	/// emitted order changes if these blocks are moved.
	/// </summary>
	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if(!writer.Begin(this))
			{
				return;
			}
			base.WriteTo(writer);
			SetWriter(writer);
			writer.Begin(StringTable.Get(1990524616));
			{
				string caption=GetCaption();
				// The caption is written only when it is non-null and differs from one specific
				// table entry.
				if((caption!=StringTable.Get(1990484241)&&caption!=null))
				writer.WriteValue(caption);
			}
			writer.Begin(StringTable.Get(1990484628));
			// A missing alias is reported to the writer instead of thrown, and writing continues
			// with the next key.
			if(GetAlias()==null)
			{
				writer.ReportMissingValue();
			}
			writer.Begin(StringTable.Get(1990484661));
			GetCode();
			writer.Begin(StringTable.Get(1990484637));
			{
		System.Collections.Generic.IList<double> columnWidths=GetColumnWidths();
		if(columnWidths!=null)
		{
	int count=columnWidths.Count;
	// Twelve column widths are expected. A list of 10 gives ReportCountMismatch(12,10), and the
	// loop still visits all 10 entries.
	if(count!=12)
	writer.ReportCountMismatch(12,count);
	// The finally detaches the child's writer even when an entry read throws, before the exception
	// reaches the outer catch.
	try
	{
	ColumnWidths.SetWriter(GetWriter());
	int index=0;
	while(index<count)
	{
	_=columnWidths[index];
	++index;
	}
	}
	finally
	{
	ColumnWidths.SetWriter(null);
	}
		}
			}
			writer.Begin(StringTable.Get(1990484647));
			{
		System.Collections.Generic.IList<string> headers=GetHeaders();
		if(headers!=null)
		{
	int count=headers.Count;
	try
	{
	Headers.SetWriter(GetWriter());
	int index=0;
	while(index<count)
	{
	_=headers[index];
	++index;
	}
	}
	finally
	{
	Headers.SetWriter(null);
	}
		}
			}
			writer.Begin(StringTable.Get(1990484670));
			{
				double? scale=GetScale();
				// The lifted comparison is false for a null scale, so only a non-null value below
				// zero reaches WriteValue.
				if(scale<0d)
				writer.WriteValue(scale.ToString());
			}
			writer.Begin(StringTable.Get(1990499619));
			{
		AnchorElement margin=GetMargin();
		if(margin!=null)
		{
	margin.Serialize(writer);
		}
			}
			writer.Begin(StringTable.Get(1990499519));
			{
		PageElement2 shading=GetShading();
		if(shading!=null)
		{
	// When the shading has no reference yet and a writer is attached, the writer assigns one
	// before the shading writes itself. The Options block follows the same rule.
	if(shading.GetReference()==null && GetWriter()!=null)
	GetWriter().AssignReference();
	shading.WriteElement(writer);
		}
			}
			writer.Begin(StringTable.Get(1990499386));
			{
		BackgroundElement background=GetBackground();
		if(background!=null)
		{
	background.WriteTo(writer);
		}
			}
			writer.Begin(StringTable.Get(1990484897));
			{
		ArrayStyleElement footer=GetFooter();
		if(footer!=null)
		{
	footer.Write(writer);
		}
			}
			writer.Begin(StringTable.Get(1990484679));
			{
		ValueElement frame=GetFrame();
		if(frame!=null)
		{
	frame.WriteTo(writer);
		}
			}
			writer.Begin(StringTable.Get(1990484680));
			{
		ArrayElement<ColorSpaceElement3> items=GetItems();
		if(items!=null)
		{
	int count=items.Count;
	try
	{
	Items.SetWriter(GetWriter());
	int index=0;
	while(index<count)
	{
	ColorSpaceElement3 item=items[index];
		// Null entries are skipped silently rather than reported; the same applies to sections,
		// entries and cells.
		if(item!=null)
		item.WriteTo(writer);
	++index;
	}
	}
	finally
	{
	Items.SetWriter(null);
	}
		}
			}
			writer.Begin(StringTable.Get(1990484689));
			{
		ArrayElement<MatrixElement2> sections=GetSections();
		if(sections!=null)
		{
	int count=sections.Count;
	try
	{
	Sections.SetWriter(GetWriter());
	int index=0;
	while(index<count)
	{
	MatrixElement2 section=sections[index];
		if(section!=null)
		section.WriteTo(writer);
	++index;
	}
	}
	finally
	{
	Sections.SetWriter(null);
	}
		}
			}
			writer.Begin(StringTable.Get(1990484698));
			GetVisible();
			writer.Begin(StringTable.Get(1990484707));
			{
				string tag=GetTag();
				// The tag is omitted when it is null or equals either of two table entries.
				if((tag!=StringTable.Get(1990524359)&&tag!=StringTable.Get(1990484513)&&tag!=null))
				writer.WriteValue(tag);
			}
			writer.Begin(StringTable.Get(1990484724));
			{
		ArrayElement<LinkTarget> entries=GetEntries();
		if(entries!=null)
		{
	int count=entries.Count;
	try
	{
	Entries.SetWriter(GetWriter());
	int index=0;
	while(index<count)
	{
	LinkTarget entry=entries[index];
		if(entry!=null)
		entry.Serialize(writer);
	++index;
	}
	}
	finally
	{
	Entries.SetWriter(null);
	}
		}
			}
			writer.Begin(StringTable.Get(1990484733));
			{
		ActionsElement options=GetOptions();
		if(options!=null)
		{
	if(options.GetReference()==null && GetWriter()!=null)
	GetWriter().AssignReference();
	options.WriteTo(writer);
		}
			}
			writer.Begin(StringTable.Get(1990484236));
			{
		ArrayElement<WrapperElement> cells=GetCells();
		if(cells!=null)
		{
	int count=cells.Count;
	try
	{
	Cells.SetWriter(GetWriter());
	int index=0;
	while(index<count)
	{
	WrapperElement cell=cells[index];
		if(cell!=null)
		cell.WriteTo(writer);
	++index;
	}
	}
	finally
	{
	Cells.SetWriter(null);
	}
		}
			}
		}
		catch(System.Exception e)
		{
			// The error is tied to this element, and the exception does not propagate to the
			// caller.
			writer.ReportError(this,e);
		}
		finally
		{
			// Detaching the writer before End leaves the element without a writer after success,
			// an error, or the early return.
			SetWriter(null);
			writer.End(this);
		}
	}
	/// <summary>
	/// Each Get/Set pair maps one key to a base helper. Caption and tag use text values, alias and
	/// code use name values, scale uses a nullable number, and visible uses a nullable bool.
	/// </summary>
	public string GetCaption()
	{
		return GetTextValue(StringTable.Get(1990524616));
	}
	public void SetCaption(string value)
	{
		SetTextValue(StringTable.Get(1990524616),value);
	}
	public string GetAlias()
	{
		return GetNameValue(StringTable.Get(1990484628));
	}
	public void SetAlias(string value)
	{
		SetNameValue(StringTable.Get(1990484628),value);
	}
	public string GetCode()
	{
		return GetNameValue(StringTable.Get(1990484661));
	}
	public void SetCode(string value)
	{
		SetNameValue(StringTable.Get(1990484661),value);
	}
	public double? GetScale()
	{
		return GetNumberValue(StringTable.Get(1990484670));
	}
	public void SetScale(double? value)
	{
		SetNumberValue(StringTable.Get(1990484670),value);
	}
	public bool? GetVisible()
	{
		return GetBoolValue(StringTable.Get(1990484698));
	}
	public void SetVisible(bool? value)
	{
		SetBoolValue(StringTable.Get(1990484698),value);
	}
	public string GetTag()
	{
		return GetTextValue(StringTable.Get(1990484707));
	}
	public void SetTag(string value)
	{
		SetTextValue(StringTable.Get(1990484707),value);
	}
	/// <summary>
	/// The base state is reset first. Then all cached children are dropped, so later use starts
	/// without them.
	/// </summary>
	public override void Reset()
	{
	base.Reset();
	ColumnWidths=default;
	Headers=default;
	Margin=default;
	Shading=default;
	Background=default;
	Footer=default;
	Frame=default;
	Items=default;
	Sections=default;
	Entries=default;
	Options=default;
	Cells=default;
	}
}
