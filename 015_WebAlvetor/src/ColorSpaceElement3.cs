/*
 * Wraps a dictionary-backed element whose Write pass checks each known key in turn: a subtype name
 * under Type, a three-entry number list under S, a three-entry optional-number list under O, a
 * tint under C, and two element lists under V and L whose members write themselves into the same
 * writer. Typed getters and setters read and store single keys through inherited helpers, and
 * GetKeyFlags sorts key names into Valid or Advertised. The four protected array fields are bound
 * to this element's algj() value only while their list is walked in Write, and ReleaseResources
 * clears them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue;

internal sealed partial class ColorSpaceElement3 : Element
{
	/// <summary>
	/// Bound while the S list is walked in Write and reset to null in a finally block, so the
	/// binding ends with that walk even when an exception is thrown.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Components;
	/// <summary>
	/// Follows the same binding pattern as Components, for the O list.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double?> Ranges;
	/// <summary>
	/// Bound while the V list is written.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> ChildElements;
	/// <summary>
	/// Bound while the L list is written.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> AnnotationElements;

	/// <summary>Empty constructor.</summary>
	public ColorSpaceElement3() : base()
	{

	}

	/// <summary>Constructor wrapping a specific BTree.</summary>
	/// <param name="atom">The name of the Element.</param>
	/// <param name="b">The BTree to wrap.</param>
	public ColorSpaceElement3(Atom atom, ParseContext b) : this()
	{
		// Throws when the base check fails or algo() is not an AtomDictionary, so no instance is
		// left over any other atom kind.
		if (!IsValid(atom, b)) throw new ArgumentException("Could not initialize element");
	}
	
	/// <summary>Constructor wrapping an existing BTree.</summary>
	/// <param name="b">The BTree to wrap.</param>
	public ColorSpaceElement3(ParseContext b) : this()
	{
		if (!__nd9102399f31803ef01d79549(b)) throw new ArgumentException("Could not initialize element");
	}
	
	/// <summary>General purpose constructor.</summary>
	/// <param name="a">The Element to copy data from.</param>
	/// <param name="copy">Whether to copy (true) or share (false) the underlying data.</param>
	public ColorSpaceElement3(Element a, InitMode copy = default(InitMode)) : this()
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
		// Appends O after the keys the base adds.
		list.AddRange(new string[]{@"O"});
	}
	
	/// <summary>Checks this node only and returns tree status</summary>
	/// <param name="name">Name of child node to check</param>
	public override ElementFlags GetKeyFlags(string name)
	{
		// A non-zero base result wins; only names the base leaves at zero are sorted here.
		ElementFlags ts = base.GetKeyFlags(name);
		if (ts != 0) return ts;
		if (name != null)
		{
			// Dispatches on length first and then on a character, so a single-letter name is
			// settled by one character test.
			switch (name.Length)
			{
				// Single-letter keys: C, O, V, L and T are Valid, B and D are Advertised, and any
				// other letter stays at zero.
				case 1:
					switch (name[0])
					{
						case 'C':
						case 'O':
						case 'V':
						case 'L':
						case 'T':
							ts = ElementFlags.Valid;
							break;
						case 'B':
						case 'D':
							ts = ElementFlags.Advertised;
							break;
					}
					break;
				case 2:
					switch (name[1])
					{
						case 'O':
							if (name == @"C") ts = ElementFlags.Valid;
							break;
						case 'C':
							if (name == @"V" || name == @"L") ts = ElementFlags.Valid;
							else if (name == @"D") ts = ElementFlags.Advertised;
							break;
						case 'V':
							if (name == @"T") ts = ElementFlags.Valid;
							break;
						case 'T':
							if (name == @"B") ts = ElementFlags.Advertised;
							break;
					}
					break;
				// Type is the only four-character key recognised; names of other lengths, and a
				// null name, return zero.
				case 4:
					if (name == @"Type") ts = ElementFlags.Valid;
					break;
			}
		}
		return ts;
	}
	
	
	#region Element Methods (Public)
	
	/// <dfn>Puts all data into an ElementDetokenizer</dfn>
	/// <param name="det">The ElementDetokenizer to write to.</param>
	public override void Write(ElementWriter det)
	{
		// An exception anywhere in the pass goes to the writer together with this element instead
		// of propagating, and the finally block always clears algk and makes the writer's closing
		// call.
		try {
			// If the writer declines this element nothing is written, but the return still runs
			// the finally block.
			if  (!det.__n44b977c5a62e178b77d1971d(this)) return;
			base.Write(det);
			// algk holds the writer for the length of the pass.
			algk(det);


			// Each key is announced to the writer with this same call before its value is checked.
			det.__n44b977c5a62e178b77d1971d(@"Type");
			String tmpstr0 = GetSubtype();
			// Only Linear or a missing value passes quietly; any other subtype string is handed to
			// the writer.
			if  (tmpstr0 != @"Linear" && tmpstr0 != null) det.__nb37deacc37298ade0c624e89(tmpstr0);

			det.__n44b977c5a62e178b77d1971d(@"S");
			IList<double> tmplst1 = dtu();
			if  (tmplst1 != null)
			{
				int length = tmplst1.Count;
				{
					// A list of any length but three, say two entries, sends the expected count 3
					// and the actual count 2 to the writer, and the walk still goes on.
					if  (length != 3) det.__n5db584360d07c81a5d3b3759(3, length);
					try
					{
						Components.algk(this.algj());
						for (int i = 0; i < length; i++)
						{
							double element = tmplst1[i];

						}
					}
					finally {Components.algk(null);}
				}
			}

			det.__n44b977c5a62e178b77d1971d(@"O");
			IList<double?> tmplst2 = dtw();
			// Unlike S, a null O list triggers __n939bf9a9f8b22deef6899a7c on the writer.
			if  (tmplst2 == null) det.__n939bf9a9f8b22deef6899a7c();
			if  (tmplst2 != null)
			{
				int length = tmplst2.Count;
				{								
					if  (length != 3) det.__n5db584360d07c81a5d3b3759(3, length);
					try
					{
						Ranges.algk(this.algj());
						for (int i = 0; i < length; i++)
						{
							double? element = tmplst2[i];

						}
					}
					finally {Ranges.algk(null);}
				}
			}
			
			det.__n44b977c5a62e178b77d1971d(@"C");
			// Range check on the tint: -0.5 or 1.2 is passed to the writer as text, while 0, 1 and
			// a null tint pass, because lifted comparisons with null are false.
			double? tmpdouble3 = GetTint();
			if  (tmpdouble3 < 0 ) det.__nb37deacc37298ade0c624e89(tmpdouble3.ToString());
			if  (tmpdouble3 > 1 ) det.__nb37deacc37298ade0c624e89(tmpdouble3.ToString());

			det.__n44b977c5a62e178b77d1971d(@"V");
			ArrayElement<Element> lstele4 = dua();
			if  (lstele4 != null)
			{
				int length = lstele4.Count;
				try
				{
					ChildElements.algk(this.algj());
					for (int i = 0; i < length; i++)
					{
						Element element = lstele4[i];
						// Null entries are skipped; every other child writes itself into the same
						// writer.
						if  (element != null) element.Write(det);
					}
				}
				finally {ChildElements.algk(null);}
			}
			
			det.__n44b977c5a62e178b77d1971d(@"T");
			GetHidden();	
			det.__n44b977c5a62e178b77d1971d(@"L");
			ArrayElement<Element> lstele5 = due();
			if  (lstele5 != null)
			{
				int length = lstele5.Count;
				try
				{
					// Walks the L list the same way as V, under the AnnotationElements binding.
					AnnotationElements.algk(this.algj());
					for (int i = 0; i < length; i++)
					{
						Element element = lstele5[i];
						if  (element != null) element.Write(det);
					}
				}
				finally {AnnotationElements.algk(null);}
			}
			
			det.__n44b977c5a62e178b77d1971d(@"B");
			GetPrinted();	
			det.__n44b977c5a62e178b77d1971d(@"D");
			GetLocked();	
							return;
		}
		catch (Exception ex) { det.__n5af374e949600c2c55db5594(this,ex); }
		finally { algk(null); det.__nc727bfa483894b81e42e2a03(this);}
	}
	
	/// <summary>Atom of Type: name</summary>
	public String GetSubtype()
	{
		return alhb(@"Type");
	}
	
	/// <summary>Atom of Type: name</summary>
	public void SetSubtype(String value)
	{
		alhc(@"Type", value);
	}

	public double? GetTint()
	{
		// The tint is stored under key C as a nullable double.
		return alhf(@"C");
	}
	
	public void SetTint(double? value)
	{
		alhg(@"C", value);
	}

	public bool? GetHidden()
	{
		// The three flags sit under single-letter keys, each read as a nullable bool: Hidden under
		// T, Printed under B, Locked under D.
		return alhj(@"T");
	}

	public void SetHidden(bool? value)
	{
		alhk(@"T", value);
	}

	public bool? GetPrinted()
	{
		return alhj(@"B");
	}

	public void SetPrinted(bool? value)
	{
		alhk(@"B", value);
	}

	public bool? GetLocked()
	{
		return alhj(@"D");
	}

	public void SetLocked(bool? value)
	{
		alhk(@"D", value);
	}
	
	#endregion //Element Methods (Public)
	
	#region Element Methods (Internal)
	
	#endregion //Element Methods (Internal)
	
	#region Clean up
	
	/// <summary>Clean up: frees all resources.</summary>
	public override void ReleaseResources()
	{
		base.ReleaseResources();
		// Drops the references to the four array fields once the base has shed its data.
		Components = null;
		Ranges = null;
		ChildElements = null;
		AnnotationElements = null;
	}
	
	#endregion //Clean up

	private static class Defaults
	{
		public static Element.ElementDefault Default;
	}
}
