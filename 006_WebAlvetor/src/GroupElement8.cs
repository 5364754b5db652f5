using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Element used internally and not available as part of the public API.
/// </summary>
sealed partial class GroupElement8 : GroupElement15
{
	#region Variables

	/// <summary>
	/// These fields are never assigned in the shown code and are only cleared on release.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected SimpleElement3 Title;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.Element Image;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.Element Link;

	#endregion Variables

	#region Constructors

	/// <summary>
	/// Constructs an instance of the element.
	/// </summary>
	public GroupElement8()
	{
	}

	/// <summary>
	/// Constructs an instance of the element from an atom.
	/// </summary>
	/// <param name="attr">The atom.</param>
	/// <param name="iObject">The indirect object.</param>
	public GroupElement8(Atom attr, IndirectObject iObject) : this()
	{
		// A false result from the base initialiser is turned into an ArgumentException.
		if(this.Initialize(attr, iObject) == false) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	/// <summary>
	/// Constructs an instance of the element from an indirect object.
	/// </summary>
	/// <param name="iObject">The indirect object.</param>
	public GroupElement8(IndirectObject iObject) : this()
	{
		if(this.Initialize(iObject) == false) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	/// <summary>
	/// Constructs a copy of an element.
	/// </summary>
	/// <param name="attr">The element to copy.</param>
	/// <param name="copyType">The type of copy operation to perform.</param>
	public GroupElement8(Element attr, CreateMode copyType = CreateMode.Full) : this()
	{
		// Full copies keep the ownership given by the parameterless constructor.
		if(copyType == CreateMode.Shallow) this.SetOwnsAtom(true);
		if(copyType == CreateMode.Deep) this.SetOwnsAtom(false);
		this.AttachDocument(attr.GetDocument());
	}

	#endregion Constructors

	#region Element

	/// <summary>
	/// A set of the automatic properties for this element.
	/// </summary>
	/// <param name="attrBag">A list to add properties.</param>
	internal override void CollectKeys(List<string> attrBag)
	{
		base.CollectKeys(attrBag);
		attrBag.AddRange(new string[] {ManifestStrings.ResolveString(-42045496),ManifestStrings.ResolveString(-42071005)});
	}

	/// <summary>
	/// Returns the flags for an attribute.
	/// </summary>
	/// <param name="sAttributeName">The attribute name.</param>
	/// <returns>The flags for the attribute.</returns>
	public override ElementFlags GetKeyKind(string sAttributeName)
	{
		ElementFlags btfResult = base.GetKeyKind(sAttributeName);
		if(btfResult != ElementFlags.None) return(btfResult);
		// Unlike PageElement, a null name is compared directly; string equality with null is
		// simply false, so it still ends as None.
		if(sAttributeName == ManifestStrings.ResolveString(-42045496)) {return ElementFlags.Required;}
		if(sAttributeName == ManifestStrings.ResolveString(-42070790)) {return ElementFlags.Required;}
		if(sAttributeName == ManifestStrings.ResolveString(-42071005)) {return ElementFlags.Required;}
		if(sAttributeName == ManifestStrings.ResolveString(-42055011)) {return ElementFlags.Required;}
		return(ElementFlags.None);
	}

	/// <summary>
	/// Passes the element and its attributes to a visitor.
	/// </summary>
	/// <param name="iBuilder">The visitor.</param>
	public override void Accept(ContentVisitor iBuilder)
	{
		try
		{
			if(iBuilder.BeginElement(this) == false) return;
			base.Accept(iBuilder);
			this.SetVisitor(iBuilder);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42045496));
			string sTmpScrap;
			// A missing kind opens a block, the default kind is ignored, and any other kind is
			// sent as an operator.
			sTmpScrap = this.GetKind();
			if(sTmpScrap == null) iBuilder.BeginBlock();
			else if(sTmpScrap != ManifestStrings.ResolveString(-42070305)) iBuilder.ProcessOperator(sTmpScrap);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42070790));
			SimpleElement3 kxTmpScrap;
			kxTmpScrap = this.GetTitle();
			if(kxTmpScrap != null) kxTmpScrap.Accept(iBuilder);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42071005));
			Element eTmpScrap;
			eTmpScrap = this.GetImage();
			// The atom's value is read and discarded, so an atom whose value cannot be read throws
			// here and is reported through ReportError.
			if(eTmpScrap != null && eTmpScrap.GetAtom() is NumberAtom nTmpScrap) {_ = nTmpScrap.IntValue;}
			if(eTmpScrap != null && eTmpScrap.GetAtom() is StringAtom sTmpAtom) {_ = sTmpAtom.Text;}
			// The element is visited whatever type its atom holds.
			if(eTmpScrap != null && eTmpScrap != null) eTmpScrap.Accept(iBuilder);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42055011));
			Element eTmpScrap2;
			eTmpScrap2 = this.GetLink();
			// Only a numeric atom has its value read before the element is visited.
			if(eTmpScrap2 != null && eTmpScrap2.GetAtom() is NumberAtom nTmpScrap2) {_ = nTmpScrap2.IntValue;}
			if(eTmpScrap2 != null && eTmpScrap2 != null) eTmpScrap2.Accept(iBuilder);
			return;
		}
		catch(Exception ex) {iBuilder.ReportError(this,ex);}
		finally
		{
			this.SetVisitor(null);
			iBuilder.EndElement(this);
		}
	}

	#endregion Element

	#region Attributes
	
	#endregion Attributes

	///<exclude/>
	public override void ResetElements()
	{
		// explicitly null reference members to help the gc
		base.ResetElements();
		this.Title = null;
		this.Image = null;
		this.Link = null;
	}

	private static class GroupHandlers
	{
		public static Element.ElementFactory GroupStart;
		public static Element.ElementFactory GroupEnd;
	}
}
