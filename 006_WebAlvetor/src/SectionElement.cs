using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
/// <summary>Describes a Table Cell.</summary>
internal sealed partial class SectionElement : NamedIndexedElement {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element Target;

	#region Constructors
	/// <summary>Create an empty Table Cell.</summary>
	public SectionElement() { }
	/// <summary>[Internal Use Only] Create an object from a serialized image.</summary>
	/// <param name="atom"></param>
	/// <param name="store"></param>
	/// <exception cref="ArgumentException">Atom is not valid for this element.</exception>
	public SectionElement(Atom atom,IndirectObject store) : this()	{
		if(!Initialize(atom,store)) throw new ArgumentException("Atom is not valid for this element.");
	}
	/// <summary>[Internal Use Only] Create an object from a serialized image.</summary>
	/// <param name="store"></param>
	/// <exception cref="ArgumentException">Atom is not valid for this element.</exception>
	public SectionElement(IndirectObject store) : this()	{
		if(!Initialize(store)) throw new ArgumentException("Atom is not valid for this element.");
	}
	/// <summary>Create a Table Cell based on some other element.</summary>
	/// <param name="copy">Element to copy from.  Cannot be null.</param>
	/// <param name="att">Specify if attributes should be shared, copied, or used as a template.</param>
	public SectionElement(Element copy,CreateMode att = CreateMode.None) : this()	{
		// SetDefault and ClearDefault set ownership explicitly. Any other mode keeps the default
		// from the parameterless constructor.
		if(att==CreateMode.SetDefault) SetOwnsAtom(true);
		if(att==CreateMode.ClearDefault) SetOwnsAtom(false);
		// Only the document is taken from copy, and a null copy throws here. No keys are copied.
		AttachDocument(copy.GetDocument());
	}
	#endregion Constructors
	#region Overrides
	//[[Description("[Internal Use Only] Gets a list of all possible child objects.")]]
	internal override void CollectKeys(List<string> childNames) {
		base.CollectKeys(childNames);
		childNames.AddRange(new string[] { "Cell:PlacementHints", "Cell:Alt", "Cell:Contents" });
	}
	//[[Description("[Internal Use Only] Determines whether a child object is fixed, unique, or can be duplicated.")]]
	public override ElementFlags GetKeyKind(string childName) {
		ElementFlags result = base.GetKeyKind(childName);
		if(result!=ElementFlags.None) return result;
		// Only keys the base class leaves as None are classified here. Each key listed may appear
		// once.
		switch(childName) { case "Artifact": case "Cell:PlacementHints": case "Cell:ActualText": case "Cell:Alt": case "Cell:Contents": case "Cell:Scope": result=ElementFlags.Fixed1; break; }
		return result;
	}
	//[[Description("[Internal Use Only] Passes the current contents to a visitor.")]]
	public override void Accept(ContentVisitor data) {
		try {
			// Enter the visit only when the visitor accepts this element. Once SetVisitor is
			// called, the finally block always clears it and always calls EndElement, even when
			// the visitor declines part way or an exception is reported instead of thrown.
			if(!data.BeginElement(this)) return; base.Accept(data); SetVisitor(data);
			// The value is passed to ProcessOperator only when it is present and differs from
			// "Cell", so the default value produces no output.
			data.BeginKey("Artifact"); { string temp=GetName4(); if(temp!="Cell" && temp!=null) data.ProcessOperator(temp); }
			// A missing index opens a block. A present index is emitted only when it is not 6, so
			// 6 acts as the default and is left out.
			data.BeginKey("Cell:PlacementHints"); { int ? temp=GetIndex(); if(temp==null) data.BeginBlock(); if(temp!=null && temp.GetValueOrDefault()!=6) data.ProcessOperator(temp.ToString()); }
			// The value is read here but nothing is sent to the visitor for this key.
			data.BeginKey("Cell:ActualText"); { var temp=GetTitle(); } //Discarded unused value
			// Only a missing value affects the visitor. A present width emits nothing.
			data.BeginKey("Cell:Alt"); { var temp=GetWidth(); if(temp==null) data.BeginBlock(); }
			data.BeginKey("Cell:Contents"); { var temp=GetHeight(); if(temp==null) data.BeginBlock(); }
			// The scope is emitted only when it is a name other than "Column". A present child is
			// still visited whatever atom it holds.
			data.BeginKey("Cell:Scope"); { Element temp=GetTarget(); if(temp!=null && temp.GetAtom() is NameAtom) { string stemp=(temp.GetAtom() as NameAtom).Text; if(stemp!="Column" && stemp!=null) data.ProcessOperator(stemp); }; if(temp!=null) temp.Accept(data); }
		} catch(Exception ex) { data.ReportError(this,ex); } finally { SetVisitor(null); data.EndElement(this); }
	}
	#endregion Overrides
	#region Properties
	//=  applies to: Cell
	public string GetTitle() {
		return GetNameValue("Cell:ActualText");
	}
	//=  applies to: Cell
	public void SetTitle(string value) {
		SetNameValue("Cell:ActualText",value);
	}
	//=  applies to: Cell
	public int ? GetWidth() {
		return GetIntValue("Cell:Alt");
	}
	//=  applies to: Cell
	public void SetWidth(int ? value) {
		SetIntValue("Cell:Alt",value);
	}
	//=  applies to: Cell
	public int ? GetHeight() {
		return GetIntValue("Cell:Contents");
	}
	//=  applies to: Cell
	public void SetHeight(int ? value) {
		SetIntValue("Cell:Contents",value);
	}
	#endregion Properties
	#region ResetElements
	//[[Description("[Internal Use Only] Find and reset references to actual child objects.")]]
	public override void ResetElements() { base.ResetElements(); Target=null; }
	#endregion ResetElements
	#region Internal classes
	private static class SharedState {
		public static Element.ElementFactory Defaults;
	}
	#endregion Internal classes
}
