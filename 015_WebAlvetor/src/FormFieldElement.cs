/*
 * Wraps a dictionary-backed element whose Write pass walks a fixed sequence of keys, announcing
 * each to the writer and handing it any value outside an accepted set or range, or a required
 * value that is absent. Getters and setters pair each key with a typed helper, and their names do
 * not match the keys they touch: GetWidth reads FontFamily, GetRotation reads FontWeight and
 * GetValue reads Ascent. GetKeyFlags marks eleven names as Valid, and AddKeys contributes FontName
 * and FontFamily.
 */
using System.Collections.Generic;
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue;

internal sealed class FormFieldElement : Element 
{
	/// <summary>Empty constructor.</summary>
	public FormFieldElement() : base(){ }



	/// <summary>Constructor wrapping a specific BTree.</summary>
	/// <param name="atom">The name of the Element.</param>
	/// <param name="b">The BTree to wrap.</param>
	public FormFieldElement(Atom atom, ParseContext b) : this()
	{
		if (!IsValid(atom, b)) throw new ArgumentException("Could not initialize element");
	}
	
	/// <summary>Constructor wrapping an existing BTree.</summary>
	/// <param name="b">The BTree to wrap.</param>
	public FormFieldElement(ParseContext b) : this()
	{
		if (!__nd9102399f31803ef01d79549(b)) throw new ArgumentException("Could not initialize element");
	}
	
	/// <summary>General purpose constructor.</summary>
	/// <param name="a">The Element to copy data from.</param>
	/// <param name="copy">Whether to copy (true) or share (false) the underlying data.</param>
	public FormFieldElement(Element a, InitMode copy = default(InitMode)) : this()
	{
		// Copy passes true to algc and Share passes false; any other InitMode value calls neither
		// before a.algm() is handed on.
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
		// Appends FontName and FontFamily after the keys the base adds.
		list.AddRange(new string[]{@"FontName", @"FontFamily"});
	}
	
	/// <summary>Checks this node only and returns tree status</summary>
	/// <param name="name">Name of child node to check</param>
	public override ElementFlags GetKeyFlags(string name)
	{
		ElementFlags ts = base.GetKeyFlags(name);
		// A name the base already flags keeps that result.
		if (ts != 0) return ts;
		// A null name matches no case; like every unlisted name, FontName and FontFamily included,
		// it returns zero.
		switch (name)
		{
			case @"Type":
			case @"U":
			case @"C":
			case @"F":
			case @"D":
			case @"Flags":
			case @"FontBBox":
			case @"FontLicense":
			case @"CharSet":
			case @"Descent":
			case @"O":
				ts = ElementFlags.Valid;
				break;
		}
		return ts;
	}
	
	
	#region Element Methods (Public)
	
	/// <dfn>Puts all data into an ElementDetokenizer</dfn>
	/// <param name="det">The ElementDetokenizer to write to.</param>
	public override void Write(ElementWriter det)
	{
		// An exception anywhere in the pass goes to the writer with this element instead of
		// propagating, and the finally block clears algk and makes the writer's closing call in
		// every case.
		try {
			// If the writer declines this element nothing is written, but the finally block still
			// runs.
			if  (!det.__n44b977c5a62e178b77d1971d(this)) return;
			base.Write(det);
			algk(det);

			det.__n44b977c5a62e178b77d1971d(@"Type");
			String tmpstr0 = GetContents();
			// Type passes only as FontDescriptor or when absent; any other string goes to the
			// writer.
			if  (tmpstr0 != @"FontDescriptor" && tmpstr0 != null) det.__nb37deacc37298ade0c624e89(tmpstr0);
			det.__n44b977c5a62e178b77d1971d(@"FontName");
			// FontName is required: a null value triggers __n939bf9a9f8b22deef6899a7c on the
			// writer.
			if  (GetName() == null) det.__n939bf9a9f8b22deef6899a7c();

			det.__n44b977c5a62e178b77d1971d(@"FontFamily");
			// FontFamily is read as a number through GetWidth, and an absent value triggers the
			// same call.
			if  (!GetWidth().HasValue) det.__n939bf9a9f8b22deef6899a7c();
			det.__n44b977c5a62e178b77d1971d(@"FontStretch");
			String tmpstr3 = GetAlignment();
			// FontStretch accepts four fixed strings or null; anything else is passed to the
			// writer.
			if  (tmpstr3 != @"FontWeight" && tmpstr3 != @"FontStretch" && tmpstr3 != @"Dict" && tmpstr3 != @"Yeah!" && tmpstr3 != null) det.__nb37deacc37298ade0c624e89(tmpstr3);
			det.__n44b977c5a62e178b77d1971d(@"FontWeight");
			int? tmpint4 = GetRotation();
			// FontWeight must be at least 1: 0 or -3 is passed to the writer as text, while null
			// passes because the lifted comparison is false.
			if  ((tmpint4 < 1) ) det.__nb37deacc37298ade0c624e89(tmpint4.ToString());
			det.__n44b977c5a62e178b77d1971d(@"Flags");
			GetHidden();
			det.__n44b977c5a62e178b77d1971d(@"FontBBox");
			GetCaption();
			det.__n44b977c5a62e178b77d1971d(@"FontLicense");
			GetHint();
			det.__n44b977c5a62e178b77d1971d(@"CharSet");
			GetStyle();
			det.__n44b977c5a62e178b77d1971d(@"Descent");
			GetLabel();
			det.__n44b977c5a62e178b77d1971d(@"Ascent");
			String tmpstr5 = GetValue();
			// Ascent accepts two fixed strings or null; anything else is passed to the writer.
			if  (tmpstr5 != @"Value1" && tmpstr5 != @"Value2" && tmpstr5 != null) det.__nb37deacc37298ade0c624e89(tmpstr5);
											return;
		}
		catch (Exception ex) { det.__n5af374e949600c2c55db5594(this,ex); }
		finally { algk(null); det.__nc727bfa483894b81e42e2a03(this);}
	}
	
	
	/// <summary>Atom of Type: name</summary>
	public String GetContents()
	{
		return alhb(@"Type");
	}
	
	/// <summary>Atom of Type: name</summary>
	public void SetContents(String value)
	{
		alhc(@"Type", value);
	}

	public String GetName()
	{
		// Text keys checked against fixed strings in Write use alhb, while FontName and the other
		// free text keys use alhh.
		return alhh(@"FontName");
	}
	
	public void SetName(String value)
	{
		alhi(@"FontName", value);
	}

	public double? GetWidth()
	{
		// The value under FontFamily is a nullable double.
		return alhf(@"FontFamily");
	}
	
	public void SetWidth(double? value)
	{
		alhg(@"FontFamily", value);
	}

	public String GetAlignment()
	{
		return alhb(@"FontStretch");
	}
	
	public void SetAlignment(String value)
	{
		alhc(@"FontStretch", value);
	}

	public int? GetRotation()
	{
		// FontWeight holds a nullable int.
		return alhd(@"FontWeight");
	}
	
	public void SetRotation(int? value)
	{
		alhe(@"FontWeight", value);
	}

	public bool? GetHidden()
	{
		// Flags is stored as a nullable bool.
		return alhj(@"Flags");
	}
	
	public void SetHidden(bool? value)
	{
		alhk(@"Flags", value);
	}

	public String GetCaption()
	{
		// GetCaption, GetHint, GetStyle and GetLabel read FontBBox, FontLicense, CharSet and
		// Descent respectively.
		return alhh(@"FontBBox");
	}
	
	public void SetCaption(String value)
	{
		alhi(@"FontBBox", value);
	}

	public String GetHint()
	{
		return alhh(@"FontLicense");
	}
	
	public void SetHint(String value)
	{
		alhi(@"FontLicense", value);
	}

	public String GetStyle()
	{
		return alhh(@"CharSet");
	}
	
	public void SetStyle(String value)
	{
		alhi(@"CharSet", value);
	}

	public String GetLabel()
	{
		return alhh(@"Descent");
	}
	
	public void SetLabel(String value)
	{
		alhi(@"Descent", value);
	}

	public String GetValue()
	{
		// Ascent is read with alhb, in line with its check against two fixed strings in Write.
		return alhb(@"Ascent");
	}
	
	public void SetValue(String value)
	{
		alhc(@"Ascent", value);
	}
	#endregion //Element Methods (Public)

	#region Element Methods (Internal)

	#endregion //Element Methods (Internal)
	
	#region Clean up

	/// <summary>Sheds all data.</summary>
	public override void ReleaseResources()
	{
		// Nothing is released beyond the base's data, since this class keeps no fields of its own.
		base.ReleaseResources();
	}
	
	#endregion //Clean up
}
