/*
 * Treats an array atom of four numbers as a rectangle stored in left, bottom, right, top order.
 * The numbers are read and written through a numeric array view over the same atom, built on first
 * use and then reused. GetRect and ApplyRect work on that view by index. Accept reports to the
 * visitor when the array does not hold four entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class RectangleElement : Element
{
	public RectangleElement()
	{
	}

	public RectangleElement(Atom atom, IndirectObject document) : this()
	{
		if (!this.Initialize(atom, document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public RectangleElement(IndirectObject document) : this()
	{
		if (!this.Initialize(document))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Only the source's document is taken: the mode sets atom ownership, and AttachDocument then
	/// gives this element a new empty array atom.
	/// </summary>
	public RectangleElement(Element src, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Deep)
		{
			this.SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shallow)
		{
			this.SetOwnsAtom(false);
		}
		this.AttachDocument(src.GetDocument());
	}

	/// <summary>
	/// Replaces whatever atom was held with a new empty array, so a copy starts with no
	/// coordinates.
	/// </summary>
	protected override void AttachDocument(IndirectObject document)
	{
		this.Initialize(new ArrayAtom(), document);
	}

	/// <summary>
	/// Rejects any atom that is not an array, which makes the atom-based constructor throw.
	/// </summary>
	public override bool Initialize(Atom atom, IndirectObject document)
	{
		return base.Initialize(atom, document) && this.GetAtom() is ArrayAtom;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42059854));
			IList<double> coordinates = this.GetCoordinates();
			if (coordinates == null)
			{
				visitor.BeginBlock();
			}
			else if (coordinates.Count != 4)
			{
				// The expected count goes first and the actual count second. For example, a
				// three-number array reports (4, 3).
				visitor.SetSize(4, coordinates.Count);
			}
		}
		catch (Exception exception)
		{
			visitor.ReportError(this, exception);
		}
		finally
		{
			// This runs even on the early return above, so every BeginElement call is matched by
			// EndElement.
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public IList<double> GetCoordinates()
	{
		// The view is created once and cached, so later calls and SetCoordinates share the same
		// object over the atom.
		if (this.coordinates == null)
		{
			this.coordinates = new AtomicArrayElement<double>(this.GetAtom(), this.GetDocument());
			if (this.coordinates != null)
			{
				this.coordinates.SetTypes(AtomicTypes.Numbers);
			}
		}
		return this.coordinates;
	}

	public void SetCoordinates(IList<double> newVal)
	{
		if (this.coordinates == null)
		{
			this.GetCoordinates();
		}
		if (this.coordinates == null)
		{
			return;
		}
		// Existing entries are cleared before the new ones are appended. A null input therefore
		// leaves an empty array.
		this.coordinates.Clear();
		if (newVal != null)
		{
			foreach (double num in newVal)
			{
				this.coordinates.Add(num);
			}
		}
	}

	public XRect2 GetRect()
	{
		IList<double> rectData = this.GetCoordinates();
		// Expects at least four entries. For example, [0, 0, 612, 792] gives Left 0, Bottom 0,
		// Right 612 and Top 792.
		return new XRect2
		{
			Left = rectData[0],
			Bottom = rectData[1],
			Right = rectData[2],
			Top = rectData[3]
		};
	}

	public XRect2 ApplyRect(XRect2 newVal)
	{
		IList<double> rectData = this.GetCoordinates();
		// Overwrites the existing slots in place instead of appending, so the array must already
		// hold four entries. The input is returned unchanged.
		rectData[0] = newVal.Left;
		rectData[1] = newVal.Bottom;
		rectData[2] = newVal.Right;
		rectData[3] = newVal.Top;
		return newVal;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AtomicArrayElement<double> coordinates;
}
