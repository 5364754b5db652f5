/*
 * An Element backed by an atom dictionary that keeps a title, a default value, a link and four
 * booleans under string keys, each with a typed get/set pair. ResolveFlag marks these seven keys
 * as Advanced after the base class has had its say. Serialize visits them in a fixed order,
 * writing the strings and the link only when they are present.
 */
using System;
using WebAlvetor.IG.Atoms;

internal sealed partial class TextFieldElement : WebAlvetor.IG.Elements.Element
{
	// Fields
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected LinkElement5 Standard;

	// Methods
	public TextFieldElement()
	{
	}

	public TextFieldElement(Atom atom, ParseContext context)
		: this()
	{
		// The atom is only validated here; if it is unsupported, the constructor throws
		// ArgumentException.
		if (!this.IsSupported(atom, context))
		{
			throw new ArgumentException(StringTable.GetString(1990498551));
		}
	}

	public TextFieldElement(ParseContext context)
		: this()
	{
		if (!this.IsSupported(context))
		{
			throw new ArgumentException(StringTable.GetString(1990500139));
		}
	}

	public TextFieldElement(WebAlvetor.IG.Elements.Element element, InitMode value = InitMode.Default)
		: this()
	{
		// Default keeps the current ownership, while Owned and Unowned set it; the element then
		// shares the source element's atom.
		if (value == InitMode.Owned)
		{
			base.SetOwned(true);
		}
		if (value == InitMode.Unowned)
		{
			base.SetOwned(false);
		}
		this.SetAtom(element.GetAtom());
	}

	/// <summary>
	/// The atom is accepted only if the base class accepts it and the resolved atom is an
	/// AtomDictionary.
	/// </summary>
	public override bool IsSupported(Atom value, ParseContext owner)
	{
		return (base.IsSupported(value, owner) && (base.GetResolvedAtom() is AtomDictionary));
	}

	public override ElementFlags ResolveFlag(string key)
	{
		ElementFlags retval = base.ResolveFlag(key);
		if (retval != ElementFlags.None)
		{
			return retval;
		}
		if (key == StringTable.GetString(1990524616)
			|| key == StringTable.GetString(1990487326)
			|| key == StringTable.GetString(1990487330)
			|| key == StringTable.GetString(1990487351)
			|| key == StringTable.GetString(1990474072)
			|| key == StringTable.GetString(1990474101)
			|| key == StringTable.GetString(1990474107))
		{
			retval = ElementFlags.Advanced;
		}
		return retval;
	}

	/// <summary>
	/// If Enter(this) returns false the method returns early, but finally still clears the writer
	/// and calls Leave; any exception goes to ReportError.
	/// </summary>
	public override void Serialize(ElementWriter serializer)
	{
		try
		{
			if (!serializer.Enter(this))
			{
				return;
			}
			base.Serialize(serializer);
			this.SetCurrentWriter(serializer);
			serializer.Enter(StringTable.GetString(1990524616));
			string title = this.GetTitle();
			// A null title writes nothing here, unlike the empty marker used for null values in
			// FieldValueElement.
			if (!(title == StringTable.GetString(1990482420)) && (null != title))
			{
				serializer.WriteData(title);
			}
			serializer.Enter(StringTable.GetString(1990487326));
			string defaultValue = this.GetDefaultValue();
			// The default value is skipped when it is null or equals either of two StringTable
			// defaults.
			if (!(defaultValue == StringTable.GetString(1990487379)) && !(defaultValue == StringTable.GetString(1990487394)) && (null != defaultValue))
			{
				serializer.WriteData(defaultValue);
			}
			serializer.Enter(StringTable.GetString(1990487330));
			LinkElement5 gen = this.GetLink();
			if (null != gen)
			{
				// A present link serializes itself under the link key.
				gen.Serialize(serializer);
			}
			serializer.Enter(StringTable.GetString(1990487351));
			// These four keys are entered and their values read, but nothing is written for them
			// here.
			this.GetIsRequired();
			serializer.Enter(StringTable.GetString(1990474072));
			this.GetIsReadOnly();
			serializer.Enter(StringTable.GetString(1990474101));
			this.GetIsHidden();
			serializer.Enter(StringTable.GetString(1990474107));
			this.GetIsMultiline();
		}
		catch (Exception exception)
		{
			serializer.ReportError(this, exception);
		}
		finally
		{
			this.SetCurrentWriter(null);
			serializer.Leave(this);
		}
	}

	public string GetTitle()
	{
		return base.GetStringValue(StringTable.GetString(1990524616));
	}

	public void SetTitle(string value)
	{
		base.SetStringValue(StringTable.GetString(1990524616), value);
	}

	public string GetDefaultValue()
	{
		return base.GetStringValue(StringTable.GetString(1990487326));
	}

	public void SetDefaultValue(string value)
	{
		base.SetStringValue(StringTable.GetString(1990487326), value);
	}

	public bool? GetIsRequired()
	{
		return base.GetBoolValue(StringTable.GetString(1990487351));
	}

	public void SetIsRequired(bool? value)
	{
		base.SetBoolValue(StringTable.GetString(1990487351), value);
	}

	public bool? GetIsReadOnly()
	{
		return base.GetBoolValue(StringTable.GetString(1990474072));
	}

	public void SetIsReadOnly(bool? value)
	{
		base.SetBoolValue(StringTable.GetString(1990474072), value);
	}

	public bool? GetIsHidden()
	{
		return base.GetBoolValue(StringTable.GetString(1990474101));
	}

	public void SetIsHidden(bool? value)
	{
		base.SetBoolValue(StringTable.GetString(1990474101), value);
	}

	public bool? GetIsMultiline()
	{
		return base.GetBoolValue(StringTable.GetString(1990474107));
	}

	public void SetIsMultiline(bool? value)
	{
		base.SetBoolValue(StringTable.GetString(1990474107), value);
	}

	public override void ClearState()
	{
		base.ClearState();
		// The Standard field is cleared in addition to the base state.
		this.Standard = null;
	}
}
