using System;
using System.Collections.Generic;

using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Element used internally and not available as part of the public API.
/// </summary>
sealed class ItemElement : WebAlvetor.IG.Elements.Element
{
	#region Constructors

	/// <summary>
	/// Constructs an instance of the element.
	/// </summary>
	public ItemElement()
	{
	}

	/// <summary>
	/// Constructs an instance of the element from an atom.
	/// </summary>
	/// <param name="attr">The atom.</param>
	/// <param name="iObject">The indirect object.</param>
	public ItemElement(Atom attr, IndirectObject iObject) : this()
	{
		// A false result, including a non-dictionary atom, is turned into an ArgumentException.
		if(this.Initialize(attr, iObject) == false) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	/// <summary>
	/// Constructs an instance of the element from an indirect object.
	/// </summary>
	/// <param name="iObject">The indirect object.</param>
	public ItemElement(IndirectObject iObject) : this()
	{
		if(this.Initialize(iObject) == false) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	/// <summary>
	/// Constructs a copy of an element.
	/// </summary>
	/// <param name="attr">The element to copy.</param>
	/// <param name="copyType">The type of copy operation to perform.</param>
	public ItemElement(Element attr, CreateMode copyType = CreateMode.Full) : this()
	{
		// Full copies keep the ownership given by the parameterless constructor.
		if(copyType == CreateMode.Shallow) this.SetOwnsAtom(true);
		if(copyType == CreateMode.Deep) this.SetOwnsAtom(false);
		this.AttachDocument(attr.GetDocument());
	}

	#endregion Constructors

	#region Element

	/// <summary>
	/// Returns true if the element accepts the atom and holds a dictionary.
	/// </summary>
	/// <param name="iName">The atom.</param>
	/// <param name="iObject">The indirect object.</param>
	/// <returns>True if the element accepts the atom.</returns>
	public override bool Initialize(Atom iName, IndirectObject iObject)
	{
		// The element is accepted only when the base accepts the atom and the resolved atom is a
		// dictionary; any other atom type makes the constructors throw.
		return base.Initialize(iName, iObject) && this.GetAtom() is DictAtom;
	}

	/// <summary>
	/// A set of the automatic properties for this element.
	/// </summary>
	/// <param name="attrBag">A list to add properties.</param>
	internal override void CollectKeys(List<string> attrBag)
	{
		base.CollectKeys(attrBag);
		// Only the location key is listed, although three keys are given flags.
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
		// All three known keys are Required; unknown keys yield None unless the base classifies
		// them.
		if(sAttributeName == ManifestStrings.ResolveString(-42045466)) {return ElementFlags.Required;}
		if(sAttributeName == ManifestStrings.ResolveString(-42045496)) {return ElementFlags.Required;}
		if(sAttributeName == ManifestStrings.ResolveString(-42030402)) {return ElementFlags.Required;}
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
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42045466));
			string sTitle;
			sTitle = this.GetTitle();
			// Null and the default title are accepted; any other title is reported.
			if(sTitle != ManifestStrings.ResolveString(-42022224) && sTitle != null) iBuilder.ProcessOperator(sTitle);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42045496));
			string sTmpScrap;
			sTmpScrap = this.GetLocation();
			// A missing location opens a block; the two listed strings are accepted and anything
			// else is reported.
			if(sTmpScrap == null) iBuilder.BeginBlock();
			else if(sTmpScrap != ManifestStrings.ResolveString(-42018067) && sTmpScrap != ManifestStrings.ResolveString(-42030453)) iBuilder.ProcessOperator(sTmpScrap);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42030402));
			// The spacing is only read, so a read failure is the only problem reported for it.
			this.GetSpacing();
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
	/// Gets the title.
	/// </summary>
	public string GetTitle()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	/// <summary>
	/// Sets the title.
	/// </summary>
	/// <param name="value">The title.</param>
	public void SetTitle(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42045466),value);
	}

	/// <summary>
	/// Gets the location.
	/// </summary>
	public string GetLocation()
	{
		return this.GetStringValue(ManifestStrings.ResolveString(-42045496));
	}

	/// <summary>
	/// Sets the location.
	/// </summary>
	/// <param name="value">The location.</param>
	public void SetLocation(string value)
	{
		this.SetStringValue(ManifestStrings.ResolveString(-42045496),value);
	}

	/// <summary>
	/// Gets the spacing.
	/// </summary>
	public string GetSpacing()
	{
		return this.GetNameValue(ManifestStrings.ResolveString(-42030402));
	}

	/// <summary>
	/// Sets the spacing.
	/// </summary>
	/// <param name="value">The spacing.</param>
	public void SetSpacing(string value)
	{
		this.SetNameValue(ManifestStrings.ResolveString(-42030402),value);
	}
	
	#endregion Attributes

	///<exclude/>
	public override void ResetElements()
	{
		base.ResetElements();
	}
}
