/*
 * An annotation element that exposes one nullable boolean entry and one nested annotation, and
 * checks its own entries when serialized. Construction either validates attachment to a parent
 * atom or context, throwing ArgumentException on failure, or copies from another element's
 * context. Serialize walks a kind entry first, which is required and limited to one allowed value.
 * It then writes the nested annotation and enters the boolean flag, reporting problems to the
 * writer instead of throwing.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class BooleanChildElement : Annotation
{
	private static class ClipCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault Slot;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Annotation nestedElement;

	public BooleanChildElement()
	{
		// Assign-on-copy starts enabled, so the copy constructor's Default mode keeps it on and
		// only NoAssignOnCopy turns it off.
		SetAssignOnCopy(lassignOnCopy: true);
	}

	public BooleanChildElement(Atom atomParent, ParseContext idr)
		: this()
	{
		if (!CanAttachTo(atomParent, idr))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public BooleanChildElement(ParseContext idr)
		: this()
	{
		if (!CanAttachTo(idr))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public BooleanChildElement(Element eSource, InitMode mode = InitMode.Default)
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

	internal override void CollectPropertyNames(List<string> names)
	{
		base.CollectPropertyNames(names);
		names.AddRange(new string[1] { StringTable.Get(1990499613) });
	}

	public override ElementFlags GetPropertyCode(string name)
	{
		// Names the base class recognizes take priority. Only a zero result falls through to this
		// class's own names, all of which map to Value, and any other name gives None.
		ElementFlags copyOf = base.GetPropertyCode(name);
		if (copyOf != 0)
		{
			return copyOf;
		}
		if (!(name == StringTable.Get(1990499613)))
		{
			if (!(name == StringTable.Get(1990485719)) && !(name == StringTable.Get(1990479863)))
			{
				return ElementFlags.None;
			}
			return ElementFlags.Value;
		}
		return ElementFlags.Value;
	}

	public override void Serialize(ElementWriter writer)
	{
		try
		{
			// Returning here still runs the finally block, so the writer is cleared and Leave is
			// called even when Enter refuses the element.
			if (!writer.Enter(this))
			{
				return;
			}
			base.Serialize(writer);
			SetWriter(writer);
			writer.Enter(StringTable.Get(1990499613));
			string text = GetKind();
			if (text == null)
			{
				// A missing kind is reported as missing but not as invalid, because the next check
				// skips null.
				writer.ReportMissing();
			}
			if (text != StringTable.Get(1990499829) && text != null)
			{
				writer.ReportInvalidValue(text);
			}
			writer.Enter(StringTable.Get(1990485719));
			Annotation annotation = GetNestedAnnotation();
			if (annotation != null)
			{
				// If the nested annotation has no parent and a document exists, the document is
				// marked modified before the annotation is written.
				if (annotation.GetParent() == null && GetDocument() != null)
				{
					GetDocument().MarkModified();
				}
				annotation.Serialize(writer);
			}
			writer.Enter(StringTable.Get(1990479863));
			GetFlag();
		}
		catch (Exception exception)
		{
			// Exceptions are reported against this element and not rethrown; the finally block
			// still runs afterwards.
			writer.ReportError(this, exception);
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public bool? GetFlag()
	{
		return GetBoolValue(StringTable.Get(1990479863));
	}

	public void SetFlag(bool? value)
	{
		SetBoolValue(StringTable.Get(1990479863), value);
	}

	public override void Reset()
	{
		base.Reset();
		// Drops the cached nested annotation along with the base state.
		nestedElement = null;
	}
}
