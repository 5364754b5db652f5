using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Represents a link element.
/// </summary>
internal sealed partial class LinkElement : Element
{
	/// <summary>
	/// The header element, may be null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ContentElement7 header;

	/// <summary>
	/// The element contained in this element, may be null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element footer;

	/// <summary>
	/// Initializes a new instance of the <see cref="LinkElement"/> class.
	/// </summary>
	public LinkElement()
	{
		// New instances start forced, and the cloning constructor can override that.
		SetForced(value: true);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LinkElement"/> class.
	/// </summary>
	public LinkElement(Atom atom, ParseContext parent)
		: this()
	{
		// Throws when the atom is not a dictionary or base validation fails.
		if (!Validate(atom, parent))
		{
			throw new System.ArgumentException(StringTable.Get(1990498551));
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LinkElement"/> class.
	/// </summary>
	public LinkElement(ParseContext parent)
		: this()
	{
		if (!Validate(parent))
		{
			throw new System.ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LinkElement"/> class.
	/// </summary>
	/// <param name="original">Element to clone.</param>
	/// <param name="cloneType">Clone type selection.</param>
	public LinkElement(Element original, InitMode cloneType = InitMode.Default)
		: this()
	{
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
	/// Tests this instance for compatibility with the data specified in the atom and context passed in.
	/// </summary>
	/// <param name="atom">The atom, must not be null.</param>
	/// <param name="parent">The parse context.</param>
	/// <returns>A value indicating whether this instance can be initialized from the parameters passed in.</returns>
	public override bool Validate(Atom atom, ParseContext parent)
	{
		if (!base.Validate(atom, parent))
		{
			return false;
		}
		if (!(GetAtom() is AtomDictionary))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Overridden. Returns the valid keys for this element directly.
	/// </summary>
	/// <param name="types">The collection to add to.</param>
	internal override void CollectPropertyNames(List<string> types)
	{
		base.CollectPropertyNames(types);
		types.AddRange(new string[1] { StringTable.Get(1990497203) });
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
		// All four keys are dictionary-valued.
		if (type == StringTable.Get(1990524616) || type == StringTable.Get(1990497203) || type == StringTable.Get(1990497361) || type == StringTable.Get(1990476683))
		{
			return ElementFlags.Dictionary;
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

			context.PdfWriteElementInfo(StringTable.Get(1990524616));
			// The Href name is written only when present and different from the default value it
			// is compared with.
			string s = Href();
			if (s != StringTable.Get(1990476699) && s != null)
			{
				context.PdfWriteTypeOrClone(s);
			}

			context.PdfWriteElementInfo(StringTable.Get(1990497203));
			// Title is the only required key and is checked for presence only.
			if (Title() == null)
			{
				context.PdfThrowMissingRequired();
			}

			context.PdfWriteElementInfo(StringTable.Get(1990497361));
			ContentElement7 headerElement = Header();
			if (headerElement != null)
			{
				headerElement.Serialize(context);
			}

			context.PdfWriteElementInfo(StringTable.Get(1990476683));
			Element footerElement = Footer();
			if (footerElement != null)
			{
				footerElement.Serialize(context);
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
	/// Gets the Href value.
	/// </summary>
	public string Href()
	{
		return GetName(StringTable.Get(1990524616));
	}

	/// <summary>
	/// Sets the Href value.
	/// </summary>
	public void SetHref(string value)
	{
		SetName(StringTable.Get(1990524616), value);
	}

	/// <summary>
	/// Gets the Title value.
	/// </summary>
	public string Title()
	{
		return GetString(StringTable.Get(1990497203));
	}

	/// <summary>
	/// Sets the Title value.
	/// </summary>
	public void SetTitle(string value)
	{
		SetString(StringTable.Get(1990497203), value);
	}

	/// <summary>
	/// Cleanup routine.
	/// </summary>
	public override void Reset()
	{
		// Clears the cached header and footer so that they are rebuilt from the atom.
		base.Reset();
		header = null;
		footer = null;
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
