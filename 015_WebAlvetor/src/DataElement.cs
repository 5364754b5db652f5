/*
 * Element whose properties live in the base class's keyed value store under table-string keys. The
 * constructors turn on auto defaults, then either validate parsed input, throwing
 * ArgumentException on failure, or copy another element. ResolveKey classifies keys as properties
 * or a container, and CollectNames adds eight of them. Visit walks the keys in a fixed order
 * through an ElementWriter, and on every path it clears its writer and ends the visit.
 */
using System;
using System.Collections.Generic;
using Atoms = WebAlvetor.IG.Atoms;
using Elements = WebAlvetor.IG.Elements;

internal sealed partial class DataElement:TextElement7
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> values;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AnnotationElement nestedElement;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element parentElement;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementGroup6 attributes;

	public DataElement()
	{
		SetAutoDefaults(true);
	}

	public DataElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context):this()
	{
		if(!Validate(atom, context))
			throw new System.ArgumentException(StringTable.GetString(1990498551));
	}

	public DataElement(ParseContext context):this()
	{
		if(!Validate(context))
			throw new System.ArgumentException(StringTable.GetString(1990500139));
	}

	/// <summary>
	/// Default mode keeps the auto-defaults setting made by the parameterless constructor. Only
	/// Enabled or Disabled change it, and this happens before the source's own source is copied.
	/// </summary>
	public DataElement(WebAlvetor.IG.Elements.Element source, InitMode mode=InitMode.Default):this()
	{
		if(mode==InitMode.Enabled){
			SetAutoDefaults(true);
		}
		if(mode==InitMode.Disabled){
			SetAutoDefaults(false);
		}
		CopyFrom(source.GetSource());
	}

	private static class SharedDefaults {
		public static WebAlvetor.IG.Elements.Element.ElementDefault Defaults;
	}

	internal override void CollectNames(System.Collections.Generic.List<string> names)
	{
		base.CollectNames(names);
		// Eight names are added here. ResolveKey also accepts one more property key and a
		// container key that are not in this list.
		names.AddRange(new string[]{StringTable.GetString(1990524616), StringTable.GetString(1990499613), StringTable.GetString(1990487697), StringTable.GetString(1990496783), StringTable.GetString(1990473252), StringTable.GetString(1990473268), StringTable.GetString(1990473275), StringTable.GetString(1990496810)});
	}

	public override ElementFlags ResolveKey(string key)
	{
		// A nonzero result from the base class wins. A null key, or one that is not listed, keeps
		// the base's zero.
		ElementFlags flags=base.ResolveKey(key);
		if(flags != 0)
			return flags;
		if(key!=null)
		{
			if(key==StringTable.GetString(1990524616)
				||key==StringTable.GetString(1990499613)
				||key==StringTable.GetString(1990487697)
				||key==StringTable.GetString(1990496783)
				||key==StringTable.GetString(1990473252)
				||key==StringTable.GetString(1990473268)
				||key==StringTable.GetString(1990473275)
				||key==StringTable.GetString(1990496810)
				||key==StringTable.GetString(1990482910))
				flags=ElementFlags.Property;
			else if(key==StringTable.GetString(1990473288))
				flags=ElementFlags.Container;
		}
		return flags;
	}

	public override void Visit(ElementWriter writer)
	{
		try{
			// Returning here still passes through the finally block, so writer.End runs even when
			// Begin declined this element.
			if(!writer.Begin(this))
				return;
			base.Visit(writer);
			SetWriter(writer);
			writer.Begin(StringTable.GetString(1990524616));
			string label;
			label=GetLabel();
			// A null label is written as an explicit null. A label equal to the table string below
			// is not written, and neither is null.
			if(label==null)
				writer.WriteNull();
			if(!(label==StringTable.GetString(1990498619)||label==null))
				writer.WriteValue(label);
			writer.Begin(StringTable.GetString(1990499613));
			string title;
			title=GetTitle();
			if(title==null)
				writer.WriteNull();
			if(!(title==StringTable.GetString(1990483747)||title==null))
				writer.WriteValue(title);
			writer.Begin(StringTable.GetString(1990487697));
			GetSubtitle();
			writer.Begin(StringTable.GetString(1990496783));
			if(GetDescription()==null)
				writer.WriteNull();
			writer.Begin(StringTable.GetString(1990473252));
			GetWidth();
			writer.Begin(StringTable.GetString(1990473268));
			GetHeight();
			writer.Begin(StringTable.GetString(1990473275));
			System.Collections.Generic.IList<double> valueList;
			valueList=GetValues();
			if(valueList!=null){
				int index;
				int count;
				count=valueList.Count;
				try{
					// The values array holds this element's writer only while the list is walked.
					// The finally block clears it even if the loop throws.
					values.SetWriter(GetWriter());
					for(index=0;index<count;index++){
						double value;
						value=valueList[index];
					}
				}finally{
					values.SetWriter(null);
				}
			}
			writer.Begin(StringTable.GetString(1990496810));
			AnnotationElement nested;
			nested=GetNestedElement();
			if(nested!=null){
				// A nested element with no parent is attached through the writer before it saves
				// itself. The attribute group below follows the same rule.
				if(nested.GetParent()==null&&GetWriter()!=null)
					GetWriter().AttachOrphan();
				nested.Save(writer);
			}
			writer.Begin(StringTable.GetString(1990482910));
			WebAlvetor.IG.Elements.Element parent;
			parent=GetParentElement();
			if(parent!=null && parent.GetAtom() is NameAtom){
				string name;
				name=((NameAtom)parent.GetAtom()).Text;
				// The parent's name is written unless it is null or one of three table strings. A
				// present parent is visited either way.
				if(!(name ==StringTable.GetString(1990483137)||name==StringTable.GetString(1990483160)||name==StringTable.GetString(1990483184)||name==null))
					writer.WriteValue(name);
			}
			if(parent!=null && parent!=null)
				parent.Visit(writer);
			writer.Begin(StringTable.GetString(1990473288));
			ElementGroup6 group;
			group=GetAttributes();
			if(group!=null){
				if(group.GetParent()==null&&GetWriter()!=null)
					GetWriter().AttachOrphan();
				group.WriteTo(writer);
			}
		}catch(System.Exception exception){
			writer.ReportError(this,exception);
		}finally{
			SetWriter(null);
			writer.End(this);
		}
	}
	/// <summary>
	/// Each accessor pair uses the key that ResolveKey reports as a property and that Visit begins,
	/// so values set here are the ones Visit reaches.
	/// </summary>
	public string GetTitle()
	{
		return this.GetStringValue(StringTable.GetString(1990499613));
	}
	public void SetTitle(string value)
	{
		this.SetStringValue(StringTable.GetString(1990499613),value);
	}
	public string GetSubtitle()
	{
		return this.GetStringValue(StringTable.GetString(1990487697));
	}
	public void SetSubtitle(string value)
	{
		this.SetStringValue(StringTable.GetString(1990487697),value);
	}
	public string GetDescription()
	{
		return this.GetStringValue(StringTable.GetString(1990496783));
	}
	public void SetDescription(string value)
	{
		this.SetStringValue(StringTable.GetString(1990496783),value);
	}
	public System.Nullable<int> GetWidth()
	{
		return this.GetIntValue(StringTable.GetString(1990473252));
	}
	public void SetWidth(System.Nullable<int> value)
	{
		this.SetIntValue(StringTable.GetString(1990473252),value);
	}
	public System.Nullable<int> GetHeight()
	{
		return this.GetIntValue(StringTable.GetString(1990473268));
	}
	public void SetHeight(System.Nullable<int> value)
	{
		this.SetIntValue(StringTable.GetString(1990473268),value);
	}
	public override void Release()
	{
		// The base release runs before the references held here are dropped.
		base.Release();
		values=null;
		nestedElement=null;
		parentElement=null;
		attributes=null;
	}
}
