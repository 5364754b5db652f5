using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Element used internally and not available as part of the public API.
/// </summary>
sealed partial class FieldElement : GroupElement15
{
	#region Variables

	/// <summary>
	/// The field is not assigned in the shown code and is only cleared on release.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected GroupElement14 Script;

	#endregion Variables

	#region Constructors

	/// <summary>
	/// Constructs an instance of the element.
	/// </summary>
	public FieldElement()
	{
	}

	/// <summary>
	/// Constructs an instance of the element from an atom.
	/// </summary>
	/// <param name="attr">The atom.</param>
	/// <param name="iObject">The indirect object.</param>
	public FieldElement(Atom attr, IndirectObject iObject) : this()
	{
		// A false result from the base initialiser is turned into an ArgumentException.
		if(this.Initialize(attr, iObject) == false) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	/// <summary>
	/// Constructs an instance of the element from an indirect object.
	/// </summary>
	/// <param name="iObject">The indirect object.</param>
	public FieldElement(IndirectObject iObject) : this()
	{
		if(this.Initialize(iObject) == false) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	/// <summary>
	/// Constructs a copy of an element.
	/// </summary>
	/// <param name="attr">The element to copy.</param>
	/// <param name="copyType">The type of copy operation to perform.</param>
	public FieldElement(Element attr, CreateMode copyType = CreateMode.Full) : this()
	{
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
		attrBag.AddRange(new string[] {ManifestStrings.ResolveString(-42045496)});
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
		if(sAttributeName == ManifestStrings.ResolveString(-42045496)) {return ElementFlags.Required;}
		if(sAttributeName == ManifestStrings.ResolveString(-42017262)) {return ElementFlags.Required;}
		if(sAttributeName == ManifestStrings.ResolveString(-42055035)) {return ElementFlags.Required;}
		if(sAttributeName == ManifestStrings.ResolveString(-42017181)) {return ElementFlags.Required;}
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
			sTmpScrap = this.GetKind();
			// A missing kind opens a block, the default kind is ignored, and any other kind is
			// reported.
			if(sTmpScrap == null) iBuilder.BeginBlock();
			else if(sTmpScrap != ManifestStrings.ResolveString(-42070290)) iBuilder.ProcessOperator(sTmpScrap);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42017262));
			GroupElement14 cviTmpScrap;
			cviTmpScrap = this.GetScript();
			if(cviTmpScrap != null)
			{
				// A script group that is not reached through a reference closes the current block
				// before it is visited.
				if(cviTmpScrap.GetReference() == null && this.GetVisitor() != null) this.GetVisitor().EndBlock();
				cviTmpScrap.Accept(iBuilder);
			}
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42055035));
			// The notes are read but not checked, so only a failure while reading them is
			// reported.
			this.GetNotes();
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42017181));
			string sPattern;
			sPattern = this.GetCode();
			// Null and the four listed codes are accepted; any other code is reported.
			if(sPattern != ManifestStrings.ResolveString(-42059133) && sPattern != ManifestStrings.ResolveString(-42059605) && sPattern != ManifestStrings.ResolveString(-42017165) && sPattern != ManifestStrings.ResolveString(-42017201) && sPattern != null) iBuilder.ProcessOperator(sPattern);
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
	
	/// <summary>
	/// Gets the notes.
	/// </summary>
	public string GetNotes()
	{
		return this.GetNameValue(ManifestStrings.ResolveString(-42055035));
	}

	/// <summary>
	/// Sets the notes.
	/// </summary>
	/// <param name="value">The notes.</param>
	public void SetNotes(string value)
	{
		this.SetNameValue(ManifestStrings.ResolveString(-42055035),value);
	}

	/// <summary>
	/// Gets the code.
	/// </summary>
	public string GetCode()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42017181));
	}

	/// <summary>
	/// Sets the code.
	/// </summary>
	/// <param name="value">The code.</param>
	public void SetCode(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42017181),value);
	}

	#endregion Attributes

	///<exclude/>
	public override void ResetElements()
	{
		// explicitly null reference members to help the gc
		base.ResetElements();
		this.Script = null;
	}
}
