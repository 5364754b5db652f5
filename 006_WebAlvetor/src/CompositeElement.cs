/*
 * Dictionary-backed element with ten recognised keys, which exposes string and integer entries
 * through getters and setters and walks its contents for a ContentVisitor. Accept brackets the
 * walk with BeginElement and EndElement, announces each key with BeginKey, reports absent values
 * with BeginBlock, and forwards nested elements to the same visitor. While a nested collection is
 * walked, that collection's field holds this element's visitor for the duration of the loop.
 * Finally blocks reset every such visitor to null, so none outlives the call. Whether the element
 * owns its atom is decided at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class CompositeElement : CaptionElement3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ConfigElement2 fillStyle;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected GraphicElement2 lineStyle;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> childElements;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> matrixValues;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> trailingElements;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element singleChild;

	/// <summary>
	/// Owning the atom is the default; the other constructors chain here and may override it.
	/// </summary>
	public CompositeElement()
	{
		SetOwnsAtom(true);
	}

	/// <summary>
	/// Throws ArgumentException when Initialize rejects the atom and owner pair, so no
	/// half-initialised instance leaves this constructor.
	/// </summary>
	public CompositeElement(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	public CompositeElement(IndirectObject owner) : this()
	{
		if (!Initialize(owner))
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	/// <summary>
	/// Copy keeps ownership and Reference gives it up. Default leaves the ownership set by the
	/// chained constructor. Only the source element's document is taken over here.
	/// </summary>
	public CompositeElement(Element element, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Copy)
			SetOwnsAtom(true);
		if (mode == CreateMode.Reference)
			SetOwnsAtom(false);
		AttachDocument(element.GetDocument());
	}

	/// <summary>
	/// Adds five of this type's keys after the base keys; GetKeyKind recognises these five plus
	/// five more.
	/// </summary>
	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42045466),
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42073311),
			ManifestStrings.ResolveString(-42073296),
			ManifestStrings.ResolveString(-42073340)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags flags = base.GetKeyKind(key);
		// A nonzero base result wins, so base keys are never reclassified here.
		if (flags != 0)
			return flags;
		// A null key, or any key not in the list below, returns the base result unchanged, which
		// is zero at this point.
		if (key != null)
		{
			if (key == ManifestStrings.ResolveString(-42045466)
				|| key == ManifestStrings.ResolveString(-42070989)
				|| key == ManifestStrings.ResolveString(-42073311)
				|| key == ManifestStrings.ResolveString(-42073296)
				|| key == ManifestStrings.ResolveString(-42073340)
				|| key == ManifestStrings.ResolveString(-42073239)
				|| key == ManifestStrings.ResolveString(-42046352)
				|| key == ManifestStrings.ResolveString(-42073217)
				|| key == ManifestStrings.ResolveString(-42073242)
				|| key == ManifestStrings.ResolveString(-42073227))
				flags = ElementFlags.Known;
		}
		return flags;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// Returning here still runs the finally block, so EndElement is called even when
			// BeginElement declines the element.
			if (!visitor.BeginElement(this))
				return;
			base.Accept(visitor);
			SetVisitor(visitor);

			// Each key is announced before its value, and a missing value is reported with
			// BeginBlock instead.
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string text = GetText();
			if (text == null)
				visitor.BeginBlock();
			// Text equal to one reserved value is not passed on as an operator; null was already
			// reported by BeginBlock above.
			if (text != ManifestStrings.ResolveString(-42072043) && text != null)
				visitor.ProcessOperator(text);

			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string id = GetId();
			if (id == null)
				visitor.BeginBlock();
			// Two reserved id values are skipped in the same way.
			if (id != ManifestStrings.ResolveString(-42073253) && id != ManifestStrings.ResolveString(-42073170) && id != null)
				visitor.ProcessOperator(id);

			visitor.BeginKey(ManifestStrings.ResolveString(-42073311));
			if (GetClassName() == null)
				visitor.BeginBlock();

			visitor.BeginKey(ManifestStrings.ResolveString(-42073296));
			ConfigElement2 fill = GetFillStyle();
			if (fill == null)
				visitor.BeginBlock();
			if (fill != null)
				fill.Accept(visitor);

			visitor.BeginKey(ManifestStrings.ResolveString(-42073340));
			GraphicElement2 line = GetLineStyle();
			if (line == null)
				visitor.BeginBlock();
			if (line != null)
			{
				if (line.GetReference() == null && GetVisitor() != null)
					GetVisitor().EndBlock();
				line.Accept(visitor);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42073239));
			GetTabIndex();

			visitor.BeginKey(ManifestStrings.ResolveString(-42046352));
			ArrayElement<Element> children = GetChildElements();
			if (children != null)
			{
				int count = children.Count;
				try
				{
					// The visitor is lent to the collection only for this loop, and finally clears
					// it even if a child throws. Null entries are skipped, so a list with gaps
					// still visits the rest.
					childElements.SetVisitor(GetVisitor());
					for (int m = 0; m < count; m++)
					{
						Element child = children[m];
						if (child != null)
							child.Accept(visitor);
					}
				}
				finally
				{
					childElements.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42073217));
			IList<double> values = GetMatrixValues();
			if (values != null)
			{
				int count = values.Count;
				// Exactly two values are expected. Any other count is reported; for example, three
				// values call SetSize(2, 3). The walk still continues over all of them.
				if (count != 2)
					visitor.SetSize(2, count);
				try
				{
					matrixValues.SetVisitor(GetVisitor());
					for (int p = 0; p < count; p++)
					{
						_ = values[p];
					}
				}
				finally
				{
					matrixValues.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42073242));
			ArrayElement<Element> trailing = GetTrailingElements();
			if (trailing != null)
			{
				int count = trailing.Count;
				try
				{
					trailingElements.SetVisitor(GetVisitor());
					for (int r = 0; r < count; r++)
					{
						Element child = trailing[r];
						if (child != null)
							child.Accept(visitor);
					}
				}
				finally
				{
					trailingElements.SetVisitor(null);
				}
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42073227));
			Element single = GetSingleChild();
			if (single != null)
			{
				object atom = single.GetAtom();
				// Only a name atom contributes an operator, and one reserved name is excluded; the
				// child itself is visited in every case.
				if (atom is NameAtom nameAtom)
				{
					string name = nameAtom.Text;
					if (name != ManifestStrings.ResolveString(-42073155) && name != null)
						visitor.ProcessOperator(name);
				}
				single.Accept(visitor);
			}
		}
		catch (Exception e)
		{
			// Failures inside the walk are reported to the visitor and not rethrown, so one bad
			// element does not stop the caller's traversal.
			visitor.ReportError(this, e);
		}
		finally
		{
			// Clearing the visitor before EndElement leaves the element detached once the visitor
			// moves on.
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetId()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42070989));
	}

	public void SetId(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42070989), value);
	}

	public string GetClassName()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42073311));
	}

	public void SetClassName(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42073311), value);
	}

	public int? GetTabIndex()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42073239));
	}

	public void SetTabIndex(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42073239), value);
	}

	/// <summary>
	/// Drops all six element fields after the base reset, so no references to earlier nested
	/// elements remain here.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		fillStyle = null;
		lineStyle = null;
		childElements = null;
		matrixValues = null;
		trailingElements = null;
		singleChild = null;
	}

	private static class CachedStatics
	{
		public static Element.ElementFactory shapeType;
	}
}
