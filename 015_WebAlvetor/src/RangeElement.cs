/*
 * RangeElement and PageElement are dictionary-backed elements. Each one validates its atom,
 * reports which version flag applies to each of its keys, and checks its entries while streaming
 * itself to an ElementWriter. Entries are read through typed accessors (GetInteger, GetNumber,
 * GetName, GetText) keyed by StringTable lookups, and child elements are cached in protected
 * fields that Reset clears. WriteTo is the main path: it opens the element with Begin, announces
 * each key with Begin(key), checks presence, ranges or allowed names, and recurses into child
 * elements, reporting problems instead of throwing. Any exception goes to ReportError, and the
 * finally block always clears the writer and calls End.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class RangeElement:WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// Values is the array whose writer WriteTo sets while the range check runs. Both fields are
	/// hidden from debugger views and are set back to null by Reset.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double>Values;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected ConfigElement2 Cache;public RangeElement	(){}
	/// <summary>
	/// The atom-and-context constructor and the context-only constructor throw ArgumentException
	/// when validation fails. The element-based constructor changes indirection only for
	/// InitMode.Indirect or InitMode.Direct, so InitMode.Default keeps whatever the parameterless
	/// constructor left, which sets nothing here. It always copies the owner from the given
	/// element.
	/// </summary>
	public RangeElement	(WebAlvetor.IG.Atoms.Atom a,ParseContext b):this	()
	{if(!IsValidFor(a,b)){throw new System.ArgumentException(StringTable.Get(1990498551));}}public RangeElement	(ParseContext a):this	()
	{if(!IsValidFor(a)){throw new System.ArgumentException(StringTable.Get(1990500139));}}public RangeElement	(WebAlvetor.IG.Elements.Element a,InitMode b=InitMode.Default):this	()
	{if(b==InitMode.Indirect){SetIndirect(true);}if(b==InitMode.Direct){SetIndirect(false);}SetOwner(a.GetOwner());}
	/// <summary>
	/// Passes only when the base check passes and the element's own atom, taken from GetAtom(), is
	/// an AtomDictionary. The argument atom reaches the check only through the base call.
	/// CollectNames appends exactly one key after the base names.
	/// </summary>
	public override bool IsValidFor(WebAlvetor.IG.Atoms.Atom a,ParseContext b)
	{return base.IsValidFor(a,b) && GetAtom() is AtomDictionary;}internal override void CollectNames(System.Collections.Generic.List<string>a)
	{base.CollectNames(a);a.AddRange(new string[]{StringTable.Get(1990499796)});}
	/// <summary>
	/// A non-zero base result wins. Otherwise each of the five listed keys maps to Version10, and
	/// any other key returns the zero that came from the base.
	/// </summary>
	public override ElementFlags GetFlagsFor(string a)
	{ElementFlags b=base.GetFlagsFor(a);if(b!=0){return b;}if(a == StringTable.Get(1990524254)|| a == StringTable.Get(1990515635)|| a == StringTable.Get(1990499519)|| a == StringTable.Get(1990524359)|| a == StringTable.Get(1990499796)){b=ElementFlags.Version10;}return b;}
	/// <summary>
	/// The value list must hold exactly 3 entries, each between 0 and 1. A count mismatch is
	/// reported but every entry is still checked, so {0.2, 1.5} gives ReportCountMismatch(3, 2) and
	/// then ReportInvalidValue for 1.5. The threshold is optional: a null value passes, and only a
	/// present value outside 0 to 1, such as -0.1, is reported. The Values writer is cleared in its
	/// own finally. Because the early return after a failed Begin(this) sits inside the try, the
	/// outer finally still clears the writer and calls End.
	/// </summary>
	public override void WriteTo(ElementWriter a)
	{try{if(!a.Begin(this)){return;}base.WriteTo(a);SetWriter(a);a.Begin(StringTable.Get(1990524254));GetSampleCount();a.Begin(StringTable.Get(1990515635));int index=0,count,hasValue;System.Nullable<double>threshold;ConfigElement2 cache;System.Collections.Generic.IList<double>values,list;values=GetValueList();if(values!=null){count=values.Count;if(count!=3){a.ReportCountMismatch(3,count);}try{this.Values.SetWriter(GetWriter());for(index = 0;index<count;index++){list=values;if(list[index]<0d){a.ReportInvalidValue(list[index].ToString());}if(list[index]>1d){a.ReportInvalidValue(list[index].ToString());}}}finally{this.Values.SetWriter(null);}}a.Begin(StringTable.Get(1990499519));threshold=GetThreshold();hasValue=threshold.HasValue?1:0;if(hasValue!=0 && threshold.GetValueOrDefault()<0d){a.ReportInvalidValue(threshold.ToString());}hasValue=threshold.HasValue?1:0;if(hasValue!=0 && threshold.GetValueOrDefault()>1d){a.ReportInvalidValue(threshold.ToString());}a.Begin(StringTable.Get(1990524359));GetPriority();a.Begin(StringTable.Get(1990499796));cache=GetCache();if(cache!=null){cache.WriteTo(a);}return;}catch(System.Exception ex){a.ReportError(this,ex);return;}finally{SetWriter(null);a.End(this);}}
	/// <summary>
	/// Each getter and setter pair uses the same StringTable key that WriteTo announces with Begin,
	/// so changing a key means changing the accessor pair, GetFlagsFor and WriteTo together.
	/// </summary>
	public System.Nullable<int> GetSampleCount()
	{return GetInteger(StringTable.Get(1990524254));}public void SetSampleCount(System.Nullable<int> a)
	{SetInteger(StringTable.Get(1990524254),a);}public System.Nullable<double> GetThreshold()
	{return GetNumber(StringTable.Get(1990499519));}public void SetThreshold(System.Nullable<double> a)
	{SetNumber(StringTable.Get(1990499519),a);}public System.Nullable<int> GetPriority()
	{return GetInteger(StringTable.Get(1990524359));}public void SetPriority(System.Nullable<int> a)
	{SetInteger(StringTable.Get(1990524359),a);}
	/// <summary>
	/// Runs the base reset first, then drops the cached Values array and Cache element so neither
	/// survives the reset.
	/// </summary>
	public override void Reset()
	{base.Reset();this.Values=null;this.Cache=null;}
}internal sealed partial class PageElement:WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// Each protected field caches one child element or array. The six ArrayElement fields receive
	/// the writer only while WriteTo loops over them. Reset sets all 22 fields back to null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement11 ParentGroup;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected BorderElement Border;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected RectangleElement MediaRect;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected RectangleElement CropRect;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected RectangleElement BleedRect;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected RectangleElement TrimRect;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected RectangleElement ArtRect;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected ChildGroupElement ChildGroup;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.ArrayElement<ElementGroup6>Groups;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected StyleElement Style;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected ActionsElement Actions;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.ArrayElement<ContainerElement3>Containers;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected AnnotationElement2 AnnotationEntry;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.ArrayElement<Annotation>Annotations;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected TriggerElement Trigger;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.DictElement<ElementWrapper3>Wrappers;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected GroupElement7 ContentGroup;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected LayoutElement3 Layout;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.ArrayElement<ContainerElement>ContainerList;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.ArrayElement<ContentElement7>Contents;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.ArrayElement<PanelElement>Panels;[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]protected GroupElement3 Parts;public PageElement	(){SetIndirect(true);}
	/// <summary>
	/// Unlike RangeElement, the parameterless constructor marks the page as indirect. The
	/// element-based constructor therefore leaves a page indirect under InitMode.Default, and only
	/// InitMode.Direct turns indirection off. Validation failures throw ArgumentException, as in
	/// RangeElement.
	/// </summary>
	public PageElement	(WebAlvetor.IG.Atoms.Atom a,ParseContext b):this	()
	{if(!IsValidFor(a,b)){throw new System.ArgumentException(StringTable.Get(1990498551));}}public PageElement	(ParseContext a):this	()
	{if(!IsValidFor(a)){throw new System.ArgumentException(StringTable.Get(1990500139));}}public PageElement	(WebAlvetor.IG.Elements.Element a,InitMode b=InitMode.Default):this	()
	{if(b==InitMode.Indirect){SetIndirect(true);}if(b==InitMode.Direct){SetIndirect(false);}SetOwner(a.GetOwner());}
	/// <summary>
	/// Requires the base check and an AtomDictionary from GetAtom(). CollectNames appends eight
	/// keys after whatever the base adds.
	/// </summary>
	public override bool IsValidFor(WebAlvetor.IG.Atoms.Atom a,ParseContext b)
	{return base.IsValidFor(a,b) && GetAtom() is AtomDictionary;}internal override void CollectNames(System.Collections.Generic.List<string>a)
	{base.CollectNames(a);a.AddRange(new string[]{StringTable.Get(1990524616),StringTable.Get(1990485719),StringTable.Get(1990481799),StringTable.Get(1990524530),StringTable.Get(1990477599),StringTable.Get(1990481810),StringTable.Get(1990477614),StringTable.Get(1990485255)});}
	/// <summary>
	/// Maps each key to the flag of the first branch that lists it, from Version10 through
	/// Version20.
	/// </summary>
	public override ElementFlags GetFlagsFor(string a)
	{
		// A non-zero base flag takes precedence over every mapping below.
		ElementFlags b=base.GetFlagsFor(a);if(b!=0){return b;}
		// Branches are tested in order and stop at the first match. A key therefore gets exactly
		// one flag even if it were listed twice.
		if(a == StringTable.Get(1990524616)|| a == StringTable.Get(1990485719)|| a == StringTable.Get(1990524530)|| a == StringTable.Get(1990477599)|| a == StringTable.Get(1990497239)|| a == StringTable.Get(1990503908)|| a == StringTable.Get(1990479405)|| a == StringTable.Get(1990480285)|| a == StringTable.Get(1990480859)){b=ElementFlags.Version10;}
		else if(a == StringTable.Get(1990515635)|| a == StringTable.Get(1990476715)|| a == StringTable.Get(1990500312)){b=ElementFlags.Version11;}
		else if(a == StringTable.Get(1990496384)){b=ElementFlags.Version12;}
		else if(a == StringTable.Get(1990481799)|| a == StringTable.Get(1990497253)|| a == StringTable.Get(1990497268)|| a == StringTable.Get(1990497274)|| a == StringTable.Get(1990496475)|| a == StringTable.Get(1990481810)|| a == StringTable.Get(1990488045)|| a == StringTable.Get(1990477702)|| a == StringTable.Get(1990477712)){b=ElementFlags.Version13;}
		else if(a == StringTable.Get(1990477652)|| a == StringTable.Get(1990524500)|| a == StringTable.Get(1990496354)){b=ElementFlags.Version14;}
		else if(a == StringTable.Get(1990477633)|| a == StringTable.Get(1990477614)|| a == StringTable.Get(1990477671)){b=ElementFlags.Version15;}
		else if(a == StringTable.Get(1990477687)|| a == StringTable.Get(1990477711)){b=ElementFlags.Version16;}
		else if(a == StringTable.Get(1990499703)|| a == StringTable.Get(1990496463)|| a == StringTable.Get(1990485255)){b=ElementFlags.Version20;}
		// A key found in no branch returns the zero base result.
		return b;
	}
	/// <summary>
	/// Keys are written in a fixed order, and each is announced with Begin before its value is
	/// checked or written. Source is required: a null source reports only a missing value, and a
	/// non-null source must equal one of two names. Parent group, actions, metadata and parts call
	/// ReportNotIndirect when they lack a reference while a writer is set. A missing border or
	/// media rectangle is searched up the parent chain. The search stops when an ancestor has no
	/// indirect object or repeats an Id, so the cycle A→B→A ends at the second A. A found value is
	/// then set to null, so inheriting only suppresses ReportMissingValue and nothing inherited is
	/// written. Caption must be one of five names, and a margin of 0 or less is reported.
	/// </summary>
	public override void WriteTo(ElementWriter a)
	{try{if(!a.Begin(this)){return;}base.WriteTo(a);SetWriter(a);a.Begin(StringTable.Get(1990524616));BorderElement border;RectangleElement mediaRect;string caption;GroupElement11 parentGroup;GroupElement11 ancestor;GroupElement11 rectAncestor;string source=GetSource();if(source == null){a.ReportMissingValue();}if(!(source == StringTable.Get(1990499663)|| source == StringTable.Get(1990477741)) && source != null){a.ReportInvalidValue(source);}a.Begin(StringTable.Get(1990485719));parentGroup=GetParentGroup();if(parentGroup == null){a.ReportMissingValue();}if(parentGroup!=null){if(parentGroup.GetReference()==null && GetWriter()!=null){GetWriter().ReportNotIndirect();}parentGroup.WriteTo(a);}a.Begin(StringTable.Get(1990481799));GetLabel();a.Begin(StringTable.Get(1990524530));a.Begin(StringTable.Get(1990524530));border=GetBorder();if(border == null){ancestor=parentGroup;System.Collections.Generic.HashSet<int>visited=new System.Collections.Generic.HashSet<int>();while(true){if(ancestor==null || ancestor.GetIndirectObject()==null){break;}int id=ancestor.GetIndirectObject().Id;if(visited.Contains(id)){break;}visited.Add(id);border=ancestor.GetBorder();if(border!=null){break;}ancestor=ancestor.GetParent();}if(border==null){a.ReportMissingValue();}border=null;}if(border!=null){border.WriteTo(a);}a.Begin(StringTable.Get(1990477599));a.Begin(StringTable.Get(1990477599));mediaRect=GetMediaRect();if(mediaRect == null){rectAncestor=parentGroup;System.Collections.Generic.HashSet<int>rectVisited=new System.Collections.Generic.HashSet<int>();while(true){if(rectAncestor==null || rectAncestor.GetIndirectObject()==null){break;}int rectId=rectAncestor.GetIndirectObject().Id;if(rectVisited.Contains(rectId)){break;}rectVisited.Add(rectId);mediaRect=rectAncestor.GetMediaRect();if(mediaRect!=null){break;}rectAncestor=rectAncestor.GetParent();}if(mediaRect==null){a.ReportMissingValue();}mediaRect=null;}if(mediaRect!=null){mediaRect.WriteTo(a);}a.Begin(StringTable.Get(1990497239));RectangleElement cropRect=GetCropRect();if(cropRect!=null){cropRect.WriteTo(a);}a.Begin(StringTable.Get(1990497253));RectangleElement bleedRect=GetBleedRect();if(bleedRect!=null){bleedRect.WriteTo(a);}a.Begin(StringTable.Get(1990497268));RectangleElement trimRect=GetTrimRect();if(trimRect!=null){trimRect.WriteTo(a);}a.Begin(StringTable.Get(1990497274));RectangleElement artRect=GetArtRect();if(artRect!=null){artRect.WriteTo(a);}a.Begin(StringTable.Get(1990477652));ChildGroupElement childGroup=GetChildGroup();if(childGroup!=null){childGroup.WriteTo(a);}a.Begin(StringTable.Get(1990503908));ArrayElement<ElementGroup6>groups=GetGroups();int groupCount,groupIndex;if(groups!=null){groupCount=groups.Count;try{this.Groups.SetWriter(GetWriter());for(groupIndex = 0;groupIndex<groupCount;groupIndex++){ElementGroup6 group=groups[groupIndex];if(group!=null){group.WriteTo(a);}}}finally{this.Groups.SetWriter(null);}}a.Begin(StringTable.Get(1990479405));GetWidth();a.Begin(StringTable.Get(1990524500));StyleElement style;style=GetStyle();if(style!=null){style.Write(a);}a.Begin(StringTable.Get(1990480285));ActionsElement actions;actions=GetActions();if(actions!=null){if(actions.GetReference()==null && GetWriter()!=null){GetWriter().ReportNotIndirect();}actions.WriteTo(a);}a.Begin(StringTable.Get(1990515635));ArrayElement<ContainerElement3>containers;containers=GetContainers();int containerCount,containerIndex;if(containers!=null){containerCount=containers.Count;try{this.Containers.SetWriter(GetWriter());for(containerIndex = 0;containerIndex<containerCount;containerIndex++){ContainerElement3 container=containers[containerIndex];if(container!=null){container.WriteTo(a);}}}finally{this.Containers.SetWriter(null);}}a.Begin(StringTable.Get(1990476715));GetScale();a.Begin(StringTable.Get(1990500312));AnnotationElement2 annotationEntry;annotationEntry=GetAnnotation();if(annotationEntry!=null){annotationEntry.WriteTo(a);}a.Begin(StringTable.Get(1990480859));ArrayElement<Annotation>annotations;annotations=GetAnnotations();int annotationCount,annotationIndex;if(annotations!=null){annotationCount=annotations.Count;try{this.Annotations.SetWriter(GetWriter());for(annotationIndex = 0;annotationIndex<annotationCount;annotationIndex++){Annotation annotation=annotations[annotationIndex];if(annotation!=null){annotation.Serialize(a);}}}finally{this.Annotations.SetWriter(null);}}a.Begin(StringTable.Get(1990496384));TriggerElement trigger;trigger=GetTrigger();if(trigger!=null){trigger.WriteTo(a);}a.Begin(StringTable.Get(1990496354));ListItemElement metadata;metadata=GetMetadata();if(metadata != null){if(metadata.GetReference()==null && GetWriter()!=null){GetWriter().ReportNotIndirect();}metadata.WriteTo(a);}a.Begin(StringTable.Get(1990496475));DictElement<ElementWrapper3>wrappers;wrappers=GetWrappers();int panelIndex,contentIndex,listIndex;if(wrappers!=null){using(WebAlvetor.IG.Elements.DictElement<ElementWrapper3>.EntryEnumerator entries=wrappers.GetEntryEnumerator()){while(entries.MoveNext()){System.Collections.Generic.KeyValuePair<string,ElementWrapper3>entry=entries.Current;if(entry.Value!=null){entry.Value.Render(a);}}}}a.Begin(StringTable.Get(1990481810));GetOffset();a.Begin(StringTable.Get(1990488045));GetTooltip();a.Begin(StringTable.Get(1990477702));GetOpacity();a.Begin(StringTable.Get(1990477712));GroupElement7 contentGroup;contentGroup=GetContentGroup();if(contentGroup!=null){contentGroup.WriteContent(a);}a.Begin(StringTable.Get(1990477633));caption=GetCaption();if(!(caption == StringTable.Get(1990515619)|| caption == StringTable.Get(1990499804)|| caption == StringTable.Get(1990524646)|| caption == StringTable.Get(1990494997)|| caption == StringTable.Get(1990524254)) && caption != null){a.ReportInvalidValue(caption);}a.Begin(StringTable.Get(1990477614));GetDescription();a.Begin(StringTable.Get(1990477671));LayoutElement3 layout;layout=GetLayout();if(layout!=null){layout.WriteXml(a);}a.Begin(StringTable.Get(1990477687));System.Nullable<double>margin;margin=GetMargin();if(margin.HasValue && margin.GetValueOrDefault()<=0d){a.ReportInvalidValue(margin.ToString());}a.Begin(StringTable.Get(1990477711));ArrayElement<ContainerElement>containerList;containerList=GetContainerList();int listCount;if(containerList!=null){listCount=containerList.Count;try{this.ContainerList.SetWriter(GetWriter());for(listIndex = 0;listIndex<listCount;listIndex++){ContainerElement listItem=containerList[listIndex];if(listItem!=null){listItem.WriteTo(a);}}}finally{this.ContainerList.SetWriter(null);}}a.Begin(StringTable.Get(1990499703));ArrayElement<ContentElement7>contents;contents=GetContents();int contentCount;if(contents!=null){contentCount=contents.Count;try{this.Contents.SetWriter(GetWriter());for(contentIndex = 0;contentIndex<contentCount;contentIndex++){ContentElement7 content=contents[contentIndex];if(content!=null){content.WriteTo(a);}}}finally{this.Contents.SetWriter(null);}}a.Begin(StringTable.Get(1990496463));ArrayElement<PanelElement>panels;panels=GetPanels();int panelCount;if(panels!=null){panelCount=panels.Count;try{this.Panels.SetWriter(GetWriter());for(panelIndex = 0;panelIndex<panelCount;panelIndex++){PanelElement panel=panels[panelIndex];if(panel!=null){panel.Serialize(a);}}}finally{this.Panels.SetWriter(null);}}a.Begin(StringTable.Get(1990485255));GroupElement3 parts;parts=GetParts();if(parts != null){if(parts.GetReference()==null && GetWriter()!=null){GetWriter().ReportNotIndirect();}parts.WriteTo(a);}return;}catch(System.Exception ex){a.ReportError(this,ex);return;}finally{SetWriter(null);a.End(this);}}
	/// <summary>
	/// The accessors use four stores: GetName/SetName for source, caption and description;
	/// GetText/SetText for label and tooltip; GetInteger/SetInteger for width and offset;
	/// GetNumber/SetNumber for scale, opacity and margin. WriteTo checks the values of only source,
	/// caption and margin. It reads label, width, scale, offset, tooltip, opacity and description
	/// without checking them.
	/// </summary>
	public string GetSource()
	{return GetName(StringTable.Get(1990524616));}public void SetSource(string a)
	{SetName(StringTable.Get(1990524616),a);}public string GetLabel()
	{return GetText(StringTable.Get(1990481799));}public void SetLabel(string a)
	{SetText(StringTable.Get(1990481799),a);}public System.Nullable<int> GetWidth()
	{return GetInteger(StringTable.Get(1990479405));}public void SetWidth(System.Nullable<int> a)
	{SetInteger(StringTable.Get(1990479405),a);}public System.Nullable<double> GetScale()
	{return GetNumber(StringTable.Get(1990476715));}public void SetScale(System.Nullable<double> a)
	{SetNumber(StringTable.Get(1990476715),a);}public System.Nullable<int> GetOffset()
	{return GetInteger(StringTable.Get(1990481810));}public void SetOffset(System.Nullable<int> a)
	{SetInteger(StringTable.Get(1990481810),a);}public string GetTooltip()
	{return GetText(StringTable.Get(1990488045));}public void SetTooltip(string a)
	{SetText(StringTable.Get(1990488045),a);}public System.Nullable<double> GetOpacity()
	{return GetNumber(StringTable.Get(1990477702));}public void SetOpacity(System.Nullable<double> a)
	{SetNumber(StringTable.Get(1990477702),a);}public string GetCaption()
	{return GetName(StringTable.Get(1990477633));}public void SetCaption(string a)
	{SetName(StringTable.Get(1990477633),a);}public string GetDescription()
	{return GetName(StringTable.Get(1990477614));}public void SetDescription(string a)
	{SetName(StringTable.Get(1990477614),a);}public System.Nullable<double> GetMargin()
	{return GetNumber(StringTable.Get(1990477687));}public void SetMargin(System.Nullable<double> a)
	{SetNumber(StringTable.Get(1990477687),a);}
	/// <summary>
	/// Runs the base reset first, then sets every cached child element and array to null, so later
	/// getters cannot hand back elements cached before the reset.
	/// </summary>
	public override void Reset()
	{base.Reset();this.ParentGroup=null;this.Border=null;this.MediaRect=null;this.CropRect=null;this.BleedRect=null;this.TrimRect=null;this.ArtRect=null;this.ChildGroup=null;this.Groups=null;this.Style=null;this.Actions=null;this.Containers=null;this.AnnotationEntry=null;this.Annotations=null;this.Trigger=null;this.Wrappers=null;this.ContentGroup=null;this.Layout=null;this.ContainerList=null;this.Contents=null;this.Panels=null;this.Parts=null;}
	/// <summary>
	/// The two ElementDefault slots are static, so a value stored in either one is shared by every
	/// PageElement instance rather than kept per page.
	/// </summary>
	private static class Defaults
	{public static WebAlvetor.IG.Elements.Element.ElementDefault DefaultStyle;public static WebAlvetor.IG.Elements.Element.ElementDefault DefaultLayout;}
}
