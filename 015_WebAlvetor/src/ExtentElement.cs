using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Represents an element holding extent values.
/// </summary>
internal sealed partial class ExtentElement : Element
{
	/// <summary>
	/// The index array element, may be null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> indexes;

	/// <summary>
	/// Initializes a new instance of the <see cref="ExtentElement"/> class.
	/// </summary>
	public ExtentElement()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExtentElement"/> class.
	/// </summary>
	public ExtentElement(Atom atom, ParseContext parent)
		: this()
	{
		// Throws when the atom is not a dictionary or base validation fails.
		if (!Validate(atom, parent))
		{
			throw new System.ArgumentException(StringTable.Get(1990498551));
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExtentElement"/> class.
	/// </summary>
	public ExtentElement(ParseContext parent)
		: this()
	{
		if (!Validate(parent))
		{
			throw new System.ArgumentException(StringTable.Get(1990500139));
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExtentElement"/> class.
	/// </summary>
	/// <param name="original">Element to clone.</param>
	/// <param name="cloneType">Clone type selection.</param>
	public ExtentElement(Element original, InitMode cloneType = InitMode.Default)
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
		// Copies from a copy of the original, so the new element does not share state with the
		// source.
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
		// These seven keys must match the keys tested in GetPropertyCode and Serialize.
		types.AddRange(new string[7] { StringTable.Get(1990483311), StringTable.Get(1990515611), StringTable.Get(1990497407), StringTable.Get(1990499519), StringTable.Get(1990514743), StringTable.Get(1990503333), StringTable.Get(1990515627) });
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
		if (type != null)
		{
			// Switches on length first so that most keys are settled without a string comparison.
			switch (type.Length)
			{
				case 1:
					switch (type[0])
					{
						case 'E':
						case 'H':
						case 'L':
						case 'N':
						case 'O':
						case 'P':
						case 'T':
							// Single-letter numeric keys are accepted here even though
							// CollectPropertyNames does not list them.
							flags = ElementFlags.Number;
							break;
					}
					break;
				// The ten-character key is compared to the Scale key, so it maps to Number only on
				// an exact match.
				case 10:
					if (type == StringTable.Get(1990483311))
					{
						flags = ElementFlags.Number;
					}
					break;
			}
		}
		return flags;
	}

	/// <summary>
	/// Overridden. Recurses, making sure all child elements are connected to an atom.
	/// </summary>
	/// <param name="context">The initialization context.</param>
	public override void Serialize(ElementWriter context)
	{
		// Exceptions are recorded on the context instead of being thrown, and the finally block
		// always detaches the context and signals completion.
		try
		{
			if (!context.PdfWriteElementInfo(this))
			{
				return;
			}
			base.Serialize(context);
			SetContext(context);

			// Each required key is announced before it is checked, so a missing-value report
			// refers to that key.
			context.PdfWriteElementInfo(StringTable.Get(1990483311));
			if (!Scale().HasValue)
			{
				context.PdfThrowMissingRequired();
			}

			context.PdfWriteElementInfo(StringTable.Get(1990515611));
			if (!Steps().HasValue)
			{
				context.PdfThrowMissingRequired();
			}

			context.PdfWriteElementInfo(StringTable.Get(1990497407));
			IList<int> list = Indexes();
			if (list == null)
			{
				context.PdfThrowMissingRequired();
			}
			if (list != null)
			{
				// Reads each entry while the index array is attached to this context, then always
				// detaches it.
				int i = list.Count;
				try
				{
					indexes.SetContext(GetContext());
					for (int i2 = 0; i2 < i; i2++)
					{
						_ = list[i2];
					}
				}
				finally
				{
					indexes.SetContext(null);
				}
			}

			context.PdfWriteElementInfo(StringTable.Get(1990499519));
			if (!Start().HasValue)
			{
				context.PdfThrowMissingRequired();
			}

			context.PdfWriteElementInfo(StringTable.Get(1990514743));
			if (!Stop().HasValue)
			{
				context.PdfThrowMissingRequired();
			}

			context.PdfWriteElementInfo(StringTable.Get(1990503333));
			if (!Delay().HasValue)
			{
				context.PdfThrowMissingRequired();
			}

			context.PdfWriteElementInfo(StringTable.Get(1990515627));
			if (!Duration().HasValue)
			{
				context.PdfThrowMissingRequired();
			}

			// Repeat is optional, so it is read but never reported as missing.
			context.PdfWriteElementInfo(StringTable.Get(1990499619));
			Repeat();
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
	/// Gets the Scale value.
	/// </summary>
	public double? Scale()
	{
		return GetDouble(StringTable.Get(1990483311));
	}

	/// <summary>
	/// Sets the Scale value.
	/// </summary>
	public void SetScale(double? value)
	{
		SetDouble(StringTable.Get(1990483311), value);
	}

	/// <summary>
	/// Gets the Steps value.
	/// </summary>
	public int? Steps()
	{
		return GetInt(StringTable.Get(1990515611));
	}

	/// <summary>
	/// Sets the Steps value.
	/// </summary>
	public void SetSteps(int? value)
	{
		SetInt(StringTable.Get(1990515611), value);
	}

	/// <summary>
	/// Gets the Start value.
	/// </summary>
	public int? Start()
	{
		return GetInt(StringTable.Get(1990499519));
	}

	/// <summary>
	/// Sets the Start value.
	/// </summary>
	public void SetStart(int? value)
	{
		SetInt(StringTable.Get(1990499519), value);
	}

	/// <summary>
	/// Gets the Stop value.
	/// </summary>
	public int? Stop()
	{
		return GetInt(StringTable.Get(1990514743));
	}

	/// <summary>
	/// Sets the Stop value.
	/// </summary>
	public void SetStop(int? value)
	{
		SetInt(StringTable.Get(1990514743), value);
	}

	/// <summary>
	/// Gets the Delay value.
	/// </summary>
	public int? Delay()
	{
		return GetInt(StringTable.Get(1990503333));
	}

	/// <summary>
	/// Sets the Delay value.
	/// </summary>
	public void SetDelay(int? value)
	{
		SetInt(StringTable.Get(1990503333), value);
	}

	/// <summary>
	/// Gets the Duration value.
	/// </summary>
	public int? Duration()
	{
		return GetInt(StringTable.Get(1990515627));
	}

	/// <summary>
	/// Sets the Duration value.
	/// </summary>
	public void SetDuration(int? value)
	{
		SetInt(StringTable.Get(1990515627), value);
	}

	/// <summary>
	/// Gets the Repeat value.
	/// </summary>
	public int? Repeat()
	{
		return GetInt(StringTable.Get(1990499619));
	}

	/// <summary>
	/// Sets the Repeat value.
	/// </summary>
	public void SetRepeat(int? value)
	{
		SetInt(StringTable.Get(1990499619), value);
	}

	/// <summary>
	/// Cleanup routine.
	/// </summary>
	public override void Reset()
	{
		// Drops the cached child array so that it is rebuilt from the atom.
		base.Reset();
		indexes = null;
	}
}
