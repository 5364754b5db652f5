/*
 * A list-backed element that stores a rectangle as four numbers in the order left, bottom, right,
 * top. The numbers are reached through an AtomicArrayElement built lazily over the element's own
 * atom, which GetValues, SetValues and the rectangle accessors share. WriteTo requires the list
 * and reports any count other than four.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class RectangleElement : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AtomicArrayElement<double> values;

	public RectangleElement()
	{
	}

	public RectangleElement(Atom atomParent, ParseContext idr)
		: this()
	{
		if (!CanAttachTo(atomParent, idr))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public RectangleElement(ParseContext idr)
		: this()
	{
		if (!CanAttachTo(idr))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public RectangleElement(Element eSource, InitMode mode = InitMode.Default)
		: this()
	{
		if (mode == InitMode.AssignOnCopy)
		{
			SetAssignOnCopy(lassignOnCopy: true);
		}
		if (mode == InitMode.NoAssignOnCopy)
		{
			SetAssignOnCopy(lassignOnCopy: false);
		}
		InitializeFrom(eSource.GetContext());
	}

	protected override void InitializeFrom(ParseContext idr)
	{
		// Checks attachment against a new, empty AtomList built here rather than one taken from
		// the context.
		CanAttachTo(new AtomList(), idr);
	}

	public override bool CanAttachTo(Atom atomParent, ParseContext idr)
	{
		if (base.CanAttachTo(atomParent, idr) && GetAtom() is AtomList)
		{
			return true;
		}
		return false;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.Enter(this))
			{
				return;
			}
			base.WriteTo(writer);
			SetWriter(writer);
			writer.Enter(StringTable.Get(1990502044));
			IList<double> list = GetValues();
			if (list == null)
			{
				writer.ReportMissing();
			}
			else if (list.Count != 4)
			{
				// For example, a list of three numbers reports an expected count of 4 and an
				// actual count of 3.
				writer.ReportCountMismatch(4, list.Count);
			}
		}
		catch (Exception exception)
		{
			writer.ReportError(this, exception);
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public IList<double> GetValues()
	{
		if (values == null)
		{
			// Built once and then reused, so later calls return the same list object.
			values = new AtomicArrayElement<double>(GetAtom(), GetContext());
			if (values != null)
			{
				values.SetAtomicTypes(AtomicTypes.Numbers);
			}
		}
		return values;
	}

	public void SetValues(IList<double> newValues)
	{
		if (values == null)
		{
			GetValues();
		}
		if (values != null)
		{
			// Replaces rather than merges: the list is cleared first, and a null argument leaves
			// it empty.
			values.Clear();
			if (newValues != null)
			{
				foreach (double item in newValues)
				{
					values.Add(item);
				}
			}
		}
	}

	public Rectangle2 GetRectangle()
	{
		IList<double> list = GetValues();
		// Indices 0 to 3 map to Left, Bottom, Right and Top, so the list needs at least four
		// entries.
		return new Rectangle2
		{
			Left = list[0],
			Bottom = list[1],
			Right = list[2],
			Top = list[3]
		};
	}

	public Rectangle2 SetRectangle(Rectangle2 rect)
	{
		IList<double> list = GetValues();
		// Writes into the existing entries in the same index order as GetRectangle and returns the
		// argument unchanged, so the list must already hold four entries.
		list[0] = rect.Left;
		list[1] = rect.Bottom;
		list[2] = rect.Right;
		list[3] = rect.Top;
		return rect;
	}
}
