using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
/// <summary>Describes a Table Header.</summary>
internal sealed class FieldElement2 : Element {

	#region Constructors
	/// <summary>Create an empty Table Header.</summary>
	public FieldElement2() {}
	/// <summary>[Internal Use Only] Create an object from a serialized image.</summary>
	/// <param name="atom"></param>
	/// <param name="store"></param>
	/// <exception cref="ArgumentException">Atom is not valid for this element.</exception>
	public FieldElement2(Atom atom,IndirectObject store) : this()	{
		if(!Initialize(atom,store)) throw new ArgumentException("Atom is not valid for this element.");
	}
	/// <summary>[Internal Use Only] Create an object from a serialized image.</summary>
	/// <param name="store"></param>
	/// <exception cref="ArgumentException">Atom is not valid for this element.</exception>
	public FieldElement2(IndirectObject store) : this()	{
		if(!Initialize(store)) throw new ArgumentException("Atom is not valid for this element.");
	}
	/// <summary>Create a Table Header based on some other element.</summary>
	/// <param name="copy">Element to copy from.  Cannot be null.</param>
	/// <param name="att">Specify if attributes should be shared, copied, or used as a template.</param>
	public FieldElement2(Element copy,CreateMode att = CreateMode.None) : this()	{
		if(att==CreateMode.SetDefault) SetOwnsAtom(true);
		if(att==CreateMode.ClearDefault) SetOwnsAtom(false);
		AttachDocument(copy.GetDocument());
	}
	#endregion Constructors
	#region Overrides
	//=  valid only when the common validation passes and the atom is a dictionary.
	public override bool Initialize(Atom atom,IndirectObject store) { return base.Initialize(atom,store) && GetAtom() is DictAtom; }
	//[[Description("[Internal Use Only] Gets a list of all possible child objects.")]]
	internal override void CollectKeys(List<string> childNames) {
		base.CollectKeys(childNames);
		childNames.AddRange(new string[] { "TH:Scope", "TH:Key" });
	}
	//[[Description("[Internal Use Only] Determines whether a child object is fixed, unique, or can be duplicated.")]]
	public override ElementFlags GetKeyKind(string childName) {
		ElementFlags result = base.GetKeyKind(childName);
		if(result!=ElementFlags.None) return result;
		// Scope and Key are fixed single entries, while Sum may appear as a unique child.
		switch(childName) { case "Artifact": case "TH:Scope": case "TH:Key": result=ElementFlags.Fixed1; break; case "TH:Sum": result=ElementFlags.UniqueChild; break; }
		return result;
	}
	//[[Description("[Internal Use Only] Passes the current contents to a visitor.")]]
	public override void Accept(ContentVisitor data) {
		try {
			if(!data.BeginElement(this)) return; base.Accept(data); SetVisitor(data);
			// Nothing is emitted when the value is missing or equals "TH".
			data.BeginKey("Artifact"); { string temp=GetTitle(); if(temp!="TH" && temp!=null) data.ProcessOperator(temp); }
			// Only a missing label affects the visitor, by opening a block.
			data.BeginKey("TH:Scope"); { var temp=GetLabel(); if(temp==null) data.BeginBlock(); }
			// Only a missing count opens a block. A present count emits nothing.
			data.BeginKey("TH:Key"); { var temp=GetCount(); if(temp==null) data.BeginBlock(); }
			// The value is read here but nothing reaches the visitor for this key.
			data.BeginKey("TH:Sum"); { var temp=GetDescription(); } //Discarded unused value
		} catch(Exception ex) { data.ReportError(this,ex); } finally { SetVisitor(null); data.EndElement(this); }
	}
	#endregion Overrides
	#region Properties
	//=  applies to: TH
	public string GetTitle() {
		return GetStringValue("Artifact");
	}
	//=  applies to: TH
	public void SetTitle(string value) {
		SetStringValue("Artifact",value);
	}
	//=  applies to: TH
	public string GetLabel() {
		return GetStringValue("TH:Scope");
	}
	//=  applies to: TH
	public void SetLabel(string value) {
		SetStringValue("TH:Scope",value);
	}
	//=  applies to: TH
	public int ? GetCount() {
		return GetIntValue("TH:Key");
	}
	//=  applies to: TH
	public void SetCount(int ? value) {
		SetIntValue("TH:Key",value);
	}
	//=  applies to: TH
	public string GetDescription() {
		// Sum is stored as a name value, unlike the string-valued Scope and Artifact keys.
		return GetNameValue("TH:Sum");
	}
	//=  applies to: TH
	public void SetDescription(string value) {
		SetNameValue("TH:Sum",value);
	}
	#endregion Properties
	#region ResetElements
	//[[Description("[Internal Use Only] Find and reset references to actual child objects.")]]
	public override void ResetElements() { base.ResetElements(); }
	#endregion ResetElements
}
