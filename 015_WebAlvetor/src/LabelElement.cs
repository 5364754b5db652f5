using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Represents an annotation element holding a text value and content.
/// </summary>
internal sealed partial class LabelElement : Annotation
{
	/// <summary>
	/// The content element, may be null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContentElement2 content;

	/// <summary>
	/// The element contained in this element, may be null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element child;

	/// <summary>
	/// Initializes a new instance of the <see cref="LabelElement"/> class.
	/// </summary>
	public LabelElement()
	{
		// New instances start forced, and the cloning constructor can override that.
		SetForced(value: true);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LabelElement"/> class.
	/// </summary>
	public LabelElement(Atom atom, ParseContext parent)
		: this()
	{
		// Throws when validation of the atom fails.
		if (!Validate(atom, parent))
		{
			throw new System.ArgumentException(StringTable.Get(1990498551));
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LabelElement"/> class.
	/// </summary>
	public LabelElement(ParseContext parent)
		: this()
	{
		if (!Validate(parent))
		{
			throw new System.ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LabelElement"/> class.
	/// </summary>
	/// <param name="original">Element to clone.</param>
	/// <param name="cloneType">Clone type selection.</param>
	public LabelElement(Element original, InitMode cloneType = InitMode.Default)
		: this()
	{
		// Forced and Unforced override the forced flag set by the default constructor. Default
		// keeps it forced.
		if (cloneType == InitMode.Forced)
		{
			SetForced(value: true);
		}
		if (cloneType == InitMode.Unforced)
		{
			SetForced(value: false);
		}
		CopyFrom(original.GetCopy());
	}

	/// <summary>
	/// Overridden. Returns the valid keys for this element directly.
	/// </summary>
	/// <param name="types">The collection to add to.</param>
	internal override void CollectPropertyNames(List<string> types)
	{
		base.CollectPropertyNames(types);
		types.AddRange(new string[2] { StringTable.Get(1990499613), StringTable.Get(1990500288) });
	}

	/// <summary>
	/// Overridden. Indicates whether it is valid to apply the named element to this one.
	/// </summary>
	/// <param name="type">The type name.</param>
	/// <returns>Returns the flags for the key.</returns>
	public override ElementFlags GetPropertyCode(string type)
	{
		ElementFlags flags = base.GetPropertyCode(type);
		if (flags != 0)
		{
			return flags;
		}
		// All four keys are text-valued.
		if (type == StringTable.Get(1990499613) || type == StringTable.Get(1990515627) || type == StringTable.Get(1990500288) || type == StringTable.Get(1990494997))
		{
			return ElementFlags.Text;
		}
		return flags;
	}

	/// <summary>
	/// Overridden. Recurses, making sure all child elements are connected to an atom.
	/// </summary>
	/// <param name="context">The initialization context.</param>
	public override void Serialize(ElementWriter context)
	{
		try
		{
			if (!context.PdfWriteElementInfo(this))
			{
				return;
			}
			base.Serialize(context);
			SetContext(context);

			context.PdfWriteElementInfo(StringTable.Get(1990499613));
			// The kind is required. It is written out only when it differs from the value this
			// class expects.
			string kind = GetKind();
			if (kind == null)
			{
				context.PdfThrowMissingRequired();
			}
			if (kind != StringTable.Get(1990500288) && kind != null)
			{
				context.PdfWriteTypeOrClone(kind);
			}

			// Text is optional and is only read.
			context.PdfWriteElementInfo(StringTable.Get(1990515627));
			Text();

			context.PdfWriteElementInfo(StringTable.Get(1990500288));
			// Content is required. The missing report is made first, and a present value is
			// written.
			ContentElement2 contentElement = Content();
			if (contentElement == null)
			{
				context.PdfThrowMissingRequired();
			}
			if (contentElement != null)
			{
				contentElement.Write(context);
			}

			context.PdfWriteElementInfo(StringTable.Get(1990494997));
			Element childElement = Child();
			if (childElement != null)
			{
				childElement.Serialize(context);
			}
		}
		catch (System.Exception e)
		{
			context.SetCaughtException(this, e);
		}
		finally
		{
			SetContext(null);
			context.OnWriteFinishElement(this);
		}
	}

	/// <summary>
	/// Gets the Text value.
	/// </summary>
	public string Text()
	{
		// Returns null when the key is absent.
		return GetString(StringTable.Get(1990515627));
	}

	/// <summary>
	/// Sets the Text value.
	/// </summary>
	public void SetText(string value)
	{
		SetString(StringTable.Get(1990515627), value);
	}

	/// <summary>
	/// Cleanup routine.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		content = null;
		child = null;
	}

	/// <summary>
	/// Static holder of the default for this element.
	/// </summary>
	private static class DefaultHolder
	{
		/// <summary>
		/// Provides access to the default for this element.
		/// </summary>
		public static Element.ElementDefault Instance;
	}
}
