/*
 * Gives typed read and write access to a set of named entries of an underlying dictionary, rates
 * each key as known, optional, deprecated or advanced, and checks the stored values when the
 * object is written. Write first pushes this object on the ElementWriter and lets the base class
 * write, then pushes each key in turn, reads its value through the matching getter and reports
 * invalid values or wrong counts to the writer. During those checks the writer is set as this
 * object's context, and each array element gets that context only while its own entries are
 * checked. Source, Target2 and Anchor build their elements lazily and cache them; ReleaseResources
 * drops every cached element so they are rebuilt on the next request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class MarkupAnnotation : FormField2
{
	/// <summary>
	/// Array element for the color entry; Write gives it this object's context only while the color
	/// components are checked, then sets it back to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> colorElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double?> opacityElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> blendModeElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double?> boundsElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> dashPatternElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> interiorColorElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement popupElement;

	/// <summary>
	/// Cache filled by Source(); it stays null while the entry is missing or resolves to neither a
	/// value atom nor a name atom, so later calls repeat the lookup.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element sourceElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element targetElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> flagsElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> indicesElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element anchorElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> normalsElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> verticesElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> tangentsElement;

	/// <summary>
	/// Every other constructor chains to this one before doing its own work.
	/// </summary>
	public MarkupAnnotation()
	{
	}

	/// <summary>
	/// Rejects an atom that IsValid does not accept for the given parse context by throwing
	/// ArgumentException, with its message taken from the string table.
	/// </summary>
	public MarkupAnnotation(Atom a, ParseContext b)
		: this()
	{
		if (!IsValid(a, b))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	/// <summary>
	/// Same check as the two-argument constructor, but IsValid sees only the parse context.
	/// </summary>
	public MarkupAnnotation(ParseContext a)
		: this()
	{
		if (!IsValid(a))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// BackgroundOutsideRender sets render mode to true and BackgroundInsideRender sets it to
	/// false; any other mode, including the default, makes no SetRenderMode call. The object is
	/// then attached to the document of a, so a must not be null.
	/// </summary>
	public MarkupAnnotation(Element a, InitMode b = default)
		: this()
	{
		switch (b)
		{
		case InitMode.BackgroundOutsideRender:
			SetRenderMode(true);
			break;
		case InitMode.BackgroundInsideRender:
			SetRenderMode(false);
			break;
		}
		Attach(a.GetDocument());
	}

	/// <summary>
	/// The base keys come first and this class adds one key after them; it is the key that Write
	/// hands to the popup element.
	/// </summary>
	internal override void AddKeys(List<string> a)
	{
		base.AddKeys(a);
		a.AddRange(new string[1] { StringTable.Get(1990524546) });
	}

	/// <summary>
	/// A nonzero rating from the base class always wins. Otherwise the key is matched against four
	/// groups in order and the first match decides; a key in none of them keeps the base result of
	/// zero. Example: a key the base rates 0 that is in the second group is returned as Optional.
	/// </summary>
	public override ElementFlags GetKeyFlags(string a)
	{
		ElementFlags result = base.GetKeyFlags(a);
		if (result != 0)
		{
			return result;
		}
		// This group also holds the key that AddKeys adds, so the base rating of that key is the
		// only one that can replace Known.
		if (a == StringTable.Get(1990475452) || a == StringTable.Get(1990475020) || a == StringTable.Get(1990475066) || a == StringTable.Get(1990475204) || a == StringTable.Get(1990475092) || a == StringTable.Get(1990475468) || a == StringTable.Get(1990475221) || a == StringTable.Get(1990475484) || a == StringTable.Get(1990524546) || a == StringTable.Get(1990504587) || a == StringTable.Get(1990504607) || a == StringTable.Get(1990475238) || a == StringTable.Get(1990475110) || a == StringTable.Get(1990474843) || a == StringTable.Get(1990475255) || a == StringTable.Get(1990474927))
		{
			result = ElementFlags.Known;
		}
		else if (a == StringTable.Get(1990475138) || a == StringTable.Get(1990475038) || a == StringTable.Get(1990475048) || a == StringTable.Get(1990475160) || a == StringTable.Get(1990475190) || a == StringTable.Get(1990521607) || a == StringTable.Get(1990474752) || a == StringTable.Get(1990474836) || a == StringTable.Get(1990474871) || a == StringTable.Get(1990474889) || a == StringTable.Get(1990475500) || a == StringTable.Get(1990474771) || a == StringTable.Get(1990474944))
		{
			result = ElementFlags.Optional;
		}
		else if (a == StringTable.Get(1990474798))
		{
			result = ElementFlags.Deprecated;
		}
		else if (a == StringTable.Get(1990475120) || a == StringTable.Get(1990475516) || a == StringTable.Get(1990474809))
		{
			result = ElementFlags.Advanced;
		}
		return result;
	}

	/// <summary>
	/// When Push(this) returns false the method returns at once, but the finally block still clears
	/// the context and calls Pop(this). An exception thrown by any check is handed to
	/// ReportException and is not rethrown.
	/// </summary>
	public override void Write(ElementWriter a)
	{
		try
		{
			if (!a.Push(this))
			{
				return;
			}
			base.Write(a);
			// The writer set here is what GetContext() hands to each array element in the checks
			// below.
			SetContext(a);
			// Each key is pushed on the writer before its value is read and checked; these key
			// pushes have no matching pop in this method.
			a.Push(StringTable.Get(1990475452));
			string text = Subject();
			// A null subject passes; only a non-null value that equals none of the five allowed
			// strings is reported.
			if (!(text == StringTable.Get(1990474983)) && !(text == StringTable.Get(1990497045)) && !(text == StringTable.Get(1990480544)) && !(text == StringTable.Get(1990485737)) && !(text == StringTable.Get(1990506895)) && text != null)
			{
				a.ReportInvalidValue(text);
			}
			a.Push(StringTable.Get(1990475020));
			string text2 = Title();
			if (!(text2 == StringTable.Get(1990474987)) && !(text2 == StringTable.Get(1990475006)) && !(text2 == StringTable.Get(1990472449)) && text2 != null)
			{
				a.ReportInvalidValue(text2);
			}
			a.Push(StringTable.Get(1990475138));
			// A count other than 3 is reported, but the loop still checks every entry that is
			// present. Each component must lie in [0, 1] with both ends allowed: 1.5 and -0.2 are
			// reported once each, while 0 and 1 pass.
			IList<double> list = Color();
			if (list != null)
			{
				int count = list.Count;
				if (count != 3)
				{
					a.ReportCountMismatch(3, count);
				}
				// The try/finally clears the element's context even when a check throws, before
				// the outer catch reports the exception.
				try
				{
					colorElement.SetContext(GetContext());
					for (int i = 0; i < count; i++)
					{
						double num = list[i];
						if (num < 0.0)
						{
							a.ReportInvalidValue(num.ToString());
						}
						if (num > 1.0)
						{
							a.ReportInvalidValue(num.ToString());
						}
					}
				}
				finally
				{
					colorElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990475038));
			IList<double?> list2 = Opacity();
			if (list2 != null)
			{
				int count2 = list2.Count;
				if (count2 != 3)
				{
					a.ReportCountMismatch(3, count2);
				}
				try
				{
					opacityElement.SetContext(GetContext());
					for (int j = 0; j < count2; j++)
					{
						// Null entries skip both range checks because each test requires HasValue;
						// a present value outside [0, 1] is reported.
						double? num2 = list2[j];
						if (num2.HasValue && (num2 < 0.0))
						{
							a.ReportInvalidValue(num2.ToString());
						}
						if (num2.HasValue && (num2 > 1.0))
						{
							a.ReportInvalidValue(num2.ToString());
						}
					}
				}
				finally
				{
					opacityElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990475048));
			IList<string> list3 = BlendMode();
			if (list3 != null)
			{
				int count3 = list3.Count;
				// Blend modes need exactly four entries, and each must be null or one of ten
				// allowed names.
				if (count3 != 4)
				{
					a.ReportCountMismatch(4, count3);
				}
				try
				{
					blendModeElement.SetContext(GetContext());
					for (int k = 0; k < count3; k++)
					{
						string text3 = list3[k];
						if (text3 != null && !(text3 == StringTable.Get(1990523923)) && !(text3 == StringTable.Get(1990472468)) && !(text3 == StringTable.Get(1990472473)) && !(text3 == StringTable.Get(1990472494)) && !(text3 == StringTable.Get(1990472499)) && !(text3 == StringTable.Get(1990472512)) && !(text3 == StringTable.Get(1990472533)) && !(text3 == StringTable.Get(1990476885)) && !(text3 == StringTable.Get(1990472538)) && !(text3 == StringTable.Get(1990472558)))
						{
							a.ReportInvalidValue(text3);
						}
					}
				}
				finally
				{
					blendModeElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990475160));
			IList<double?> list4 = Bounds();
			if (list4 != null)
			{
				int count4 = list4.Count;
				if (count4 != 4)
				{
					a.ReportCountMismatch(4, count4);
				}
				try
				{
					boundsElement.SetContext(GetContext());
					for (int l = 0; l < count4; l++)
					{
						double? num3 = list4[l];
						// Bounds have only a lower limit: a negative entry is reported, and any
						// value of zero or more passes.
						if (num3.HasValue && (num3 < 0.0))
						{
							a.ReportInvalidValue(num3.ToString());
						}
					}
				}
				finally
				{
					boundsElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990475190));
			IList<double> list5 = DashPattern();
			// No count or range rule applies to the dash pattern; the context is set while each
			// entry is read and cleared afterwards.
			if (list5 != null)
			{
				int count5 = list5.Count;
				try
				{
					dashPatternElement.SetContext(GetContext());
					for (int m = 0; m < count5; m++)
					{
						double num4 = list5[m];
					}
				}
				finally
				{
					dashPatternElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990521607));
			IList<double> list6 = InteriorColor();
			if (list6 != null)
			{
				int count6 = list6.Count;
				if (count6 != 3)
				{
					a.ReportCountMismatch(3, count6);
				}
				try
				{
					// Interior color follows the same rules as color: three components, each in
					// [0, 1].
					interiorColorElement.SetContext(GetContext());
					for (int n = 0; n < count6; n++)
					{
						double num5 = list6[n];
						if (num5 < 0.0)
						{
							a.ReportInvalidValue(num5.ToString());
						}
						if (num5 > 1.0)
						{
							a.ReportInvalidValue(num5.ToString());
						}
					}
				}
				finally
				{
					interiorColorElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990475066));
			// Width, Height, Leading, Spacing and Margin are read after their keys are pushed, but
			// their values are not compared against any limit.
			Width();
			a.Push(StringTable.Get(1990475204));
			Height();
			a.Push(StringTable.Get(1990475092));
			Leading();
			a.Push(StringTable.Get(1990475468));
			Spacing();
			a.Push(StringTable.Get(1990475221));
			Margin();
			a.Push(StringTable.Get(1990475484));
			string text4 = Caption();
			// A null caption passes; a non-null caption must be one of four allowed strings.
			if (!(text4 == StringTable.Get(1990485737)) && !(text4 == StringTable.Get(1990513628)) && !(text4 == StringTable.Get(1990506895)) && !(text4 == StringTable.Get(1990472562)) && text4 != null)
			{
				a.ReportInvalidValue(text4);
			}
			a.Push(StringTable.Get(1990524546));
			RectangleElement popup = Popup();
			// A present popup writes itself through WriteTo on the same writer; when it is absent,
			// nothing beyond the pushed key is written.
			popup?.WriteTo(a);
			a.Push(StringTable.Get(1990504587));
			Element source = Source();
			// For a value atom, RealValue is read and the result discarded. A name atom must carry
			// one specific name; any other non-null name is reported.
			if (source != null && source.GetAtom() is AtomValue dan2)
			{
				_ = dan2.RealValue;
			}
			if (source != null && source.GetAtom() is NameAtom czt2 && czt2.Text != StringTable.Get(1990472576) && czt2.Text != null)
			{
				a.ReportInvalidValue(czt2.Text);
			}
			a.Push(StringTable.Get(1990504607));
			// Target2 follows the same rule as Source, with the same single allowed name.
			Element target = Target2();
			if (target != null && target.GetAtom() is AtomValue dan3)
			{
				_ = dan3.RealValue;
			}
			if (target != null && target.GetAtom() is NameAtom czt3 && czt3.Text != StringTable.Get(1990472576) && czt3.Text != null)
			{
				a.ReportInvalidValue(czt3.Text);
			}
			a.Push(StringTable.Get(1990475238));
			string text5 = Label();
			// Label accepts four strings, two of which are shared with the subject's allowed set.
			if (!(text5 == StringTable.Get(1990480544)) && !(text5 == StringTable.Get(1990472587)) && !(text5 == StringTable.Get(1990480565)) && !(text5 == StringTable.Get(1990472562)) && text5 != null)
			{
				a.ReportInvalidValue(text5);
			}
			a.Push(StringTable.Get(1990475110));
			string text6 = Note();
			if (!(text6 == StringTable.Get(1990485737)) && !(text6 == StringTable.Get(1990513628)) && !(text6 == StringTable.Get(1990506895)) && text6 != null)
			{
				a.ReportInvalidValue(text6);
			}
			a.Push(StringTable.Get(1990474752));
			IList<string> list7 = Flags();
			if (list7 != null)
			{
				int count7 = list7.Count;
				try
				{
					flagsElement.SetContext(GetContext());
					for (int num6 = 0; num6 < count7; num6++)
					{
						string text7 = list7[num6];
						// Flags use the same ten allowed names as blend modes, but any number of
						// entries is accepted.
						if (text7 != null && !(text7 == StringTable.Get(1990523923)) && !(text7 == StringTable.Get(1990472468)) && !(text7 == StringTable.Get(1990472473)) && !(text7 == StringTable.Get(1990472494)) && !(text7 == StringTable.Get(1990472499)) && !(text7 == StringTable.Get(1990472512)) && !(text7 == StringTable.Get(1990472533)) && !(text7 == StringTable.Get(1990476885)) && !(text7 == StringTable.Get(1990472538)) && !(text7 == StringTable.Get(1990472558)))
						{
							a.ReportInvalidValue(text7);
						}
					}
				}
				finally
				{
					flagsElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990474836));
			IList<int> list8 = Indices();
			if (list8 != null)
			{
				int count8 = list8.Count;
				try
				{
					indicesElement.SetContext(GetContext());
					for (int num7 = 0; num7 < count8; num7++)
					{
						int num8 = list8[num7];
						// Indices must be at least 1: 0 and any negative entry are reported, while
						// 1 and above pass.
						if (num8 < 1)
						{
							a.ReportInvalidValue(num8.ToString());
						}
					}
				}
				finally
				{
					indicesElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990474843));
			Gap();
			a.Push(StringTable.Get(1990475255));
			Element anchor = Anchor();
			if (anchor != null && anchor.GetAtom() is AtomValue dan4)
			{
				_ = dan4.RealValue;
			}
			// Anchor accepts two names: the one allowed for Source and Target2, plus a second one.
			if (anchor != null && anchor.GetAtom() is NameAtom czt4 && czt4.Text != StringTable.Get(1990523952) && czt4.Text != StringTable.Get(1990472576) && czt4.Text != null)
			{
				a.ReportInvalidValue(czt4.Text);
			}
			a.Push(StringTable.Get(1990474871));
			IList<double> list9 = Normals();
			if (list9 != null)
			{
				// Normals, like color, need three components, each in [0, 1].
				int count9 = list9.Count;
				if (count9 != 3)
				{
					a.ReportCountMismatch(3, count9);
				}
				try
				{
					normalsElement.SetContext(GetContext());
					for (int num9 = 0; num9 < count9; num9++)
					{
						double num10 = list9[num9];
						if (num10 < 0.0)
						{
							a.ReportInvalidValue(num10.ToString());
						}
						if (num10 > 1.0)
						{
							a.ReportInvalidValue(num10.ToString());
						}
					}
				}
				finally
				{
					normalsElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990474889));
			double? num11 = Offset();
			// A null offset passes; a present offset below zero is reported, e.g. -3 but not 0.
			if (num11.HasValue && (num11 < 0.0))
			{
				a.ReportInvalidValue(num11.ToString());
			}
			a.Push(StringTable.Get(1990474927));
			string text8 = Kind();
			// Kind accepts four strings, and the first of them is also the first allowed
			// blend-mode name.
			if (!(text8 == StringTable.Get(1990523923)) && !(text8 == StringTable.Get(1990483847)) && !(text8 == StringTable.Get(1990472600)) && !(text8 == StringTable.Get(1990472623)) && text8 != null)
			{
				a.ReportInvalidValue(text8);
			}
			a.Push(StringTable.Get(1990475500));
			string text9 = Reason();
			// Reason accepts five strings, four of which it shares with caption.
			if (!(text9 == StringTable.Get(1990485737)) && !(text9 == StringTable.Get(1990513628)) && !(text9 == StringTable.Get(1990506895)) && !(text9 == StringTable.Get(1990472562)) && !(text9 == StringTable.Get(1990472633)) && text9 != null)
			{
				a.ReportInvalidValue(text9);
			}
			a.Push(StringTable.Get(1990474771));
			string text10 = Tag();
			if (!(text10 == StringTable.Get(1990480544)) && !(text10 == StringTable.Get(1990480565)) && !(text10 == StringTable.Get(1990472650)) && !(text10 == StringTable.Get(1990497045)) && text10 != null)
			{
				a.ReportInvalidValue(text10);
			}
			a.Push(StringTable.Get(1990474944));
			string text11 = Prefix();
			// Prefix accepts two strings, one of which is the name accepted for Source and
			// Target2.
			if (!(text11 == StringTable.Get(1990519068)) && !(text11 == StringTable.Get(1990472576)) && text11 != null)
			{
				a.ReportInvalidValue(text11);
			}
			// Suffix is the key that GetKeyFlags rates Deprecated, yet its value is still checked
			// against three allowed strings.
			a.Push(StringTable.Get(1990474798));
			string text12 = Suffix();
			if (!(text12 == StringTable.Get(1990472664)) && !(text12 == StringTable.Get(1990472674)) && !(text12 == StringTable.Get(1990523952)) && text12 != null)
			{
				a.ReportInvalidValue(text12);
			}
			a.Push(StringTable.Get(1990475120));
			// Rotation, Vertices and Tangents make up the Advanced group of GetKeyFlags; Rotation
			// is read without any check.
			Rotation();
			a.Push(StringTable.Get(1990475516));
			IList<double> list10 = Vertices();
			if (list10 != null)
			{
				int count10 = list10.Count;
				try
				{
					// Vertices, and Tangents after them, get the same context handling as the dash
					// pattern and no count or range rule.
					verticesElement.SetContext(GetContext());
					for (int num12 = 0; num12 < count10; num12++)
					{
						double num13 = list10[num12];
					}
				}
				finally
				{
					verticesElement.SetContext(null);
				}
			}
			a.Push(StringTable.Get(1990474809));
			IList<double> list11 = Tangents();
			if (list11 != null)
			{
				int count11 = list11.Count;
				try
				{
					tangentsElement.SetContext(GetContext());
					for (int num14 = 0; num14 < count11; num14++)
					{
						double num15 = list11[num14];
					}
				}
				finally
				{
					tangentsElement.SetContext(null);
				}
			}
		}
		catch (Exception e)
		{
			// The failure goes to the writer together with this object, and the finally block
			// still runs.
			a.ReportException(this, e);
		}
		finally
		{
			// Runs on every path: after a normal finish, after a reported exception, and after the
			// early return when Push(this) failed.
			SetContext(null);
			a.Pop(this);
		}
	}

	public string Subject()
	{
		// Reads the subject as a string through GetString under its key; SetSubject writes through
		// SetString under the same key.
		return GetString(StringTable.Get(1990475452));
	}

	public void SetSubject(string a)
	{
		SetString(StringTable.Get(1990475452), a);
	}

	public string Title()
	{
		return GetString(StringTable.Get(1990475020));
	}

	/// <summary>
	/// Writes the same key that Title() reads.
	/// </summary>
	public void SetTitle2(string a)
	{
		SetString(StringTable.Get(1990475020), a);
	}

	public double? Width()
	{
		// Width and the other numeric getters read nullable doubles through GetDouble, each under
		// its own key, and every setter writes back under that same key.
		return GetDouble(StringTable.Get(1990475066));
	}

	public void SetWidth(double? a)
	{
		SetDouble(StringTable.Get(1990475066), a);
	}

	public double? Height()
	{
		return GetDouble(StringTable.Get(1990475204));
	}

	public void SetHeight(double? a)
	{
		SetDouble(StringTable.Get(1990475204), a);
	}

	public double? Leading()
	{
		return GetDouble(StringTable.Get(1990475092));
	}

	public void SetLeading(double? a)
	{
		SetDouble(StringTable.Get(1990475092), a);
	}

	public double? Spacing()
	{
		return GetDouble(StringTable.Get(1990475468));
	}

	public void SetSpacing(double? a)
	{
		SetDouble(StringTable.Get(1990475468), a);
	}

	public double? Margin()
	{
		return GetDouble(StringTable.Get(1990475221));
	}

	public void SetMargin(double? a)
	{
		SetDouble(StringTable.Get(1990475221), a);
	}

	public string Caption()
	{
		return GetString(StringTable.Get(1990475484));
	}

	public void SetCaption(string a)
	{
		SetString(StringTable.Get(1990475484), a);
	}

	public Element Source()
	{
		// The lookup runs only while the cache is empty, so once an element is cached, later
		// changes to the dictionary entry are not seen until ReleaseResources clears it.
		if (sourceElement == null)
		{
			Atom atom = GetDictionary()[StringTable.Get(1990504587)];
			// The entry is resolved through the document only to decide its kind; the element is
			// built from the unresolved atom as stored in the dictionary.
			Atom atom2 = GetDocument().Resolve(atom);
			if (atom2 != null)
			{
				// Both branches build the same element; a resolved atom of any other kind leaves
				// the cache null and returns null.
				if (atom2 is AtomValue)
				{
					sourceElement = new Element(atom, GetDocument());
				}
				else if (atom2 is NameAtom)
				{
					sourceElement = new Element(atom, GetDocument());
				}
			}
		}
		return sourceElement;
	}

	/// <summary>
	/// Same lazy pattern as Source, with its own key and its own cache field.
	/// </summary>
	public Element Target2()
	{
		if (targetElement == null)
		{
			Atom atom = GetDictionary()[StringTable.Get(1990504607)];
			Atom atom2 = GetDocument().Resolve(atom);
			if (atom2 != null)
			{
				if (atom2 is AtomValue)
				{
					targetElement = new Element(atom, GetDocument());
				}
				else if (atom2 is NameAtom)
				{
					targetElement = new Element(atom, GetDocument());
				}
			}
		}
		return targetElement;
	}

	public string Label()
	{
		return GetString(StringTable.Get(1990475238));
	}

	public void SetLabel(string a)
	{
		SetString(StringTable.Get(1990475238), a);
	}

	public string Note()
	{
		return GetString(StringTable.Get(1990475110));
	}

	public void SetNote(string a)
	{
		SetString(StringTable.Get(1990475110), a);
	}

	public double? Gap()
	{
		return GetDouble(StringTable.Get(1990474843));
	}

	public void SetGap(double? a)
	{
		SetDouble(StringTable.Get(1990474843), a);
	}

	/// <summary>
	/// Same lazy pattern as Source, with its own key and its own cache field.
	/// </summary>
	public Element Anchor()
	{
		if (anchorElement == null)
		{
			Atom atom = GetDictionary()[StringTable.Get(1990475255)];
			Atom atom2 = GetDocument().Resolve(atom);
			if (atom2 != null)
			{
				if (atom2 is AtomValue)
				{
					anchorElement = new Element(atom, GetDocument());
				}
				else if (atom2 is NameAtom)
				{
					anchorElement = new Element(atom, GetDocument());
				}
			}
		}
		return anchorElement;
	}

	public double? Offset()
	{
		return GetDouble(StringTable.Get(1990474889));
	}

	public void SetOffset(double? a)
	{
		SetDouble(StringTable.Get(1990474889), a);
	}

	/// <summary>
	/// The setter for this key is named SetKind4.
	/// </summary>
	public string Kind()
	{
		return GetString(StringTable.Get(1990474927));
	}

	public void SetKind4(string a)
	{
		SetString(StringTable.Get(1990474927), a);
	}

	public string Reason()
	{
		return GetString(StringTable.Get(1990475500));
	}

	public void SetReason(string a)
	{
		SetString(StringTable.Get(1990475500), a);
	}

	public string Tag()
	{
		return GetString(StringTable.Get(1990474771));
	}

	public void SetTag(string a)
	{
		SetString(StringTable.Get(1990474771), a);
	}

	public string Prefix()
	{
		return GetString(StringTable.Get(1990474944));
	}

	public void SetPrefix(string a)
	{
		SetString(StringTable.Get(1990474944), a);
	}

	public string Suffix()
	{
		return GetString(StringTable.Get(1990474798));
	}

	public void SetSuffix(string a)
	{
		SetString(StringTable.Get(1990474798), a);
	}

	public int? Rotation()
	{
		// Unlike the other numeric entries, rotation is read as a nullable int through GetInt.
		return GetInt(StringTable.Get(1990475120));
	}

	public void SetRotation(int? a)
	{
		SetInt(StringTable.Get(1990475120), a);
	}

	/// <summary>
	/// The base class releases first, then all fifteen cached elements are dropped, so Source,
	/// Target2 and Anchor build their elements again from the dictionary on the next call.
	/// </summary>
	public override void ReleaseResources()
	{
		base.ReleaseResources();
		colorElement = null;
		opacityElement = null;
		blendModeElement = null;
		boundsElement = null;
		dashPatternElement = null;
		interiorColorElement = null;
		popupElement = null;
		sourceElement = null;
		targetElement = null;
		flagsElement = null;
		indicesElement = null;
		anchorElement = null;
		normalsElement = null;
		verticesElement = null;
		tangentsElement = null;
	}

	/// <summary>
	/// Holds a single static default Style that is shared by every instance of the class.
	/// </summary>
	private static class StyleHolder
	{
		public static Element.ElementDefault Style;
	}
}
