/*
 * Represents a dictionary-backed element with two text keys, a numeric bounds array expected to
 * hold two values, and a bool key. Unlike DocumentElement, its parameterless constructor leaves
 * the indirect flag untouched. WriteTo emits the base output, then the keys in order, reporting a
 * wrong bounds count without stopping. Any exception goes to ReportError, and the writer is
 * detached before End in every path.
 */
using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.Globalization; using System.Diagnostics; using System.Threading; using WebAlvetor.IG.Atoms; using WebAlvetor.IG.Atomics; using WebAlvetor.IG.Cartesian; using WebAlvetor.IG.Elements; internal sealed partial class RangeElement2 : WebAlvetor.IG.Elements.Element
{
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Bounds;
	public RangeElement2()
	{
	}
	public RangeElement2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
	{
		if(!CanAccept(atom,context))
		throw new System.ArgumentException(StringTable.Get(1990498551));
	}
	public RangeElement2(ParseContext context) : this()
	{
		if(!CanAccept(context))
		throw new System.ArgumentException(StringTable.Get(1990500139));
	}
	public RangeElement2(WebAlvetor.IG.Elements.Element element,InitMode mode=InitMode.Default) : this()
	{
		if(mode==InitMode.Indirect)
		SetIndirect(true);
		if(mode==InitMode.Direct)
		SetIndirect(false);
		SetContent(element.GetContent());
	}
	public override bool CanAccept(WebAlvetor.IG.Atoms.Atom atom,ParseContext context)
	{
		return base.CanAccept(atom,context) && GetAtom() is AtomDictionary;
	}
	/// <summary>
	/// When the base result is None, an if-else chain maps three keys to Standard and one to
	/// Extended. A null or unknown key leaves result at None.
	/// </summary>
	public override ElementFlags LookupFlags(string key)
	{
		ElementFlags result=base.LookupFlags(key);
		if(result!=ElementFlags.None)
		{
			return result;
		}
		if(key==StringTable.Get(1990481104))
		result=ElementFlags.Standard;
		else if(key==StringTable.Get(1990524646))
		result=ElementFlags.Standard;
		else if(key==StringTable.Get(1990494997))
		result=ElementFlags.Standard;
		else if(key==StringTable.Get(1990481113))
		result=ElementFlags.Extended;
		return result;
	}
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
			writer.Begin(StringTable.Get(1990481104));
			{
				string label=GetLabel();
				// The label is omitted when it is null or equals any of four table entries; two of
				// these are the same entries used as the title and bounds keys.
				if((label!=StringTable.Get(1990494997)&&label!=StringTable.Get(1990515635)&&label!=StringTable.Get(1990524646)&&label!=StringTable.Get(1990503333)&&label!=null))
				writer.WriteValue(label);
			}
			writer.Begin(StringTable.Get(1990524646));
			{
				string title=GetTitle();
				// The title is omitted when it is null, equals the bounds key's entry, or equals
				// one other table entry.
				if((title!=StringTable.Get(1990494997)&&title!=StringTable.Get(1990499619)&&title!=null))
				writer.WriteValue(title);
			}
			writer.Begin(StringTable.Get(1990494997));
			{
		System.Collections.Generic.IList<double> bounds=GetBounds();
		if(bounds!=null)
		{
	int count=bounds.Count;
	// Bounds must hold exactly two numbers. Three values give ReportCountMismatch(2,3), yet all
	// three entries are still visited.
	if(count!=2)
	writer.ReportCountMismatch(2,count);
	try
	{
	Bounds.SetWriter(GetWriter());
	int index=0;
	while(index<count)
	{
	_=bounds[index];
	++index;
	}
	}
	finally
	{
	// The finally detaches Bounds even when reading an entry throws.
	Bounds.SetWriter(null);
	}
		}
			}
			writer.Begin(StringTable.Get(1990481113));
			GetEnabled();
		}
		catch(System.Exception e)
		{
			writer.ReportError(this,e);
		}
		finally
		{
			SetWriter(null);
			writer.End(this);
		}
	}
	/// <summary>
	/// Each Get/Set pair maps one key to a base helper: label and title use text values, and
	/// enabled uses a nullable bool.
	/// </summary>
	public string GetLabel()
	{
		return GetTextValue(StringTable.Get(1990481104));
	}
	public void SetLabel(string value)
	{
		SetTextValue(StringTable.Get(1990481104),value);
	}
	public string GetTitle()
	{
		return GetTextValue(StringTable.Get(1990524646));
	}
	public void SetTitle(string value)
	{
		SetTextValue(StringTable.Get(1990524646),value);
	}
	public bool? GetEnabled()
	{
		return GetBoolValue(StringTable.Get(1990481113));
	}
	public void SetEnabled(bool? value)
	{
		SetBoolValue(StringTable.Get(1990481113),value);
	}
	/// <summary>
	/// The base state is cleared before the cached Bounds child is dropped.
	/// </summary>
	public override void Reset()
	{
	base.Reset();
	Bounds=default;
	}
}
