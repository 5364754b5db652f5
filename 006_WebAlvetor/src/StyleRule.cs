/*
 * Dictionary-backed element holding many optional child elements and scalar entries, which Accept
 * replays to a ContentVisitor key by key in a fixed order. Initialize accepts only atoms that
 * resolve to a DictAtom. GetKeyKind sorts the keys it knows into flag groups, after the base class
 * has had its say. Accept recurses into child elements, array items and dictionary values. Two
 * keys fall back to searching up the owner chain when unset locally, with a cycle guard keyed on
 * owning-document ids. Typed getters and setters each map one property to one key, and
 * ResetElements clears every child element field.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System;
using System.Collections.Generic;
using System.Diagnostics;

#pragma warning disable 1591,1587

internal sealed partial class StyleRule : Element
{
    /// <summary>
    /// Child element fields. Each array-typed field is given the current visitor while Accept
    /// iterates its items, and cleared afterwards.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement13 Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContainerElement8 LayoutInfo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement FirstItem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement SecondItem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement ThirdItem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement FourthItem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement FifthItem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement3 TextContent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<TypedArrayElement> Segments;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GraphicElement3 Graphic;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ImageElement2 Box;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<SectionElement2> Rows;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ImageElement4 Font;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<PageElement2> Borders;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FigureElement Shadow;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<StringValueElement2> Attributes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected BindingElement Cell;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected NodeElement Image;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<ResourceElement2> Links;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<SimpleElement3> Shapes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FormField> Marks;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CompositeElement2 Extra;

    /// <summary>
    /// New instances own their atom by default. Only the Element-based constructor with
    /// NoContentShared turns that off.
    /// </summary>
    public StyleRule()
    {
        SetOwnsAtom(true);
    }

    /// <summary>
    /// The Initialize override also requires a DictAtom, so a non-dictionary atom makes this
    /// constructor throw ArgumentException.
    /// </summary>
    public StyleRule(Atom a, IndirectObject b): this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    /// <summary>
    /// Throws ArgumentException when Initialize rejects the indirect object.
    /// </summary>
    public StyleRule(IndirectObject a): this()
    {
        if (!Initialize(a))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
    }

	/// <summary>
	/// ContentShared repeats the ownership already set by this(). Default keeps it true.
	/// </summary>
	public StyleRule(Element a, CreateMode b = CreateMode.Default): this()
	{
		if (b == CreateMode.ContentShared)
		{
			SetOwnsAtom(true);
		}
		if (b == CreateMode.NoContentShared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(a.GetDocument());
	}

    /// <summary>
    /// The &amp;&amp; short-circuits, so the atom type is checked only after base initialization
    /// succeeds. A valid atom of any other kind than DictAtom still yields false.
    /// </summary>
    public override bool Initialize(Atom a, IndirectObject b)
    {
        return base.Initialize(a, b) && GetAtom() is DictAtom;
    }
	
	/// <summary>
	/// Adds eight keys after the base keys. GetKeyKind classifies many more keys than this list
	/// contains.
	/// </summary>
	internal override void CollectKeys(List<string> a)
	{
		base.CollectKeys(a);
		a.AddRange(new string[] {
			ManifestStrings.ResolveString(-42045466),
			ManifestStrings.ResolveString(-42010631),
			ManifestStrings.ResolveString(-42023255),
			ManifestStrings.ResolveString(-42045604),
			ManifestStrings.ResolveString(-42019279),
			ManifestStrings.ResolveString(-42023236),
			ManifestStrings.ResolveString(-42019328),
			ManifestStrings.ResolveString(-42011607) });
	}

	/// <summary>
	/// The else-if groups are tried in order, and the first match decides the flag. A null key, or
	/// one no group matches, stays Unknown unless the base already classified it.
	/// </summary>
	public override ElementFlags GetKeyKind(string a)
	{
		ElementFlags _result = base.GetKeyKind(a);
		if (_result != ElementFlags.Unknown)
		{
			return _result;
		}
		if (a != null)
		{
			if (a == ManifestStrings.ResolveString(-42045466)
				|| a == ManifestStrings.ResolveString(-42010631)
				|| a == ManifestStrings.ResolveString(-42045604)
				|| a == ManifestStrings.ResolveString(-42019279)
				|| a == ManifestStrings.ResolveString(-42073351)
				|| a == ManifestStrings.ResolveString(-42058550)
				|| a == ManifestStrings.ResolveString(-42017021)
				|| a == ManifestStrings.ResolveString(-42024781)
				|| a == ManifestStrings.ResolveString(-42024203))
			{
				_result = ElementFlags.WContent;
			}
			else if (a == ManifestStrings.ResolveString(-42055011)
				|| a == ManifestStrings.ResolveString(-42020219)
				|| a == ManifestStrings.ResolveString(-42070282))
			{
				_result = ElementFlags.WOverPaint;
			}
			else if (a == ManifestStrings.ResolveString(-42073682))
			{
				_result = ElementFlags.WParams;
			}
			else if (a == ManifestStrings.ResolveString(-42023255)
				|| a == ManifestStrings.ResolveString(-42073397)
				|| a == ManifestStrings.ResolveString(-42073382)
				|| a == ManifestStrings.ResolveString(-42073388)
				|| a == ManifestStrings.ResolveString(-42073611)
				|| a == ManifestStrings.ResolveString(-42023236)
				|| a == ManifestStrings.ResolveString(-42008893)
				|| a == ManifestStrings.ResolveString(-42019160)
				|| a == ManifestStrings.ResolveString(-42019138))
			{
				_result = ElementFlags.WExt;
			}
			else if (a == ManifestStrings.ResolveString(-42019206)
				|| a == ManifestStrings.ResolveString(-42045574)
				|| a == ManifestStrings.ResolveString(-42073780))
			{
				_result = ElementFlags.WSym;
			}
			else if (a == ManifestStrings.ResolveString(-42019217)
				|| a == ManifestStrings.ResolveString(-42019328)
				|| a == ManifestStrings.ResolveString(-42019255))
			{
				_result = ElementFlags.WDecodeParms;
			}
			else if (a == ManifestStrings.ResolveString(-42019239)
				|| a == ManifestStrings.ResolveString(-42019167))
			{
				_result = ElementFlags.WFilters;
			}
			else if (a == ManifestStrings.ResolveString(-42070951)
				|| a == ManifestStrings.ResolveString(-42073631)
				|| a == ManifestStrings.ResolveString(-42011607))
			{
				_result = ElementFlags.WAct;
			}
		}
		return _result;
	}

	/// <summary>
	/// Every key is announced with BeginKey before its value is visited, so the order of these
	/// blocks is the order the visitor sees. Exceptions from any step go to ReportError. The
	/// finally block clears the visitor and calls EndElement even after an early return.
	/// </summary>
	public override void Accept(ContentVisitor a)
	{
		try
		{
			if (!a.BeginElement(this))
			{
				return;
			}
			base.Accept(a);
			SetVisitor(a);

			a.BeginKey(ManifestStrings.ResolveString(-42045466));
			string title = GetTitle();
			// A missing title gets a block marker. A present title is forwarded only when it is
			// not one of two specific values.
			if (title == null)
			{
				a.BeginBlock();
			}
			if (title != ManifestStrings.ResolveString(-42070943) && title != ManifestStrings.ResolveString(-42019197) && title != null)
			{
				a.ProcessOperator(title);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42010631));
			GroupElement13 owner = GetOwner();
			if (owner == null)
			{
				a.BeginBlock();
			}
			if (owner != null)
			{
				// When the owner has no reference and a visitor is set, EndBlock is called on the
				// visitor before the owner is visited. Box, action and extra follow the same
				// pattern.
				if (owner.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				owner.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42023255));
			GetCaption();

			a.BeginKey(ManifestStrings.ResolveString(-42045604));
			a.BeginKey(ManifestStrings.ResolveString(-42045604));
			ContainerElement8 layout = GetLayoutInfo();
			// When unset locally, the code walks the owner chain through GetNested, taking the
			// first trailer found. The HashSet of owning-document ObjectIds stops the walk when an
			// id repeats. For example, a chain of documents 5, 8, 5 stops at the second 5.
			if (layout == null)
			{
				HashSet<int> loops = new HashSet<int>();
				GroupElement13 temp = owner;
				while (temp != null && temp.GetOwningDocument() != null)
				{
					int ani = temp.GetOwningDocument().ObjectId;
					if (loops.Contains(ani))
					{
						break;
					}
					loops.Add(ani);
					layout = temp.GetTrailer();
					if (layout != null)
					{
						break;
					}
					temp = temp.GetNested();
				}
				// The block marker is emitted only when neither this element nor any owner visited
				// on the chain supplied a value.
				if (layout == null)
				{
					a.BeginBlock();
				}
				layout = null;
			}
			if (layout != null)
			{
				layout.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42019279));
			a.BeginKey(ManifestStrings.ResolveString(-42019279));
			RectangleElement first = GetFirstItem();
			// Same owner-chain walk as the layout key, but each owner's GetCaption supplies the
			// candidate, with the same ObjectId cycle guard.
			if (first == null)
			{
				HashSet<int> loops = new HashSet<int>();
				GroupElement13 temp = owner;
				while (temp != null && temp.GetOwningDocument() != null)
				{
					int ani = temp.GetOwningDocument().ObjectId;
					if (loops.Contains(ani))
					{
						break;
					}
					loops.Add(ani);
					first = temp.GetCaption();
					if (first != null)
					{
						break;
					}
					temp = temp.GetNested();
				}
				if (first == null)
				{
					a.BeginBlock();
				}
				first = null;
			}
			if (first != null)
			{
				first.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42073351));
			// The second through fifth items are visited only when present. They have no owner
			// fallback and no block marker.
			RectangleElement second = GetSecondItem();
			if (second != null)
			{
				second.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42073397));
			RectangleElement third = GetThirdItem();
			if (third != null)
			{
				third.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42073382));
			RectangleElement fourth = GetFourthItem();
			if (fourth != null)
			{
				fourth.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42073388));
			RectangleElement fifth = GetFifthItem();
			if (fifth != null)
			{
				fifth.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42019206));
			GroupElement3 text = GetTextContent();
			if (text != null)
			{
				text.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42058550));
			ArrayElement<TypedArrayElement> segments = GetSegments();
			if (segments != null)
			{
				// The count is taken once before the loop. Null items are skipped. The finally
				// block clears the array's visitor even if an item's Accept throws.
				int count = segments.Count;
				try
				{
					Segments.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						TypedArrayElement item = segments[i];
						if (item != null)
						{
							item.Accept(a);
						}
					}
				}
				finally
				{
					Segments.SetVisitor(null);
				}
			}

			a.BeginKey(ManifestStrings.ResolveString(-42017021));
			// This scalar is read and its key announced, but nothing is passed to the visitor.
			// Only title, mode and opacity reach ProcessOperator.
			GetIndex();

			a.BeginKey(ManifestStrings.ResolveString(-42045574));
			GraphicElement3 graphic = GetGraphic();
			if (graphic != null)
			{
				graphic.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42024781));
			ImageElement2 box = GetBox();
			if (box != null)
			{
				// A box without a reference closes the visitor's current block before being
				// visited, mirroring the owner handling.
				if (box.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				box.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42055011));
			ArrayElement<SectionElement2> rows = GetRows();
			if (rows != null)
			{
				int count = rows.Count;
				try
				{
					Rows.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						SectionElement2 item = rows[i];
						if (item != null)
						{
							item.Accept(a);
						}
					}
				}
				finally
				{
					Rows.SetVisitor(null);
				}
			}

			a.BeginKey(ManifestStrings.ResolveString(-42020219));
			GetWeight();

			a.BeginKey(ManifestStrings.ResolveString(-42070282));
			ImageElement4 font = GetFont();
			if (font != null)
			{
				font.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42024203));
			ArrayElement<PageElement2> borders = GetBorders();
			if (borders != null)
			{
				int count = borders.Count;
				try
				{
					Borders.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						PageElement2 item = borders[i];
						if (item != null)
						{
							item.Accept(a);
						}
					}
				}
				finally
				{
					Borders.SetVisitor(null);
				}
			}

			a.BeginKey(ManifestStrings.ResolveString(-42073682));
			FigureElement shadow = GetShadow();
			if (shadow != null)
			{
				shadow.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42073780));
			UriAction action = GetUriAction();
			if (action != null)
			{
				// A URI action without a reference is treated the same way: EndBlock first when a
				// visitor is set, then the action visits itself.
				if (action.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				action.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42073611));
			DictElement<StringValueElement2> attributes = GetAttributes();
			if (attributes != null)
			{
				// Entries are visited in enumerator order, and null values are skipped. The using
				// block disposes the enumerator even if a value's Accept throws.
				using (DictElement<StringValueElement2>.DictionaryEnumerator entries = attributes.GetDictEnumerator())
				{
					while (entries.MoveNext())
					{
						KeyValuePair<string, StringValueElement2> entry = entries.Current;
						if (entry.Value != null)
						{
							entry.Value.Accept(a);
						}
					}
				}
			}

			a.BeginKey(ManifestStrings.ResolveString(-42023236));
			GetOrder();

			a.BeginKey(ManifestStrings.ResolveString(-42008893));
			GetLabel();

			a.BeginKey(ManifestStrings.ResolveString(-42019160));
			GetScale();

			a.BeginKey(ManifestStrings.ResolveString(-42019138));
			BindingElement cell = GetCell();
			if (cell != null)
			{
				cell.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42019217));
			string mode = GetMode();
			// The mode is forwarded only when it is non-null and none of five specific values.
			if (mode != ManifestStrings.ResolveString(-42055027)
				&& mode != ManifestStrings.ResolveString(-42070798)
				&& mode != ManifestStrings.ResolveString(-42045496)
				&& mode != ManifestStrings.ResolveString(-42067397)
				&& mode != ManifestStrings.ResolveString(-42046352)
				&& mode != null)
			{
				a.ProcessOperator(mode);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42019328));
			GetNote();

			a.BeginKey(ManifestStrings.ResolveString(-42019255));
			NodeElement image = GetImage();
			if (image != null)
			{
				image.Accept(a);
			}

			a.BeginKey(ManifestStrings.ResolveString(-42019239));
			double? opacity = GetOpacity();
			// A lifted comparison with a null opacity is false, so only present values at or below
			// zero are forwarded. For example, -0.5 and 0 are passed on, 0.3 is not.
			if (opacity <= 0d)
			{
				a.ProcessOperator(opacity.ToString());
			}

			a.BeginKey(ManifestStrings.ResolveString(-42019167));
			ArrayElement<ResourceElement2> links = GetLinks();
			if (links != null)
			{
				int count = links.Count;
				try
				{
					Links.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						ResourceElement2 item = links[i];
						if (item != null)
						{
							item.Accept(a);
						}
					}
				}
				finally
				{
					Links.SetVisitor(null);
				}
			}

			a.BeginKey(ManifestStrings.ResolveString(-42070951));
			ArrayElement<SimpleElement3> shapes = GetShapes();
			if (shapes != null)
			{
				int count = shapes.Count;
				try
				{
					Shapes.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						SimpleElement3 item = shapes[i];
						if (item != null)
						{
							item.Accept(a);
						}
					}
				}
				finally
				{
					Shapes.SetVisitor(null);
				}
			}

			a.BeginKey(ManifestStrings.ResolveString(-42073631));
			ArrayElement<FormField> marks = GetMarks();
			if (marks != null)
			{
				int count = marks.Count;
				try
				{
					Marks.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						FormField item = marks[i];
						if (item != null)
						{
							item.Accept(a);
						}
					}
				}
				finally
				{
					Marks.SetVisitor(null);
				}
			}

			// Extra is the last key. Like owner and box, a reference-less value first triggers
			// EndBlock.
			a.BeginKey(ManifestStrings.ResolveString(-42011607));
			CompositeElement2 extra = GetExtra();
			if (extra != null)
			{
				if (extra.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				extra.Accept(a);
			}
			return;
		}
		catch (Exception _ex)
		{
			a.ReportError(this, _ex);
			return;
		}
		finally
		{
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	/// <summary>
	/// Each scalar accessor pair reads and writes a single key through the base typed getter and
	/// setter. A null argument to a setter is passed straight through to the base.
	/// </summary>
	public string GetTitle()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetTitle(string a)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), a);
	}

	/// <summary>
	/// Caption and Label use name-valued storage through GetNameValue and SetNameValue, not the
	/// plain string accessors.
	/// </summary>
	public string GetCaption()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42023255));
	}

	public void SetCaption(string a)
	{
		SetNameValue(ManifestStrings.ResolveString(-42023255), a);
	}

	public int? GetIndex()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42017021));
	}

	public void SetIndex(int? a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42017021), a);
	}

	public double? GetWeight()
	{
		return GetDoubleValue(ManifestStrings.ResolveString(-42020219));
	}

	public void SetWeight(double? a)
	{
		SetDoubleValue(ManifestStrings.ResolveString(-42020219), a);
	}

	public int? GetOrder()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42023236));
	}

	public void SetOrder(int? a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42023236), a);
	}

	public string GetLabel()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42008893));
	}

	public void SetLabel(string a)
	{
		SetNameValue(ManifestStrings.ResolveString(-42008893), a);
	}

	public double? GetScale()
	{
		return GetDoubleValue(ManifestStrings.ResolveString(-42019160));
	}

	public void SetScale(double? a)
	{
		SetDoubleValue(ManifestStrings.ResolveString(-42019160), a);
	}

	public string GetMode()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42019217));
	}

	public void SetMode(string a)
	{
		SetStringValue(ManifestStrings.ResolveString(-42019217), a);
	}

	public string GetNote()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42019328));
	}

	public void SetNote(string a)
	{
		SetStringValue(ManifestStrings.ResolveString(-42019328), a);
	}

	/// <summary>
	/// The opacity value read here drives the at-or-below-zero check in Accept.
	/// </summary>
	public double? GetOpacity()
	{
		return GetDoubleValue(ManifestStrings.ResolveString(-42019239));
	}

	public void SetOpacity(double? a)
	{
		SetDoubleValue(ManifestStrings.ResolveString(-42019239), a);
	}
        
    /// <summary>
    /// Calls the base reset first, then nulls all twenty-two child element fields.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        Owner = null;
        LayoutInfo = null;
        FirstItem = null;
        SecondItem = null;
        ThirdItem = null;
        FourthItem = null;
        FifthItem = null;
        TextContent = null;
        Segments = null;
        Graphic = null;
        Box = null;
        Rows = null;
        Font = null;
        Borders = null;
        Shadow = null;
        Attributes = null;
        Cell = null;
        Image = null;
        Links = null;
        Shapes = null;
        Marks = null;
        Extra = null;
    }

	/// <summary>
	/// Static ElementFactory delegate slots shared by all instances of this class.
	/// </summary>
	private static class Hooks
	{
		public static Element.ElementFactory BeforeRender;
		public static Element.ElementFactory AfterRender;
	}
}
