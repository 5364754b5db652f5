/*
 * A document element whose properties are integer, double and child-element values stored under
 * fixed keys and read or written through the base class's keyed helpers. Each constructor goes
 * through the default constructor, then initializes from an atom, an indirect object or another
 * element's document, and the first two throw ArgumentException if initialization fails.
 * GetKeyKind answers for the base class first, then the inner binding element, then its own keys.
 * Accept walks the keys in a fixed order, sending each present value or nested child to the
 * visitor. It reports any exception to the visitor, and its finally block always clears the
 * visitor and ends the element.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class DashStyleElement : CaptionElement2
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement rectElement;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContainerElement8 resourcesElement;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> matrixElement;

	/// Default class constructor
	public DashStyleElement()
	{
		// Marks the atom as owned; the CreateMode constructor may change this afterwards.
		SetOwnsAtom(true);
	}

	/// Constructor for a new element set using an Atom and its indirect object
	public DashStyleElement(Atom a, IndirectObject b) : this()
	{
		if (!Initialize(a, b))
		{
			// Initialize returning false becomes an exception, so a constructed instance has
			// always passed Initialize.
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	/// Constructor for an element set read from an indirect object
	public DashStyleElement(IndirectObject a) : this()
	{
		if (!Initialize(a))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// Constructor for attaching to the document of an already open element
	public DashStyleElement(Element a, CreateMode b = CreateMode.Default) : this()
	{
		// CreateMode.Default keeps the ownership the default constructor set; Owned sets it again
		// and Shared clears it.
		if (b == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (b == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(a.GetDocument());
	}

	protected override void AttachDocument(IndirectObject a)
	{
		// Initializes from a new StreamObject built over the given object's ObjectSoup, and
		// ignores whether that initialization succeeds.
		Initialize(new StreamObject(a.ObjectSoup));
	}

	public override bool Initialize(Atom a, IndirectObject b)
	{
		// Succeeds only if base initialization succeeds and the owning document is a StreamObject;
		// the check is skipped when the base call fails.
		return base.Initialize(a, b) && GetOwningDocument() is StreamObject;
	}

	internal override void CollectKeys(List<string> a)
	{
		base.CollectKeys(a);
		// Appends seven keys after the base keys; GetKeyKind and Accept also handle one more key
		// that is not in this list.
		a.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42020968),
			ManifestStrings.ResolveString(-42031748),
			ManifestStrings.ResolveString(-42031796),
			ManifestStrings.ResolveString(-42045524),
			ManifestStrings.ResolveString(-42064133),
			ManifestStrings.ResolveString(-42064137),
			ManifestStrings.ResolveString(-42045604)
		});
	}

	public override ElementFlags GetKeyKind(string a)
	{
		ElementFlags kind = base.GetKeyKind(a);
		// A base answer takes precedence, so a key the base class knows is never reclassified
		// here.
		if (kind != ElementFlags.None)
		{
			return kind;
		}
		TypedArrayElement inner = GetInnerElement();
		if (inner != null)
		{
			kind = inner.GetKeyKind(a);
			if (kind != ElementFlags.None)
			{
				return kind;
			}
		}
		// A null key, or one no earlier check recognized, leaves kind as ElementFlags.None.
		if (a != null)
		{
			if (a == ManifestStrings.ResolveString(-42020968)
				|| a == ManifestStrings.ResolveString(-42031748)
				|| a == ManifestStrings.ResolveString(-42045604)
				|| a == ManifestStrings.ResolveString(-42064133)
				|| a == ManifestStrings.ResolveString(-42064137)
				|| a == ManifestStrings.ResolveString(-42031796)
				|| a == ManifestStrings.ResolveString(-42045524)
				|| a == ManifestStrings.ResolveString(-42045357))
			{
				kind = ElementFlags.Value;
			}
		}
		return kind;
	}

	public override void Accept(ContentVisitor a)
	{
		try
		{
			// The visitor may decline the element; the finally block still runs, so EndElement
			// pairs with every BeginElement.
			if (!a.BeginElement(this))
			{
				return;
			}
			base.Accept(a);
			// Set before the children are visited and cleared in the finally block, so the visitor
			// is attached only for this pass.
			SetVisitor(a);
			TypedArrayElement inner = GetInnerElement();
			if (inner != null)
			{
				inner.Accept(a);
			}
			if (inner == null)
			{
				a.BeginBlock();
			}
			// For each key in turn, BeginKey is sent, then BeginBlock when the value is absent, or
			// the value or child when present.
			a.BeginKey(ManifestStrings.ResolveString(-42020968));
			Nullable<int> rows = GetRows();
			if (!rows.HasValue)
			{
				a.BeginBlock();
			}
			// The rows value is sent only when present and not 1: a value of 3 sends "3", while 1
			// or null sends nothing.
			if (rows.HasValue && rows.GetValueOrDefault() != 1)
			{
				a.ProcessOperator(rows.ToString());
			}
			a.BeginKey(ManifestStrings.ResolveString(-42031748));
			if (!GetColumns().HasValue)
			{
				a.BeginBlock();
			}
			a.BeginKey(ManifestStrings.ResolveString(-42031796));
			if (!GetDepth().HasValue)
			{
				a.BeginBlock();
			}
			a.BeginKey(ManifestStrings.ResolveString(-42045524));
			RectangleElement rect = GetRect();
			if (rect == null)
			{
				a.BeginBlock();
			}
			if (rect != null)
			{
				rect.Accept(a);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42064133));
			if (!GetWidth().HasValue)
			{
				a.BeginBlock();
			}
			a.BeginKey(ManifestStrings.ResolveString(-42064137));
			Nullable<double> height = GetHeight();
			if (!height.HasValue)
			{
				a.BeginBlock();
			}
			// The height is sent only when present and zero or negative: -2 sends "-2", while 5
			// sends nothing.
			if (height.HasValue && height.GetValueOrDefault() <= 0.0)
			{
				a.ProcessOperator(height.ToString());
			}
			a.BeginKey(ManifestStrings.ResolveString(-42045604));
			ContainerElement8 resources = GetResources();
			if (resources == null)
			{
				a.BeginBlock();
			}
			if (resources != null)
			{
				resources.Accept(a);
			}
			a.BeginKey(ManifestStrings.ResolveString(-42045357));
			IList<double> matrix = GetMatrix();
			if (matrix != null)
			{
				int count = matrix.Count;
				// A matrix of any length other than six is reported with SetSize(6, count), for
				// example SetSize(6, 4); the loop then still runs over all the entries it has.
				if (count != 6)
				{
					a.SetSize(6, count);
				}
				try
				{
					// The visitor is attached to the matrix element only while its entries are
					// read, and the finally block detaches it again.
					matrixElement.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						_ = matrix[i];
					}
				}
				finally
				{
					matrixElement.SetVisitor(null);
				}
			}
		}
		catch (Exception s)
		{
			// Errors are reported against this element instead of propagating to the caller.
			a.ReportError(this, s);
		}
		finally
		{
			SetVisitor(null);
			a.EndElement(this);
		}
	}

	public TypedArrayElement GetInnerElement()
	{
		// The inner element is whatever the base class returns as its binding element.
		return GetBindingElement();
	}

	public Nullable<int> GetRows()
	{
		// Each getter and setter pair reads and writes the same key through the base integer or
		// double helpers.
		return GetIntValue(ManifestStrings.ResolveString(-42020968));
	}

	public void SetRows(Nullable<int> a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42020968), a);
	}

	public Nullable<int> GetColumns()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42031748));
	}

	public void SetColumns(Nullable<int> a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42031748), a);
	}

	public Nullable<int> GetDepth()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42031796));
	}

	public void SetDepth(Nullable<int> a)
	{
		SetIntValue(ManifestStrings.ResolveString(-42031796), a);
	}

	public Nullable<double> GetWidth()
	{
		return GetDoubleValue(ManifestStrings.ResolveString(-42064133));
	}

	public void SetWidth(Nullable<double> a)
	{
		SetDoubleValue(ManifestStrings.ResolveString(-42064133), a);
	}

	public Nullable<double> GetHeight()
	{
		return GetDoubleValue(ManifestStrings.ResolveString(-42064137));
	}

	public void SetHeight(Nullable<double> a)
	{
		SetDoubleValue(ManifestStrings.ResolveString(-42064137), a);
	}

	/// Force cached children to release resources
	public override void ResetElements()
	{
		base.ResetElements();
		// The cached child elements are dropped after the base reset.
		rectElement = null;
		resourcesElement = null;
		matrixElement = null;
	}
}
