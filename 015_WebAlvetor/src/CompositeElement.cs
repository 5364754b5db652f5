using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Represents an element holding several arrays of elements.
/// </summary>
internal sealed partial class CompositeElement : Element
{
    /// <summary>
    /// The element contained in this element, may be null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> beforeItems;

    /// <summary>
    /// The element contained in this element, may be null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> afterItems;

    /// <summary>
    /// The element contained in this element, may be null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> leftItems;

    /// <summary>
    /// The element contained in this element, may be null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> rightItems;

    /// <summary>
    /// The element contained in this element, may be null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> footerItems;

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeElement"/> class.
    /// </summary>
    public CompositeElement()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeElement"/> class.
    /// </summary>
    public CompositeElement(Atom atom, ParseContext parent) : this()
	{
		// Throws when the atom is not a dictionary or base validation fails.
		if (!Validate(atom, parent))
		{
			throw new System.ArgumentException(StringTable.Get(1990498551));
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CompositeElement"/> class.
	/// </summary>
	public CompositeElement(ParseContext parent) : this()
	{
		if (!Validate(parent))
		{
			throw new System.ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CompositeElement"/> class.
	/// </summary>
	/// <param name="original">Element to clone.</param>
	/// <param name="cloneType">Clone type selection.</param>
	public CompositeElement(Element original, InitMode cloneType = InitMode.Default)
        : this()
	{
		// Forced and Unforced override the forced flag before copying. Default leaves it
		// unchanged.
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
	/// Overridden. Indicates whether it is valid to apply the named element to this one.
	/// </summary>
	/// <param name="type">The type name.</param>
	/// <returns>Returns the flags for the key.</returns>
	public override ElementFlags GetPropertyCode(string type)
	{
		// Base flags take precedence, so a key known to the base class keeps the base meaning.
		ElementFlags flags = base.GetPropertyCode(type);
		if (flags != 0)
		{
			return flags;
		}
		if (type == StringTable.Get(1990499796) || type == StringTable.Get(1990483451))
		{
			return ElementFlags.Array;
		}
		// These three keys are optional arrays of elements.
		if (type == StringTable.Get(1990482956) || type == StringTable.Get(1990483426) || type == StringTable.Get(1990482966))
		{
			return ElementFlags.Array | ElementFlags.Element | ElementFlags.Optional;
		}
		return flags;
	}

	/// <summary>
	/// Overridden. Recurses, making sure all child elements are connected to an atom.
	/// </summary>
	/// <param name="context">The initialization context.</param>
	public override void Serialize(ElementWriter context)
	{
		// Exceptions are recorded on the context, and the finally block always detaches the
		// context and signals completion.
		try
		{
			if (!context.PdfWriteElementInfo(this))
			{
				return;
			}
			base.Serialize(context);
			SetContext(context);

			// The five arrays are handled in a fixed order. Each one is attached to this context
			// only while its entries are serialized, and null entries are skipped.
			context.PdfWriteElementInfo(StringTable.Get(1990499796));
			ArrayElement<Element> obj = BeforeItems();
			if (obj != null)
			{
				int j = obj.Count;
				try
				{
					// The finally block detaches the array even when a child throws.
					beforeItems.SetContext(GetContext());
					for (int j2 = 0; j2 < j; j2++)
					{
						Element item = obj[j2];
						if (item != null)
						{
							item.Serialize(context);
						}
					}
				}
				finally
				{
					beforeItems.SetContext(null);
				}
			}

			context.PdfWriteElementInfo(StringTable.Get(1990483451));
			ArrayElement<Element> obj2 = AfterItems();
			if (obj2 != null)
			{
				int k = obj2.Count;
				try
				{
					afterItems.SetContext(GetContext());
					for (int k2 = 0; k2 < k; k2++)
					{
						Element item2 = obj2[k2];
						if (item2 != null)
						{
							item2.Serialize(context);
						}
					}
				}
				finally
				{
					afterItems.SetContext(null);
				}
			}

			context.PdfWriteElementInfo(StringTable.Get(1990482956));
			ArrayElement<Element> obj3 = LeftItems();
			if (obj3 != null)
			{
				int l = obj3.Count;
				try
				{
					leftItems.SetContext(GetContext());
					for (int l2 = 0; l2 < l; l2++)
					{
						Element item3 = obj3[l2];
						if (item3 != null)
						{
							item3.Serialize(context);
						}
					}
				}
				finally
				{
					leftItems.SetContext(null);
				}
			}

			context.PdfWriteElementInfo(StringTable.Get(1990483426));
			ArrayElement<Element> obj4 = RightItems();
			if (obj4 != null)
			{
				int m = obj4.Count;
				try
				{
					rightItems.SetContext(GetContext());
					for (int m2 = 0; m2 < m; m2++)
					{
						Element item4 = obj4[m2];
						if (item4 != null)
						{
							item4.Serialize(context);
						}
					}
				}
				finally
				{
					rightItems.SetContext(null);
				}
			}

			context.PdfWriteElementInfo(StringTable.Get(1990482966));
			ArrayElement<Element> obj5 = FooterItems();
			if (obj5 != null)
			{
				int n = obj5.Count;
				try
				{
					footerItems.SetContext(GetContext());
					for (int n2 = 0; n2 < n; n2++)
					{
						Element item5 = obj5[n2];
						if (item5 != null)
						{
							item5.Serialize(context);
						}
					}
				}
				finally
				{
					footerItems.SetContext(null);
				}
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
	/// Cleanup routine.
	/// </summary>
	public override void Reset()
	{
		// Clears all five cached arrays so that they are rebuilt from the atom.
		base.Reset();
		beforeItems = null;
		afterItems = null;
		leftItems = null;
		rightItems = null;
		footerItems = null;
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
