/*
 * An element whose atom must be a dictionary and whose single named entry is a reference to a
 * Destination. Constructors either validate attachment, throwing ArgumentException on failure, or
 * copy from another element's context. WriteTo requires that Destination: it reports it as missing
 * when absent and otherwise writes it through the same writer.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ChildContainerElement : WebAlvetor.IG.Elements.Element
{
	private static class DocCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault Slot;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Destination childElement;

	public ChildContainerElement()
	{
		// Calls SetAtomicAllowOutsideBytecode rather than enabling assign-on-copy; the copy
		// constructor's modes change only assign-on-copy.
		SetAtomicAllowOutsideBytecode(latomicAllowOutsideBytecode: true);
	}

	public ChildContainerElement(Atom atomParent, ParseContext idr)
		: this()
	{
		if (!CanAttachTo(atomParent, idr))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public ChildContainerElement(ParseContext idr)
		: this()
	{
		if (!CanAttachTo(idr))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public ChildContainerElement(Element eSource, InitMode mode = InitMode.Default)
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

	public override bool CanAttachTo(Atom atomParent, ParseContext idr)
	{
		// The base check runs first, and attachment then also requires the element's atom to be an
		// AtomDictionary, so a list or scalar atom is rejected.
		if (base.CanAttachTo(atomParent, idr) && GetAtom() is AtomDictionary)
		{
			return true;
		}
		return false;
	}

	public override ElementFlags ResolveKind(string name)
	{
		ElementFlags copyOf = base.ResolveKind(name);
		if (copyOf != 0)
		{
			return copyOf;
		}
		// This is the entry name that WriteTo enters, and it resolves to Reference rather than
		// Value.
		if (name == StringTable.Get(1990499597))
		{
			return ElementFlags.Reference;
		}
		return ElementFlags.None;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.Enter(this))
			{
				// An early return still reaches finally, so Leave and SetWriter(null) are still
				// called after Enter.
				return;
			}
			base.WriteTo(writer);
			SetWriter(writer);
			writer.Enter(StringTable.Get(1990499597));
			Destination destination = GetDestination();
			if (destination == null)
			{
				writer.ReportMissing();
			}
			if (destination != null)
			{
				destination.WriteTo(writer);
			}
		}
		catch (Exception exception)
		{
			// Errors are reported against this element instead of propagating.
			writer.ReportError(this, exception);
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}
}
