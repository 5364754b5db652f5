/*
 * Wraps a dictionary atom as an element, with typed get and set pairs for its keys and a visitor
 * walk over them. Every constructor first sets atom ownership through the parameterless one. It
 * then either runs Initialize, which accepts only what the base accepts when the atom is a
 * DictAtom, or attaches the document of another element. Accept announces each key with BeginKey
 * in a fixed order and descends into nested elements and arrays. The element's own visitor slot is
 * set for the walk and cleared in finally. ResetElements drops the cached child fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Element wrapper for the keys of an SVG document dictionary.
/// </summary>
[DebuggerTypeProxy(typeof(SvgDocument.SvgDocumentDebugView))]
internal sealed partial class SvgDocument : Element
{
	#region types

	/// <summary>
	/// The fields are static, so every instance shares one factory per descriptor.
	/// </summary>
	private static class ElementDescriptorCache
	{
		public static Element.ElementFactory IdDescriptor;

		public static Element.ElementFactory ClassDescriptor;

		public static Element.ElementFactory TitleDescriptor;

		public static Element.ElementFactory StyleDescriptor;
	}

	private sealed class SvgDocumentDebugView
	{
		private SvgDocument _document;

		public SvgDocumentDebugView(SvgDocument document)
		{
			_document = document;
		}

		/// <summary>
		/// Builds the debugger's child list with one slot per defs entry, or an empty array when
		/// there are no defs. An entry that is not an SvgDocument shows as null.
		/// </summary>
		public SvgDocument[] GetChildren()
		{
			int count = _document.GetDefs() != null ? _document.GetDefs().Count : 0;
			SvgDocument[] items = new SvgDocument[count];
			for (int i = 0; i < count; i++)
			{
				items[i] = _document.GetDefs()[i] as SvgDocument;
			}
			return items;
		}
	}
	#endregion

	#region members

	/// <summary>
	/// Hidden from the debugger so that the proxy view supplies the display instead of the raw
	/// fields.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Head;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected StyleRule Style;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Defs;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Children;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Extra;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<SvgDocument> Groups;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<SimpleElement3> Links;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected NamedElement2 Metadata;
	#endregion

	#region constructors

	/// <summary>
	/// Every constructor chains here, so an element owns its atom unless a later step changes that.
	/// </summary>
	public SvgDocument()
	{
		SetOwnsAtom(true);
	}

	public SvgDocument(Atom identity, IndirectObject indirectObject)
		: this()
	{
		// The identity and object must pass Initialize, meaning the base rules plus a dictionary
		// atom, or construction fails.
		if (!Initialize(identity, indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public SvgDocument(IndirectObject indirectObject)
		: this()
	{
		if (!Initialize(indirectObject))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// CreateMode.Children keeps ownership, Parent gives it up, and None leaves the default. The
	/// new element then shares the document of children, which must not be null.
	/// </summary>
	public SvgDocument(Element children, CreateMode collapse = CreateMode.None)
		: this()
	{
		if (collapse == CreateMode.Children)
		{
			SetOwnsAtom(true);
		}
		if (collapse == CreateMode.Parent)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(children.GetDocument());
	}
	#endregion

	#region overrides

	/// <summary>
	/// An atom that the base accepts but that is not a DictAtom still fails, so the throwing
	/// constructors reject it.
	/// </summary>
	public override bool Initialize(Atom identity, IndirectObject indirectObject)
	{
		if (base.Initialize(identity, indirectObject))
		{
			return GetAtom() is DictAtom;
		}
		return false;
	}

	internal override void CollectKeys(List<string> items)
	{
		base.CollectKeys(items);
		// The two keys are appended after whatever the base collected, so the base keys keep their
		// order first.
		items.AddRange(new string[2] { ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42071027) });
	}

	/// <summary>
	/// A kind from the base always wins. Only when the base returns None are the local rules tried.
	/// For example, "T" gives Required, "E" gives Deprecated, and a key matching no rule falls
	/// through as None.
	/// </summary>
	public override ElementFlags GetKeyKind(string item)
	{
		ElementFlags kind = base.GetKeyKind(item);
		if (kind != ElementFlags.None)
		{
			return kind;
		}
		if (item == null)
		{
			return kind;
		}
		switch (item)
		{
		case "A":
		case "C":
		case "K":
		case "P":
		case "R":
		case "S":
		case "T":
			return ElementFlags.Required;
		case "E":
			return ElementFlags.Deprecated;
		}
		if (item == ManifestStrings.ResolveString(-42045466)
			|| item == ManifestStrings.ResolveString(-42008893)
			|| item == ManifestStrings.ResolveString(-42018473)
			|| item == ManifestStrings.ResolveString(-42018329))
		{
			return ElementFlags.Required;
		}
		if (item == ManifestStrings.ResolveString(-42070916)
			|| item == ManifestStrings.ResolveString(-42032876))
		{
			return ElementFlags.Inheritable;
		}
		if (item == ManifestStrings.ResolveString(-42070951)
			|| item == ManifestStrings.ResolveString(-42073443)
			|| item == ManifestStrings.ResolveString(-42023171)
			|| item == ManifestStrings.ResolveString(-42032795)
			|| item == ManifestStrings.ResolveString(-42032820))
		{
			return ElementFlags.Optional;
		}
		return kind;
	}

	/// <summary>
	/// A return after BeginElement declines, or any exception, still reaches finally, so each
	/// BeginElement is paired with EndElement. Exceptions go to ReportError instead of propagating
	/// to the caller.
	/// </summary>
	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			// Setting the visitor before descending lets nested steps reach this visitor through
			// GetVisitor, as the EndBlock calls below do.
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string text = GetId();
			// The id reaches the visitor only when it is non-null and differs from one resolved
			// string.
			if (text != ManifestStrings.ResolveString(-42022271) && text != null)
			{
				visitor.ProcessOperator(text);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
			// A missing class opens a block.
			if (GetClass() == null)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
			Element head = GetHead();
			if (head != null)
			{
				// A head without a reference closes the block before it is visited. Style and
				// metadata below follow the same pattern.
				if (head.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				head.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42008893));
			GetTitle();
			visitor.BeginKey(ManifestStrings.ResolveString(-42018473));
			StyleRule style = GetStyle();
			if (style != null)
			{
				if (style.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				style.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42072283));
			ArrayElement<Element> arrayElement = GetDefs();
			if (arrayElement != null)
			{
				int count = arrayElement.Count;
				try
				{
					// The try/finally clears the array's visitor even when a child throws, before
					// the outer catch reports the error. Children, groups and links use the same
					// guard.
					Defs.SetVisitor(GetVisitor());
					for (int i = 0; i < count; i++)
					{
						Element element = arrayElement[i];
						if (element != null)
						{
							element.Accept(visitor);
						}
					}
				}
				finally
				{
					Defs.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42067397));
			ArrayElement<Element> arrayElement2 = GetChildren();
			if (arrayElement2 != null)
			{
				int count2 = arrayElement2.Count;
				try
				{
					Children.SetVisitor(GetVisitor());
					for (int i = 0; i < count2; i++)
					{
						Element element2 = arrayElement2[i];
						if (element2 != null)
						{
							element2.Accept(visitor);
						}
					}
				}
				finally
				{
					Children.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
			Element element3 = GetExtra();
			if (element3 != null && element3.GetAtom() is NameAtom nameAtom)
			{
				_ = nameAtom.Text;
			}
			// Extra is walked item by item only when its runtime type is a constructed
			// ArrayElement<>. Any other element kind gets no descent.
			if (element3 != null && element3.GetType().IsGenericType && element3.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
			{
				IList<Element> list = (IList<Element>)(object)element3;
				if (list != null)
				{
					int count3 = list.Count;
					for (int i = 0; i < count3; i++)
					{
						Element element4 = list[i];
						if (element4 != null)
						{
							element4.Accept(visitor);
						}
					}
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42055027));
			int? num = GetOpacityIndex();
			// The lifted comparison is false for null, so a missing index emits nothing. For
			// example, -3 is emitted as "-3", while 0 or 5 emits nothing.
			if (num < 0)
			{
				visitor.ProcessOperator(num.ToString());
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
			GetDescription();
			visitor.BeginKey(ManifestStrings.ResolveString(-42070916));
			GetTransform();
			visitor.BeginKey(ManifestStrings.ResolveString(-42018329));
			GetFilter();
			visitor.BeginKey(ManifestStrings.ResolveString(-42055399));
			GetClipPath();
			visitor.BeginKey(ManifestStrings.ResolveString(-42032876));
			GetMask();
			visitor.BeginKey(ManifestStrings.ResolveString(-42023171));
			// Each group is itself an SvgDocument, so the walk recurses as deep as the groups
			// nest.
			ArrayElement<SvgDocument> groups = GetGroups();
			if (groups != null)
			{
				int count4 = groups.Count;
				try
				{
					Groups.SetVisitor(GetVisitor());
					for (int i = 0; i < count4; i++)
					{
						SvgDocument svgDocument = groups[i];
						if (svgDocument != null)
						{
							svgDocument.Accept(visitor);
						}
					}
				}
				finally
				{
					Groups.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070951));
			ArrayElement<SimpleElement3> arrayElement3 = GetLinks();
			if (arrayElement3 != null)
			{
				int count5 = arrayElement3.Count;
				try
				{
					Links.SetVisitor(GetVisitor());
					for (int i = 0; i < count5; i++)
					{
						SimpleElement3 link = arrayElement3[i];
						if (link != null)
						{
							link.Accept(visitor);
						}
					}
				}
				finally
				{
					Links.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42073443));
			NamedElement2 metadata = GetMetadata();
			if (metadata != null)
			{
				if (metadata.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}
				metadata.Accept(visitor);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42032795));
			GetHref();
			visitor.BeginKey(ManifestStrings.ResolveString(-42032820));
			GetRole();
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			// Clearing the slot keeps a finished visitor from being reached through GetVisitor
			// after the walk.
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	/// <summary>
	/// Runs after the base reset and drops every cached child wrapper, so no wrapper outlives the
	/// reset.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		Head = null;
		Style = null;
		Defs = null;
		Children = null;
		Extra = null;
		Groups = null;
		Links = null;
		Metadata = null;
	}
	#endregion

	#region Properties

	/// <summary>
	/// Id, Class and Href go through the string helpers. Title, Description, Transform, Filter,
	/// ClipPath, Mask and Role go through the name helpers. All of them use the same resolved key
	/// strings that Accept announces.
	/// </summary>
	public string GetId()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetId(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}

	public string GetClass()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045496));
	}

	public void SetClass(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045496), value);
	}

	public string GetTitle()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42008893));
	}

	public void SetTitle(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42008893), value);
	}

	/// <summary>
	/// The nullable value feeds the negative-only check in Accept, where null and non-negative
	/// values emit nothing.
	/// </summary>
	public int? GetOpacityIndex()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42055027));
	}

	public void SetOpacityIndex(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42055027), value);
	}

	public string GetDescription()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42055035));
	}

	public void SetDescription(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42055035), value);
	}

	public string GetTransform()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42070916));
	}

	public void SetTransform(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42070916), value);
	}

	public string GetFilter()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42018329));
	}

	public void SetFilter(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42018329), value);
	}

	public string GetClipPath()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42055399));
	}

	public void SetClipPath(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42055399), value);
	}

	public string GetMask()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42032876));
	}

	public void SetMask(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42032876), value);
	}

	public string GetHref()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42032795));
	}

	public void SetHref(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42032795), value);
	}

	public string GetRole()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42032820));
	}

	public void SetRole(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42032820), value);
	}
	#endregion
}
