/*
 * Wraps dictionary-backed document objects as typed elements whose keys are read and written
 * through named accessors, and walks a ContentVisitor over each of them. Most classes follow one
 * pattern: constructors bind or attach an atom, GetKeyKind classifies key names only after the
 * base class has answered, and Accept visits the keys in a fixed order. During that walk, Accept
 * calls BeginBlock when a value is absent and ProcessOperator when a value falls outside its
 * accepted set. Each Accept pairs BeginElement with EndElement in a finally block and clears the
 * stored visitor there, so exceptions from key checks go to ReportError instead of escaping. A
 * small holder pairs an atom with its context, and an annotation class builds and keeps a series
 * of children.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementGroup2 : Element
{
	/// <summary>
	/// Cached wrapper for the child list. Its visitor is set only while Accept walks the children,
	/// and ResetElements sets the field back to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Children;

	public ElementGroup2()
	{
	}

	public ElementGroup2(Atom atom, IndirectObject context)
		: this()
	{
		// Initialize fails for a non-dictionary atom as well as for anything the base rejects, so
		// such input ends in an ArgumentException rather than a half-built element.
		if (!Initialize(atom, context))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ElementGroup2(IndirectObject info)
		: this()
	{
		if (!Initialize(info))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ElementGroup2(Element elem, CreateMode rf = CreateMode.Default)
		: this()
	{
		// Owned and Shared set atom ownership explicitly. Default leaves whatever the
		// parameterless constructor chose, which for this class is the base default.
		if (rf == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (rf == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		// Only the document of elem is used here.
		AttachDocument(elem.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject context)
	{
		// The && short-circuits, so the type test runs only after the base has succeeded, and an
		// atom that is not a DictAtom makes the method return false.
		return base.Initialize(atom, context) && GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> props)
	{
		// Base keys are added first, so inherited keys stay ahead of this class's own in the list.
		base.CollectKeys(props);
		props.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42070981)
		});
	}

	public override ElementFlags GetKeyKind(string n)
	{
		// A non-None base answer wins. Only names the base does not recognize are compared with
		// this class's keys, and anything unmatched falls through as None.
		ElementFlags r = base.GetKeyKind(n);
		if (r != ElementFlags.None)
		{
			return r;
		}
		if (n == ManifestStrings.ResolveString(-42070981))
		{
			r = ElementFlags.Supported;
		}
		else if (n == ManifestStrings.ResolveString(-42070798))
		{
			r = ElementFlags.Supported;
		}
		return r;
	}

	public override void Accept(ContentVisitor fn)
	{
		// The early return still runs the finally block, so EndElement is called even when
		// BeginElement declines the element, and SetVisitor(null) runs on that path too.
		try
		{
			if (!fn.BeginElement(this))
			{
				return;
			}
			base.Accept(fn);
			// Stored here and cleared in the finally block. The child list below is handed
			// GetVisitor() for the length of its walk.
			SetVisitor(fn);
			fn.BeginKey(ManifestStrings.ResolveString(-42070981));
			// An absent name is signalled with BeginBlock, and a present name gets no further
			// check.
			if (GetName27() == null)
			{
				fn.BeginBlock();
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42070798));
			ArrayElement<Element> impList = GetChildList();
			if (impList != null)
			{
				// The count is read once, and null entries are skipped rather than visited.
				int nImpCount = impList.Count;
				try
				{
					// The child list's visitor is cleared in the finally block, so it is not held
					// after this pass even if the loop throws.
					this.Children.SetVisitor(GetVisitor());
					for (int i = 0; i < nImpCount; i++)
					{
						Element element = impList[i];
						if (element != null)
						{
							element.Accept(fn);
						}
					}
				}
				finally
				{
					this.Children.SetVisitor(null);
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception from the key checks or child visits is handed to the visitor instead
			// of propagating.
			fn.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			fn.EndElement(this);
		}
	}

	public string GetName27()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42070981));
	}

	public void SetName(string v)
	{
		SetNameValue(ManifestStrings.ResolveString(-42070981), v);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Drops the cached child list after the base reset.
		this.Children = null;
	}

	private static class ElementDefaults
	{
		public static Element.ElementFactory Factory;
	}
}

/// <summary>
/// Mutable holder that pairs an atom with its indirect-object context. The parameterless
/// constructor leaves both null.
/// </summary>
internal sealed class AtomContextPair
{
	private Atom atom;

	private IndirectObject context;

	public AtomContextPair(Atom atom, IndirectObject info)
	{
		this.SetAtom(atom);
		this.SetContext(info);
	}

	public AtomContextPair()
		: this(null, null)
	{
	}

	public Atom GetAtom()
	{
		return this.atom;
	}

	public void SetAtom(Atom value)
	{
		this.atom = value;
	}

	public IndirectObject GetContext()
	{
		return this.context;
	}

	public void SetContext(IndirectObject value)
	{
		this.context = value;
	}
}

/// <summary>
/// Dictionary-backed element with two string keys, an integer key and a number key. Accept passes
/// each string to ProcessOperator unless it is null or one of a few listed values, and reports a
/// number that is not positive.
/// </summary>
internal sealed class FieldElement3 : Element
{
	public FieldElement3()
	{
	}

	public FieldElement3(Atom atom, IndirectObject context)
		: this()
	{
		if (!Initialize(atom, context))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public FieldElement3(IndirectObject info)
		: this()
	{
		if (!Initialize(info))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public FieldElement3(Element elem, CreateMode rf = CreateMode.Default)
		: this()
	{
		if (rf == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (rf == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(elem.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject context)
	{
		return base.Initialize(atom, context) && GetAtom() is DictAtom;
	}

	public override ElementFlags GetKeyKind(string n)
	{
		ElementFlags r = base.GetKeyKind(n);
		if (r != ElementFlags.None)
		{
			return r;
		}
		if (n == ManifestStrings.ResolveString(-42045466))
		{
			r = ElementFlags.Supported;
		}
		else if (n == ManifestStrings.ResolveString(-42070989))
		{
			r = ElementFlags.Supported;
		}
		else if (n == ManifestStrings.ResolveString(-42070075))
		{
			r = ElementFlags.Supported;
		}
		else if (n == ManifestStrings.ResolveString(-42009384))
		{
			r = ElementFlags.Supported;
		}
		return r;
	}

	public override void Accept(ContentVisitor fn)
	{
		try
		{
			if (!fn.BeginElement(this))
			{
				return;
			}
			base.Accept(fn);
			SetVisitor(fn);
			fn.BeginKey(ManifestStrings.ResolveString(-42045466));
			string str = GetFirstValue();
			// str is reported unless it is null or equal to the single resolved value compared
			// here.
			if (!(str == ManifestStrings.ResolveString(-42009391)) && str != null)
			{
				fn.ProcessOperator(str);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42070989));
			string str2 = GetSecondValue();
			// Three values are accepted without a report, and any other non-null string goes to
			// ProcessOperator.
			if (!(str2 == ManifestStrings.ResolveString(-42046147)) && !(str2 == ManifestStrings.ResolveString(-42009288)) && !(str2 == ManifestStrings.ResolveString(-42009291)) && str2 != null)
			{
				fn.ProcessOperator(str2);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42070075));
			GetIndex();
			fn.BeginKey(ManifestStrings.ResolveString(-42009384));
			double? num = GetRatio();
			double? num2 = num;
			// Reports a present ratio that is zero or negative. For example, 0.0 and -1.5 are
			// reported, 2.0 is not, and null is skipped because the null test is false even though
			// GetValueOrDefault gives 0.
			if ((num2.GetValueOrDefault() <= 0.0) & num2 != null)
			{
				fn.ProcessOperator(num.ToString());
			}
		}
		catch (Exception ex)
		{
			fn.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			fn.EndElement(this);
		}
	}

	public string GetFirstValue()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetFirstValue(string v)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), v);
	}

	public string GetSecondValue()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42070989));
	}

	public void SetSecondValue(string v)
	{
		SetStringValue(ManifestStrings.ResolveString(-42070989), v);
	}

	public int? GetIndex()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42070075));
	}

	public void SetIndex(int? v)
	{
		SetIntValue(ManifestStrings.ResolveString(-42070075), v);
	}

	public double? GetRatio()
	{
		return GetDoubleValue(ManifestStrings.ResolveString(-42009384));
	}

	public void SetRatio(double? v)
	{
		SetDoubleValue(ManifestStrings.ResolveString(-42009384), v);
	}

	public override void ResetElements()
	{
		// Adds nothing beyond the base reset, since this class caches no child wrappers.
		base.ResetElements();
	}
}

internal sealed partial class GroupElement13 : Element
{
	/// <summary>
	/// Set only through SetExpanded. Accept checks it against whether a nested group is present.
	/// </summary>
	private bool expanded;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GroupElement13 nested;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> children;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContainerElement8 trailer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement caption;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement frame;

	public GroupElement13()
	{
		// Every instance starts out owning its atom. The element-based constructor can switch this
		// to shared with CreateMode.Shared.
		SetOwnsAtom(true);
	}

	public GroupElement13(Atom atom, IndirectObject context)
		: this()
	{
		if (!Initialize(atom, context))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public GroupElement13(IndirectObject info)
		: this()
	{
		if (!Initialize(info))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public GroupElement13(Element elem, CreateMode rf = CreateMode.Default)
		: this()
	{
		if (rf == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (rf == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(elem.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject context)
	{
		return base.Initialize(atom, context) && GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> props)
	{
		base.CollectKeys(props);
		// These are the first four of the eight keys GetKeyKind recognizes, listed in the same
		// order.
		props.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42045466),
			ManifestStrings.ResolveString(-42010631),
			ManifestStrings.ResolveString(-42021727),
			ManifestStrings.ResolveString(-42020554)
		});
	}

	public override ElementFlags GetKeyKind(string n)
	{
		ElementFlags r = base.GetKeyKind(n);
		if (r != ElementFlags.None)
		{
			return r;
		}
		// All eight names map to Supported, in the same order in which Accept visits them.
		if (n == ManifestStrings.ResolveString(-42045466)
			|| n == ManifestStrings.ResolveString(-42010631)
			|| n == ManifestStrings.ResolveString(-42021727)
			|| n == ManifestStrings.ResolveString(-42020554)
			|| n == ManifestStrings.ResolveString(-42045604)
			|| n == ManifestStrings.ResolveString(-42019279)
			|| n == ManifestStrings.ResolveString(-42073351)
			|| n == ManifestStrings.ResolveString(-42017021))
		{
			r = ElementFlags.Supported;
		}
		return r;
	}

	internal bool IsExpanded()
	{
		return this.expanded;
	}

	internal void SetExpanded(bool value)
	{
		this.expanded = value;
	}

	public override void Accept(ContentVisitor fn)
	{
		try
		{
			if (!fn.BeginElement(this))
			{
				return;
			}
			base.Accept(fn);
			SetVisitor(fn);
			fn.BeginKey(ManifestStrings.ResolveString(-42045466));
			string name = this.GetName28();
			// The name is handled in three cases. If it is null, BeginBlock is called. If it is
			// non-null and differs from the one resolved value, it goes to ProcessOperator. If it
			// equals that value, nothing is reported.
			if (name == null)
			{
				fn.BeginBlock();
			}
			if (!(name == ManifestStrings.ResolveString(-42074039)) && name != null)
			{
				fn.ProcessOperator(name);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42010631));
			GroupElement13 nestedGroup = this.GetNested();
			// Of the four combinations, expanded with a nested group gives a warning under this
			// key, and collapsed without one gives BeginBlock. The other two report nothing; for
			// example, expanded false with a nested group goes silently on to the visit below.
			if (this.IsExpanded() && nestedGroup != null)
			{
				fn.ReportWarning(ManifestStrings.ResolveString(-42010631));
			}
			else if (!this.IsExpanded() && nestedGroup == null)
			{
				fn.BeginBlock();
			}
			if (nestedGroup != null)
			{
				// A nested group without a reference gets EndBlock on the stored visitor before it
				// is visited, and the null test on GetVisitor guards that call.
				if (nestedGroup.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				nestedGroup.Accept(fn);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42021727));
			ArrayElement<Element> childList = this.GetChildList();
			if (childList == null)
			{
				fn.BeginBlock();
			}
			if (childList != null)
			{
				int nChildren = childList.Count;
				try
				{
					// Children are visited in list order after the nested group. The list's
					// visitor is detached in finally even if the loop throws.
					this.children.SetVisitor(GetVisitor());
					for (int i = 0; i < nChildren; i++)
					{
						Element element = childList[i];
						if (element != null)
						{
							element.Accept(fn);
						}
					}
				}
				finally
				{
					this.children.SetVisitor(null);
				}
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42020554));
			// A missing order value is signalled with BeginBlock, and present values are not
			// range-checked.
			if (!this.GetOrder().HasValue)
			{
				fn.BeginBlock();
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42045604));
			// The trailer, caption and frame wrappers are each visited only when present, and
			// their absence reports nothing.
			ContainerElement8 trailerElement = this.GetTrailer();
			if (trailerElement != null)
			{
				trailerElement.Accept(fn);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42019279));
			RectangleElement captionElement = this.GetCaption();
			if (captionElement != null)
			{
				captionElement.Accept(fn);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42073351));
			RectangleElement frameElement = this.GetFrame();
			if (frameElement != null)
			{
				frameElement.Accept(fn);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42017021));
			this.GetLimit();
		}
		catch (Exception ex)
		{
			fn.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			fn.EndElement(this);
		}
	}

	public string GetName28()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetName(string v)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), v);
	}

	public int? GetOrder()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42020554));
	}

	public void SetOrder(int? v)
	{
		SetIntValue(ManifestStrings.ResolveString(-42020554), v);
	}

	public int? GetLimit()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42017021));
	}

	public void SetLimit(int? v)
	{
		SetIntValue(ManifestStrings.ResolveString(-42017021), v);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Clears all five cached child wrappers, so none outlives the base reset.
		this.nested = null;
		this.children = null;
		this.trailer = null;
		this.caption = null;
		this.frame = null;
	}

	private static class GroupDefaults
	{
		public static Element.ElementFactory Factory;
	}
}

internal sealed partial class NamedTextElement2 : ElementBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement bounds;

	public NamedTextElement2()
	{
		SetOwnsAtom(true);
	}

	/// <summary>
	/// This class does not override Initialize, so whether an atom is accepted is left to
	/// ElementBase3.
	/// </summary>
	public NamedTextElement2(Atom atom, IndirectObject context)
		: this()
	{
		if (!Initialize(atom, context))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public NamedTextElement2(IndirectObject info)
		: this()
	{
		if (!Initialize(info))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public NamedTextElement2(Element elem, CreateMode rf = CreateMode.Default)
		: this()
	{
		if (rf == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (rf == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(elem.GetDocument());
	}

	internal override void CollectKeys(List<string> props)
	{
		base.CollectKeys(props);
		props.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42070989)
		});
	}

	public override ElementFlags GetKeyKind(string n)
	{
		ElementFlags r = base.GetKeyKind(n);
		if (r != ElementFlags.None)
		{
			return r;
		}
		// Keys are classified differently here. The bounds key is Internal and the key behind Text
		// is Computed, while the other two are Supported.
		if (n == ManifestStrings.ResolveString(-42070989))
		{
			r = ElementFlags.Supported;
		}
		else if (n == ManifestStrings.ResolveString(-42074090))
		{
			r = ElementFlags.Internal;
		}
		else if (n == ManifestStrings.ResolveString(-42074001))
		{
			r = ElementFlags.Supported;
		}
		else if (n == ManifestStrings.ResolveString(-42074012))
		{
			r = ElementFlags.Computed;
		}
		return r;
	}

	public override void Accept(ContentVisitor fn)
	{
		try
		{
			if (!fn.BeginElement(this))
			{
				return;
			}
			base.Accept(fn);
			SetVisitor(fn);
			fn.BeginKey(ManifestStrings.ResolveString(-42070989));
			string primary = this.GetPrimaryText();
			// A null primary text is signalled with BeginBlock. A non-null value is reported
			// unless it equals the one resolved value below.
			if (primary == null)
			{
				fn.BeginBlock();
			}
			if (!(primary == ManifestStrings.ResolveString(-42073987)) && primary != null)
			{
				fn.ProcessOperator(primary);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42074090));
			RectangleElement rect = this.GetBounds();
			if (rect != null)
			{
				rect.Accept(fn);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42074001));
			string str = this.GetText();
			// The text is reported unless it is null or one of the two listed values.
			if (!(str == ManifestStrings.ResolveString(-42071027)) && !(str == ManifestStrings.ResolveString(-42046147)) && str != null)
			{
				fn.ProcessOperator(str);
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42074012));
			_ = this.Text;
		}
		catch (Exception ex)
		{
			fn.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			fn.EndElement(this);
		}
	}

	public string GetText()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42074001));
	}

	public void SetText(string v)
	{
		SetStringValue(ManifestStrings.ResolveString(-42074001), v);
	}

	/// <summary>
	/// Overrides the base Text to read and write its own key, the one GetKeyKind marks Computed.
	/// </summary>
	public override string Text
	{
		get { return GetStringValue(ManifestStrings.ResolveString(-42074012)); }
		set { SetStringValue(ManifestStrings.ResolveString(-42074012), value); }
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Drops the cached bounds rectangle after the base reset.
		this.bounds = null;
	}
}

/// <summary>
/// Annotation that keeps a SeriesElement of children, created in each constructor. SetChildren is
/// private, so the series cannot be replaced from outside after construction.
/// </summary>
internal sealed class ChildContainerElement : Annotation2
{
	private SeriesElement children;

	public ChildContainerElement(Document2 media, XRect2 item)
		: base(media, ManifestStrings.ResolveString(-42373381))
	{
		// For a new annotation, the series is tied to the appearance's owning document. Its
		// rectangle is built from item through ArrayAtom.FindArray, with this annotation as
		// context.
		this.SetChildren(new SeriesElement(GetAppearance().GetOwningDocument()));
		GetChildren().SetRect(new RectangleElement(ArrayAtom.FindArray(item), this));
	}

	internal ChildContainerElement(NativeThingHandle wrap, ObjectCollection doc)
		: base(wrap, doc)
	{
		// When an existing native handle is wrapped, the series is built from this annotation
		// itself and no rectangle is set.
		this.SetChildren(new SeriesElement(this));
	}

	public SeriesElement GetChildren()
	{
		return this.children;
	}

	private void SetChildren(SeriesElement value)
	{
		this.children = value;
	}
}

internal sealed partial class TransformElement : Element
{
	/// <summary>
	/// Cached wrappers for the four numeric arrays. Accept expects three entries in each of the
	/// first three arrays and nine in the matrix.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> firstValues;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> secondValues;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> thirdValues;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> matrix;

	public TransformElement()
	{
	}

	public TransformElement(Atom atom, IndirectObject context)
		: this()
	{
		if (!Initialize(atom, context))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public TransformElement(IndirectObject info)
		: this()
	{
		if (!Initialize(info))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public TransformElement(Element elem, CreateMode rf = CreateMode.Default)
		: this()
	{
		if (rf == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (rf == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(elem.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject context)
	{
		return base.Initialize(atom, context) && GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> props)
	{
		base.CollectKeys(props);
		props.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42074077)
		});
	}

	public override ElementFlags GetKeyKind(string n)
	{
		ElementFlags r = base.GetKeyKind(n);
		if (r != ElementFlags.None)
		{
			return r;
		}
		if (n == ManifestStrings.ResolveString(-42074077))
		{
			r = ElementFlags.Supported;
		}
		else if (n == ManifestStrings.ResolveString(-42074064))
		{
			r = ElementFlags.Supported;
		}
		else if (n == ManifestStrings.ResolveString(-42051099))
		{
			r = ElementFlags.Supported;
		}
		else if (n == ManifestStrings.ResolveString(-42045357))
		{
			r = ElementFlags.Supported;
		}
		return r;
	}

	public override void Accept(ContentVisitor fn)
	{
		try
		{
			if (!fn.BeginElement(this))
			{
				return;
			}
			base.Accept(fn);
			SetVisitor(fn);
			fn.BeginKey(ManifestStrings.ResolveString(-42074077));
			IList<double> color = GetFirstValues();
			if (color == null)
			{
				fn.BeginBlock();
			}
			if (color != null)
			{
				int nc = color.Count;
				// A count other than 3 is reported through SetSize(expected, actual), and the loop
				// still runs over the actual count. For example, five entries give SetSize(3, 5)
				// followed by five checks.
				if (nc != 3)
				{
					fn.SetSize(3, nc);
				}
				try
				{
					this.firstValues.SetVisitor(GetVisitor());
					for (int i = 0; i < nc; i++)
					{
						double y2 = color[i];
						// Entries at or below zero are reported here, while the next array reports
						// only negatives. For [0, 0.5, -1], this array reports 0 and -1, and the
						// next reports only -1.
						if (y2 <= 0.0)
						{
							fn.ProcessOperator(y2.ToString());
						}
					}
				}
				finally
				{
					this.firstValues.SetVisitor(null);
				}
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42074064));
			IList<double> border = GetSecondValues();
			if (border != null)
			{
				int nb = border.Count;
				if (nb != 3)
				{
					fn.SetSize(3, nb);
				}
				try
				{
					this.secondValues.SetVisitor(GetVisitor());
					for (int i = 0; i < nb; i++)
					{
						double bx = border[i];
						// Zero is accepted here, unlike in the first array.
						if (bx < 0.0)
						{
							fn.ProcessOperator(bx.ToString());
						}
					}
				}
				finally
				{
					this.secondValues.SetVisitor(null);
				}
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42051099));
			IList<double> authorColor = GetThirdValues();
			if (authorColor != null)
			{
				int na = authorColor.Count;
				if (na != 3)
				{
					fn.SetSize(3, na);
				}
				try
				{
					this.thirdValues.SetVisitor(GetVisitor());
					for (int i = 0; i < na; i++)
					{
						double z3 = authorColor[i];
					}
				}
				finally
				{
					this.thirdValues.SetVisitor(null);
				}
			}
			fn.BeginKey(ManifestStrings.ResolveString(-42045357));
			IList<double> clipColor = GetMatrix();
			if (clipColor != null)
			{
				int nc2 = clipColor.Count;
				// The matrix key expects nine entries, so SetSize(9, n) is called for any other
				// count n.
				if (nc2 != 9)
				{
					fn.SetSize(9, nc2);
				}
				try
				{
					this.matrix.SetVisitor(GetVisitor());
					for (int i = 0; i < nc2; i++)
					{
						double a4 = clipColor[i];
					}
				}
				finally
				{
					this.matrix.SetVisitor(null);
				}
			}
		}
		catch (Exception ex)
		{
			fn.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			fn.EndElement(this);
		}
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// Clears all four array wrappers after the base reset.
		this.firstValues = null;
		this.secondValues = null;
		this.thirdValues = null;
		this.matrix = null;
	}
}
