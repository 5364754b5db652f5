using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
/// <summary>Describes a Table.</summary>
internal sealed partial class ContainerElement4 : Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DictElement<ListContainerElement> Items;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<TypedArrayElement> Rows;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<TypedArrayElement> Columns;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<TypedArrayElement> Cells;

	#region Constructors
	/// <summary>Create an empty Table.</summary>
	public ContainerElement4() { SetOwnsAtom(true); }
	/// <summary>[Internal Use Only] Create an object from a serialized image.</summary>
	/// <param name="atom"></param>
	/// <param name="store"></param>
	/// <exception cref="ArgumentException">Atom is not valid for this element.</exception>
	public ContainerElement4(Atom atom,IndirectObject store) : this()	{
		if(!Initialize(atom,store)) throw new ArgumentException("Atom is not valid for this element.");
	}
	/// <summary>[Internal Use Only] Create an object from a serialized image.</summary>
	/// <param name="store"></param>
	/// <exception cref="ArgumentException">Atom is not valid for this element.</exception>
	public ContainerElement4(IndirectObject store) : this()	{
		if(!Initialize(store)) throw new ArgumentException("Atom is not valid for this element.");
	}
	/// <summary>Create a Table based on some other element.</summary>
	/// <param name="copy">Element to copy from.  Cannot be null.</param>
	/// <param name="att">Specify if attributes should be shared, copied, or used as a template.</param>
	public ContainerElement4(Element copy,CreateMode att = CreateMode.None) : this()	{
		if(att==CreateMode.SetDefault) SetOwnsAtom(true);
		if(att==CreateMode.ClearDefault) SetOwnsAtom(false);
		AttachDocument(copy.GetDocument());
	}
	#endregion Constructors
	#region Overrides
	//=  valid only when the common validation passes and the atom is a dictionary.
	public override bool Initialize(Atom atom,IndirectObject store) { return base.Initialize(atom,store) && GetAtom() is DictAtom; }
	//[[Description("[Internal Use Only] Determines whether a child object is fixed, unique, or can be duplicated.")]]
	public override ElementFlags GetKeyKind(string childName) {
		ElementFlags result = base.GetKeyKind(childName);
		if(result!=ElementFlags.None) return result;
		// The base classification takes priority. These keys are unique children, not fixed single
		// values.
		switch(childName) { case "Artifact": case "Table": case "TH": case "TBody": case "TFoot": result=ElementFlags.UniqueChild; break; }
		return result;
	}
	//[[Description("[Internal Use Only] Passes the current contents to a visitor.")]]
	public override void Accept(ContentVisitor data) {
		try {
			if(!data.BeginElement(this)) return; base.Accept(data); SetVisitor(data);
			// Nothing is emitted when the value is missing or equals "Table".
			data.BeginKey("Artifact"); { string temp=GetName11(); if(temp!="Table" && temp!=null) data.ProcessOperator(temp); }
			// Every non-null entry of the dictionary is visited in enumerator order. Null values
			// are skipped.
			data.BeginKey("Table"); { DictElement<ListContainerElement> temp=GetItems(); if(temp!=null) using(DictElement<ListContainerElement>.DictionaryEnumerator en=temp.GetDictEnumerator()) { while(en.MoveNext()) { KeyValuePair<string,ListContainerElement> kvt=en.Current; if(kvt.Value!=null) kvt.Value.Accept(data); } } }
			data.BeginKey("TH"); { ArrayElement<TypedArrayElement> temp=GetRows(); if(temp!=null) { int p=temp.Count;
			// The visitor is attached to the field for the duration of the loop and always cleared
			// by finally, even when an item throws. The count is read once, before the loop.
			try { Rows.SetVisitor(GetVisitor()); for(int n=0;n<p;++n) { TypedArrayElement item=temp[n]; if(item!=null) item.Accept(data); } } finally { Rows.SetVisitor(null); } } }
			data.BeginKey("TBody"); { ArrayElement<TypedArrayElement> temp=GetColumns(); if(temp!=null) { int p=temp.Count;
			// Same pattern as above: the visitor is attached for the loop and cleared in finally.
			try { Columns.SetVisitor(GetVisitor()); for(int n=0;n<p;++n) { TypedArrayElement item=temp[n]; if(item!=null) item.Accept(data); } } finally { Columns.SetVisitor(null); } } }
			data.BeginKey("TFoot"); { ArrayElement<TypedArrayElement> temp=GetCells(); if(temp!=null) { int p=temp.Count;
			// Same pattern as above: the visitor is attached for the loop and cleared in finally.
			try { Cells.SetVisitor(GetVisitor()); for(int n=0;n<p;++n) { TypedArrayElement item=temp[n]; if(item!=null) item.Accept(data); } } finally { Cells.SetVisitor(null); } } }
		} catch(Exception ex) { data.ReportError(this,ex); } finally { SetVisitor(null); data.EndElement(this); }
	}
	#endregion Overrides
	#region Properties
	//=  applies to: Table
	public string GetName11() {
		return GetStringValue("Artifact");
	}
	//=  applies to: Table
	public void SetName(string value) {
		SetStringValue("Artifact",value);
	}
	#endregion Properties
	#region ResetElements
	//[[Description("[Internal Use Only] Find and reset references to actual child objects.")]]
	public override void ResetElements() { base.ResetElements(); Items=null; Rows=null; Columns=null; Cells=null; }
	#endregion ResetElements
}
