/*
 * Keeps a page element's attributes under resolved-string keys and reports them to a
 * ContentVisitor. CollectKeys names two automatic keys, GetKeyKind maps each key to flags, and
 * Accept walks the attributes in a fixed order. For each attribute, Accept calls BeginKey and then
 * passes the value through BeginBlock or ProcessOperator, or recurses into child elements. The
 * protected fields hold the child elements that Accept reaches through its getters. ResetElements
 * clears those fields after the base reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Element used internally and not available as part of the public API.
/// </summary>
sealed partial class PageElement : ElementBase3
{
	#region Variables

	/// <summary>
	/// Accept calls SetVisitor on this field whenever GetNumberBuffer returns a list, so the field
	/// must be set whenever the getter yields one; the same holds for StringBuffer, Ratios and
	/// Children.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<double> NumberBuffer;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<string> StringBuffer;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected GroupElement16 Header;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Ratios;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.Element Body;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected SimpleElement2 Footer;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Children;

	#endregion Variables

	#region Constructors

	/// <summary>
	/// Constructs an instance of the element.
	/// </summary>
	public PageElement()
	{
		// Ownership defaults to true here; the copy constructor may change it afterwards.
		this.SetOwnsAtom(true);
	}

	/// <summary>
	/// Constructs an instance of the element from an atom.
	/// </summary>
	/// <param name="attr">The atom.</param>
	/// <param name="iObject">The indirect object.</param>
	public PageElement(Atom attr, IndirectObject iObject) : this()
	{
		// A failed Initialize turns construction into an ArgumentException rather than leaving a
		// half-built element.
		if(this.Initialize(attr, iObject) == false) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	/// <summary>
	/// Constructs an instance of the element from an indirect object.
	/// </summary>
	/// <param name="iObject">The indirect object.</param>
	public PageElement(IndirectObject iObject) : this()
	{
		if(this.Initialize(iObject) == false) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	/// <summary>
	/// Constructs a copy of an element.
	/// </summary>
	/// <param name="attr">The element to copy.</param>
	/// <param name="copyType">The type of copy operation to perform.</param>
	public PageElement(Element attr, CreateMode copyType = CreateMode.Full) : this()
	{
		// Shallow keeps ownership true, Deep sets it false, and Full leaves the true set by the
		// default constructor.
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
		// These two keys are also the first two that Accept visits.
		attrBag.AddRange(new string[] {ManifestStrings.ResolveString(-42070989),ManifestStrings.ResolveString(-42019827)});
	}

	/// <summary>
	/// Returns the flags for an attribute.
	/// </summary>
	/// <param name="sAttributeName">The attribute name.</param>
	/// <returns>The flags for the attribute.</returns>
	public override ElementFlags GetKeyKind(string sAttributeName)
	{
		ElementFlags btfResult = base.GetKeyKind(sAttributeName);
		// Flags from the base class take precedence; a key is checked against this class's list
		// only when the base returns None.
		if(btfResult != ElementFlags.None) return(btfResult);
		// A null name skips every comparison and yields None.
		if(sAttributeName != null)
		{
			if(sAttributeName == ManifestStrings.ResolveString(-42070989)) {return ElementFlags.Required;}
			if(sAttributeName == ManifestStrings.ResolveString(-42019827)) {return ElementFlags.Required;}
			// This key's flags combine Required with whatever flags GetStringBuffer yields.
			if(sAttributeName == ManifestStrings.ResolveString(-42023202)) {return PageElement2.CombineFlags(this.GetStringBuffer(), ElementFlags.Required);}
			if(sAttributeName == ManifestStrings.ResolveString(-42072913)) {return ElementFlags.Required;}
			if(sAttributeName == ManifestStrings.ResolveString(-42072924)) {return ElementFlags.ByElement;}
			if(sAttributeName == ManifestStrings.ResolveString(-42072899)) {return ElementFlags.Required;}
			if(sAttributeName == ManifestStrings.ResolveString(-42074012)) {return ElementFlags.Initializer;}
			if(sAttributeName == ManifestStrings.ResolveString(-42023296)) {return ElementFlags.GlobalScope;}
			if(sAttributeName == ManifestStrings.ResolveString(-42018137)) {return ElementFlags.InternalOnly;}
		}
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
			// Returning here still runs the finally block, so EndElement is called even when
			// BeginElement declined the element.
			if(iBuilder.BeginElement(this) == false) return;
			base.Accept(iBuilder);
			// The visitor is stored so that the array loops below can hand it to their buffers
			// through GetVisitor.
			this.SetVisitor(iBuilder);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42070989));
			string sTmpScrap;
			sTmpScrap = this.GetSource();
			// A missing source opens a block; one resolved value is skipped, and any other value
			// goes to ProcessOperator.
			if(sTmpScrap == null) iBuilder.BeginBlock();
			else if(sTmpScrap != ManifestStrings.ResolveString(-42021265)) iBuilder.ProcessOperator(sTmpScrap);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42019827));
			IList<double> drTmpScrap1;
			drTmpScrap1 = this.GetNumberBuffer();
			// A null list opens a block. For a non-null list the items are read, but none is
			// passed to the visitor.
			if(drTmpScrap1 == null) iBuilder.BeginBlock();
			if(drTmpScrap1 != null)
			{
				int n=drTmpScrap1.Count;
				try
				{
					this.NumberBuffer.SetVisitor(this.GetVisitor());
					for(int i=0; i<n; i++)
					{
						double drItem=drTmpScrap1[i];
					}
				}
				finally {this.NumberBuffer.SetVisitor(null);}
			}
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42023202));
			IList<string> sTmpScrap1;
			sTmpScrap1 = this.GetStringBuffer();
			// Unlike the number list, a null string list opens no block.
			if(sTmpScrap1 != null)
			{
				int n=sTmpScrap1.Count;
				// The visitor is told the expected count of 2 and the actual count; for 3 items
				// this calls SetSize(2,3), and all 3 are still walked.
				if(n != 2) iBuilder.SetSize(2,n);
				try
				{
					this.StringBuffer.SetVisitor(this.GetVisitor());
					for(int i=0; i<n; i++)
					{
						string sItem=sTmpScrap1[i];
						// An item reaches ProcessOperator only if it is non-null and matches none
						// of the ten resolved values.
						if(sItem != null
							&& sItem != ManifestStrings.ResolveString(-42021223)
							&& sItem != ManifestStrings.ResolveString(-42072950)
							&& sItem != ManifestStrings.ResolveString(-42046147)
							&& sItem != ManifestStrings.ResolveString(-42070877)
							&& sItem != ManifestStrings.ResolveString(-42023162)
							&& sItem != ManifestStrings.ResolveString(-42023152)
							&& sItem != ManifestStrings.ResolveString(-42023072)
							&& sItem != ManifestStrings.ResolveString(-42070850)
							&& sItem != ManifestStrings.ResolveString(-42070897)
							&& sItem != ManifestStrings.ResolveString(-42070894)) iBuilder.ProcessOperator(sItem);
					}
				}
				finally {this.StringBuffer.SetVisitor(null);}
			}
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42072913));
			GroupElement16 drTmpScrap;
			drTmpScrap = this.GetHeader();
			if(drTmpScrap != null) drTmpScrap.Accept(iBuilder);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42072924));
			IList<double> drTmpScrap2;
			drTmpScrap2 = this.GetRatios();
			if(drTmpScrap2 != null)
			{
				int n=drTmpScrap2.Count;
				try
				{
					this.Ratios.SetVisitor(this.GetVisitor());
					for(int i=0; i<n; i++)
					{
						double drItem=drTmpScrap2[i];
						// Only values outside 0 to 1 are reported: -0.5 and 1.2 go to
						// ProcessOperator, while 0.0 and 1.0 pass silently.
						if(drItem < 0.0) iBuilder.ProcessOperator(drItem.ToString());
						if(drItem > 1.0) iBuilder.ProcessOperator(drItem.ToString());
					}
				}
				finally {this.Ratios.SetVisitor(null);}
			}
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42072899));
			Element eTmpScrap2;
			eTmpScrap2 = this.GetBodyElement();
			if(eTmpScrap2 != null) eTmpScrap2.Accept(iBuilder);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42074012));
			string sPattern;
			sPattern = this.Text;
			// Text is reported unless it is null or equals one of three resolved values.
			if(sPattern != ManifestStrings.ResolveString(-42019812) && sPattern != ManifestStrings.ResolveString(-42019741) && sPattern != ManifestStrings.ResolveString(-42019765) && sPattern != null) iBuilder.ProcessOperator(sPattern);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42023296));
			SimpleElement2 cxpTmpScrap;
			cxpTmpScrap = this.GetFooterElement();
			if(cxpTmpScrap != null) cxpTmpScrap.Accept(iBuilder);
			iBuilder.BeginKey(ManifestStrings.ResolveString(-42018137));
			WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> eaTmpScrap;
			eaTmpScrap = this.GetChildElements();
			if(eaTmpScrap != null)
			{
				int n=eaTmpScrap.Count;
				try
				{
					this.Children.SetVisitor(this.GetVisitor());
					for(int i=0; i<n; i++)
					{
						Element eArrayItem=eaTmpScrap[i];
						// Null entries in the child array are skipped; each other child visits
						// itself with the same visitor.
						if(eArrayItem != null) eArrayItem.Accept(iBuilder);
					}
				}
				finally {this.Children.SetVisitor(null);}
			}
			// Leaves through the finally block. Any exception raised above is passed to
			// ReportError instead of propagating.
			return;
		}
		catch(Exception ex) {iBuilder.ReportError(this,ex);}
		finally
		{
			// Runs after a normal return, an early return or a reported error, so the visitor is
			// always cleared and each BeginElement call is matched by EndElement.
			this.SetVisitor(null);
			iBuilder.EndElement(this);
		}
	}

	#endregion Element

	#region Attributes

	/// <summary>
	/// Gets or sets the caption.
	/// </summary>
	public override string Text
	{
		// The caption is stored as a string value under the key that GetKeyKind flags as
		// Initializer.
		get {return this.GetStringValue(ManifestStrings.ResolveString(-42074012));}
		set {this.SetStringValue(ManifestStrings.ResolveString(-42074012), value);}
	}

	#endregion Attributes

	///<exclude/>
	public override void ResetElements()
	{
		// explicitly null reference members to help the gc
		base.ResetElements();
		// These are the cached child references that Accept reaches through its getters.
		this.NumberBuffer = null;
		this.StringBuffer = null;
		this.Header = null;
		this.Ratios = null;
		this.Body = null;
		this.Footer = null;
		this.Children = null;
	}

	/// <summary>
	/// Two factory slots that are static, so all PageElement instances share them.
	/// </summary>
	private static class ElementHandlers
	{
		public static Element.ElementFactory ElementStart;
		public static Element.ElementFactory ElementEnd;
	}
}
