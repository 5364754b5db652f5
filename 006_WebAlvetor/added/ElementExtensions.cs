using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal static class ElementExtensions
{
	/// <summary>
	/// Gets the rectangle held by the first annotation entry of an element that carries one.
	/// </summary>
	public static XRect2 ExtractFirstValue(this SvgDocument _this)
	{
		if (_this.GetChildren() == null)
			return null;

		// Returns the rectangle of the first entry whose annotation carries one; entries without
		// it are skipped, so an empty list gives null.
		foreach (Element entry in _this.GetChildren())
		{
			AnnotationColorElement annotation = new AnnotationColorElement(entry.GetAtom(), entry.GetDocument());
			if (annotation.AppearanceElement() != null)
				return XRect2.FromValues(annotation.AppearanceElement().GetCoordinates());
		}

		return null;
	}

	/// <summary>
	/// Gets the page that an element refers to.
	/// </summary>
	public static PageRef GetElementBinding(this SvgDocument _this)
	{
		StyleRule pageElement = _this.GetStyle();
		if (pageElement == null)
			return null;
		return pageElement.GetOwningDocument() as PageRef;
	}

	/// <summary>
	/// Finds the page that the element or one of its ancestors refers to.
	/// </summary>
	public static PageRef GetElementBinding(this SvgDocument _this, StructureTree tree)
	{
		// Walks up through parents that are structure elements; the first one that refers to a
		// page wins.
		for (SvgDocument current = _this; current != null; current = current.GetHead() as SvgDocument)
		{
			PageRef result = current.GetElementBinding();
			if (result != null)
				return result;
		}

		// If the tree binds its pages now, the same search is run again with the same arguments.
		if (tree.TryFlatten())
			return GetElementBinding(_this, tree);

		return null;
	}

	/// <summary>
	/// Sets the page that an element refers to.
	/// </summary>
	public static void SetElementBinding(this SvgDocument _this, PageRef page)
	{
		_this.SetStyle(page == null ? null : new StyleRule(page));
	}

	/// <summary>
	/// Moves the element to the end of the children of <c>parent</c>.
	/// </summary>
	public static void ReparentElement(this SvgDocument _this, SvgDocument parent)
	{
		// Appending means inserting at the current child count, or at 0 when the new parent has no
		// children yet.
		int startIndex = parent == null || parent.GetDefs() == null ? 0 : parent.GetDefs().Count;
		ReparentElement(_this, parent, startIndex);
	}

	/// <summary>
	/// Removes the element from its parent, and then inserts it as a child of <c>parent</c> before the specified
	/// <c>index</c> entry.
	/// </summary>
	public static void ReparentElement(this SvgDocument _this, SvgDocument parent, int index)
	{
		// The element is detached first, so moving it within the same parent shifts indexes after
		// its old position by one.
		SvgDocument oldParent = _this.GetHead() as SvgDocument;
		if (oldParent != null)
			oldParent.GetDefs().Remove(_this);

		if (parent != null)
		{
			if (parent.GetDefs() == null)
				parent.SetKids(new ArrayElement<Element>(parent, CreateMode.Default));

			// Indexes past the end are clamped so the insert appends instead of throwing; negative
			// indexes are not clamped.
			if (index > parent.GetDefs().Count)
				index = parent.GetDefs().Count;

			parent.GetDefs().Insert(index, _this);
		}

		// The parent link is set even when parent is null, which leaves the element detached.
		_this.SetHead(parent);
	}

	/// <summary>
	/// Sets (or clears) the rectangle held by an annotation entry of an element. If the element has no entries yet,
	/// the entry list is created.
	/// </summary>
	public static AnnotationColorElement SetValueElement(this SvgDocument _this, XRect2 value)
	{
		string defaultKind = "[string ElementExtensions.SetValueElement default kind]";
		AnnotationColorElement annotation = null;

		if (_this.GetChildren() == null)
			_this.SetElements(new ArrayElement<Element>(_this, CreateMode.Default));
		else
		{
			// An entry matches if it already holds a rectangle or has the default kind; the first match is reused so
			// repeated calls never add duplicates.
			foreach (Element entry in _this.GetChildren())
			{
				annotation = new AnnotationColorElement(entry.GetAtom(), entry.GetDocument());
				if (annotation.AppearanceElement() != null)
					break;
				else if (annotation.Caption() == defaultKind)
					break;

				annotation = null;
			}
		}

		if (annotation == null)
		{
			// Clearing a value that was never set creates nothing; the new empty entry list stays on the element.
			if (value == null)
				return null;

			annotation = new AnnotationColorElement(_this, CreateMode.Default);
			_this.GetChildren().Add(annotation);
		}

		if (annotation.Caption() == null)
			annotation.SetCaption(defaultKind);

		// A null value removes the rectangle but keeps the annotation and its kind.
		annotation.SetAppearanceElement(value != null ? new RectangleElement(ArrayAtom.FindArray(value), _this.GetDocument()) : null);
		return annotation;
	}

	/// <summary>
	/// Visits the element and its descendants until the visitor returns <c>true</c>.
	/// </summary>
	internal static void VisitElements(this SvgDocument _this, Func<Element, bool> visitor, List<SvgDocument> path)
	{
		// Returning true from the visitor for this element skips all of its descendants.
		if (visitor(_this))
			return;

		if (_this.GetDefs() == null)
			return;

		foreach (Element e in _this.GetDefs())
		{
			if (path != null)
				path.Add(_this);

			bool stop = false;
			SvgDocument element = e as SvgDocument;
			// Nested calls pass no path, so the path only ever holds this element while a direct
			// child is visited; a true result from a nested element does not stop the outer loop.
			if (element != null)
				VisitElements(element, visitor, null);
			else
				stop = visitor(e);

			// Removed before the stop check so the path is left balanced when returning early.
			if (path != null)
				path.RemoveAt(path.Count - 1);

			if (stop)
				return;
		}
	}
}
