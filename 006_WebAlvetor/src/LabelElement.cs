using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
/// <summary>Describes a Table Row.</summary>
internal sealed class LabelElement : PageElement2 {

	#region Constructors
	/// <summary>Create an empty Table Row.</summary>
	public LabelElement() { SetOwnsAtom(true); }
	/// <summary>[Internal Use Only] Create an object from a serialized image.</summary>
	/// <param name="atom"></param>
	/// <param name="store"></param>
	/// <exception cref="ArgumentException">Atom is not valid for this element.</exception>
	public LabelElement(Atom atom,IndirectObject store) : this()	{
		if(!Initialize(atom,store)) throw new ArgumentException("Atom is not valid for this element.");
	}
	/// <summary>[Internal Use Only] Create an object from a serialized image.</summary>
	/// <param name="store"></param>
	/// <exception cref="ArgumentException">Atom is not valid for this element.</exception>
	public LabelElement(IndirectObject store) : this()	{
		if(!Initialize(store)) throw new ArgumentException("Atom is not valid for this element.");
	}
	/// <summary>Create a Table Row based on some other element.</summary>
	/// <param name="copy">Element to copy from.  Cannot be null.</param>
	/// <param name="att">Specify if attributes should be shared, copied, or used as a template.</param>
	public LabelElement(Element copy,CreateMode att = CreateMode.None) : this()	{
		if(att==CreateMode.SetDefault) SetOwnsAtom(true);
		if(att==CreateMode.ClearDefault) SetOwnsAtom(false);
		AttachDocument(copy.GetDocument());
	}
	#endregion Constructors
	#region Overrides
	//[[Description("[Internal Use Only] Gets a list of all possible child objects.")]]
	internal override void CollectKeys(List<string> childNames) {
		base.CollectKeys(childNames);
		// Only "TH" is added to the base key list, although GetKeyKind also classifies "TR".
		childNames.AddRange(new string[] { "TH" });
	}
	//[[Description("[Internal Use Only] Determines whether a child object is fixed, unique, or can be duplicated.")]]
	public override ElementFlags GetKeyKind(string childName) {
		ElementFlags result = base.GetKeyKind(childName);
		if(result!=ElementFlags.None) return result;
		// Keys left as None by the base class and named here are fixed, single-occurrence entries.
		switch(childName) { case "TH": case "TR": result=ElementFlags.Fixed1; break; }
		return result;
	}
	//[[Description("[Internal Use Only] Passes the current contents to a visitor.")]]
	public override void Accept(ContentVisitor data) {
		try {
			if(!data.BeginElement(this)) return; base.Accept(data); SetVisitor(data);
			// A missing value opens a block. A present value is emitted unless it equals "TR".
			data.BeginKey("TH"); { string temp=GetSource(); if(temp==null) data.BeginBlock(); if(temp!="TR" && temp!=null) data.ProcessOperator(temp); }
			// The value is read here but nothing reaches the visitor for this key.
			data.BeginKey("TR"); { var temp=GetCaption2(); } //Discarded unused value
		} catch(Exception ex) { data.ReportError(this,ex); } finally { SetVisitor(null); data.EndElement(this); }
	}
	#endregion Overrides
	#region Properties
	//=  applies to: TR
	public string GetCaption2() {
		return GetStringValue("TR");
	}
	//=  applies to: TR
	public void SetCaption2(string value) {
		SetStringValue("TR",value);
	}
	#endregion Properties
	#region ResetElements
	//[[Description("[Internal Use Only] Find and reset references to actual child objects.")]]
	public override void ResetElements() { base.ResetElements(); }
	#endregion ResetElements
}
