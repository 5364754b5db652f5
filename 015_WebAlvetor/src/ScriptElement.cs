/*
 * Represents a dictionary-backed element with one required name key and one nested child element.
 * WriteTo emits the base output, then the name key, reporting a null name without stopping, then
 * the child when GetParent returns one. Exceptions go to ReportError, and the writer is detached
 * before End in every path. Reset clears the cached child.
 */
using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.Globalization; using System.Diagnostics; using System.Threading; using WebAlvetor.IG.Atoms; using WebAlvetor.IG.Atomics; using WebAlvetor.IG.Cartesian; using WebAlvetor.IG.Elements; internal sealed partial class ScriptElement : WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// The static field is shared by all ScriptElement instances and starts null until something
	/// assigns it.
	/// </summary>
	static class DescriptorCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault Descriptor;
	}

[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContentElement7 Parent;
	public ScriptElement()
	{
	}
	public ScriptElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
	{
		if(!CanAccept(atom,context))
		throw new System.ArgumentException(StringTable.Get(1990498551));
	}
	public ScriptElement(ParseContext context) : this()
	{
		if(!CanAccept(context))
		throw new System.ArgumentException(StringTable.Get(1990500139));
	}
	public ScriptElement(WebAlvetor.IG.Elements.Element element,InitMode mode=InitMode.Default) : this()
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
	/// Only the name key is appended. The second key that LookupFlags recognizes is not added here.
	/// </summary>
	internal override void AddTokens(System.Collections.Generic.List<string> keys)
	{
		base.AddTokens(keys);
		keys.AddRange(new string[]{StringTable.Get(1990487697)});
	}
	/// <summary>
	/// When the base result is None, the name key and one other key give Standard. Anything else,
	/// including null, stays None.
	/// </summary>
	public override ElementFlags LookupFlags(string key)
	{
		ElementFlags result=base.LookupFlags(key);
		if(result!=ElementFlags.None)
		{
			return result;
		}
		if(key==StringTable.Get(1990487697))
		result=ElementFlags.Standard;
		else if(key==StringTable.Get(1990499796))
		result=ElementFlags.Standard;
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
			writer.Begin(StringTable.Get(1990487697));
			// A missing name is reported, and the child block is still written afterwards.
			if(GetName()==null)
			{
				writer.ReportMissingValue();
			}
			writer.Begin(StringTable.Get(1990499796));
			{
				ContentElement7 parent=GetParent();
				if(parent!=null)
				{
					parent.WriteTo(writer);
				}
			}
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
	public string GetName()
	{
		return GetNameValue(StringTable.Get(1990487697));
	}
	/// <summary>
	/// Names go through the base's name-value helpers, not the text helpers used for labels and
	/// captions.
	/// </summary>
	public void SetName(string value)
	{
		SetNameValue(StringTable.Get(1990487697),value);
	}
	/// <summary>
	/// The base state is reset first, then the cached child is dropped.
	/// </summary>
	public override void Reset()
	{
	base.Reset();
	Parent=default;
	}
}
