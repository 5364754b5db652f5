using System.Collections.Generic;
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue;

#pragma warning disable CS1591 // no xmldocs

internal partial class AnnotationElement4 : Element 
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected LinkElement Target;
	
	/// <summary>Empty constructor.</summary>
	public AnnotationElement4() : base(){ }
	
	/// <summary>Constructor wrapping a specific BTree.</summary>
	/// <param name="atom">The name of the Element.</param>
	/// <param name="b">The BTree to wrap.</param>
	public AnnotationElement4(Atom atom, ParseContext b) : this()
	{
		// Both constructors throw rather than leave an element wrapping data of the wrong shape.
		if (!IsValid(atom, b)) throw new ArgumentException("Could not initialize element");
	}
	
	/// <summary>Constructor wrapping an existing BTree.</summary>
	/// <param name="b">The BTree to wrap.</param>
	public AnnotationElement4(ParseContext b) : this()
	{
		if (!__nd9102399f31803ef01d79549(b)) throw new ArgumentException("Could not initialize element");
	}
	
	/// <summary>General purpose constructor.</summary>
	/// <param name="a">The Element to copy data from.</param>
	/// <param name="copy">Whether to copy (true) or share (false) the underlying data.</param>
	public AnnotationElement4(Element a, InitMode copy = default(InitMode)) : this()
	{
		// With any mode other than Copy or Share, algc is not called and the default set by the
		// base constructor stands.
		if (copy == InitMode.Copy) algc(true);
		if (copy == InitMode.Share) algc(false);
		__ne206b58d82add01ce440cdd3(a.algm());
	}
	
	/// <summary>Returns true if the BTree is the correct type for this Element.</summary>
	/// <param name="b">BTree to test.</param>
	public override bool IsValid(Atom a, ParseContext b){ return base.IsValid(a, b) && algo() is AtomDictionary;}

	internal override void AddKeys(List<string> list)
	{
		base.AddKeys(list);
		// Advertised keys for this element; GetKeyFlags below reports Resources as Valid and Dict
		// as Advertised.
		list.AddRange(new string[]{@"Resources", @"Dict"});
	}
	
	/// <summary>Checks this node only and returns tree status</summary>
	/// <param name="name">Name of child node to check</param>
	public override ElementFlags GetKeyFlags(string name)
	{
		ElementFlags ts = base.GetKeyFlags(name);
		// Flags from the base class take priority, then the appearance group, and only then the
		// local key names.
		if (ts != 0) return ts;
		ElementGroup6 element = GetAppearance();
		if (element != null)
		{
			ts = element.GetFlagsForName(name);
			if (ts != 0) return ts;
		}
		if (name == @"Resources")
			ts = ElementFlags.Valid;
		else if (name == @"Dict")
			ts = ElementFlags.Advertised;
		return ts;
	}
	
	#region Element Methods (Public)
	
	/// <dfn>Puts all data into an ElementDetokenizer</dfn>
	/// <param name="det">The ElementDetokenizer to write to.</param>
	public override void Write(ElementWriter det)
	{
		try {
			// Returning early when the writer refuses this element; the finally block still runs
			// and closes it.
			if  (!det.__n44b977c5a62e178b77d1971d(this)) return;
			base.Write(det);
			algk(det);

			ElementGroup6 appearance = GetAppearance();
			if  (appearance != null) appearance.WriteTo(det);

			det.__n44b977c5a62e178b77d1971d(@"Resources");
			String tmpstr0 = GetKind();
			if  (tmpstr0 == null) det.__n939bf9a9f8b22deef6899a7c();
			// Resources values other than the five listed names and null are reported to the
			// writer as unexpected.
			if  (tmpstr0 != @"Value1" && tmpstr0 != @"Value2" && tmpstr0 != @"Value3" && tmpstr0 != @"Value4" && tmpstr0 != @"Value5" && tmpstr0 != null) det.__nb37deacc37298ade0c624e89(tmpstr0);

			det.__n44b977c5a62e178b77d1971d(@"Dict");
			LinkElement tmpele1 = dsj();
			if  (tmpele1 != null)
			{
				// A linked element with no owner is first attached through algj before being
				// written.
				if (tmpele1.algn() == null && algj() != null) algj().__ne3881a5bc3975940b2d1c5f9();
				tmpele1.Write(det);
			}
							return;
		}
		catch (Exception ex) { det.__n5af374e949600c2c55db5594(this,ex); }
		finally { algk(null); det.__nc727bfa483894b81e42e2a03(this);}
	}

	public ElementGroup6 GetAppearance() { return alht(); }

	public String GetKind()
	{
		return alhb(@"Resources");
	}

	public void SetKind(String value)
	{
		alhc(@"Resources", value);
	}

	#endregion //Element Methods (Public)
	
	#region Element Methods (Internal)

	#endregion //Element Methods (Internal)
	
	#region Clean up
	
	/// <summary>Sheds all data.</summary>
	public override void ReleaseResources()
	{
		base.ReleaseResources();
		Target = null;
	}
	
	#endregion //Clean up
}
