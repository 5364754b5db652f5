/*
 * Dictionary element with three optional boolean entries, each read and written through the base
 * bool accessors under its own key. GetKeyKind gives each key its own kind. Accept announces each
 * key to a ContentVisitor in turn and reports any exception to it.
 */
using System;
using WebAlvetor.ImageGlue;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed class MarkInfoDictionary : Element
{
	public MarkInfoDictionary() : base()
	{
	}

	public MarkInfoDictionary(Atom atom, IndirectObject owner) : this()
	{
		// Throws ArgumentException when binding fails or the atom is not a dictionary.
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public MarkInfoDictionary(IndirectObject owner) : this()
	{
		if (!base.Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Copy sets atom ownership, Reference clears it, and any other mode leaves it unchanged before
	/// the source's document is attached.
	/// </summary>
	public MarkInfoDictionary(Element source, CreateMode mode = 0) : this()
	{
		if (mode == CreateMode.Copy)
		{
			base.SetOwnsAtom(true);
		}

		if (mode == CreateMode.Reference)
		{
			base.SetOwnsAtom(false);
		}

		AttachDocument(source.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject owner)
	{
		return (base.Initialize(atom, owner)) && ((base.GetAtom()) is DictAtom);
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// A non-zero base result takes priority. Otherwise the three keys get kinds 1, 64 and
		// 8256, and any other key gets 0.
		var query = base.GetKeyKind(key);

		if (query != 0)
		{
			return query;
		}

		if (key == ManifestStrings.ResolveString(-42018436))
		{
			query = ((ElementFlags)(1));
		}
		else if (key == ManifestStrings.ResolveString(-42020867))
		{
			query = ((ElementFlags)(64));
		}
		else if (key == ManifestStrings.ResolveString(-42018487))
		{
			query = ((ElementFlags)(8256));
		}

		return query;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// Even on this return, the finally block clears the visitor and closes the element.
			if (!visitor.BeginElement(this))
			{
				return;
			}

			base.Accept(visitor);

			SetVisitor(visitor);

			visitor.BeginKey(ManifestStrings.ResolveString(-42018436));

			GetEnabled();

			visitor.BeginKey(ManifestStrings.ResolveString(-42020867));

			GetSelected();

			visitor.BeginKey(ManifestStrings.ResolveString(-42018487));

			GetRequired();
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);

			visitor.EndElement(this);
		}
	}

	public bool? GetEnabled()
	{
		return base.GetBoolValue(ManifestStrings.ResolveString(-42018436));
	}

	public void SetEnabled(bool? value)
	{
		base.SetBoolValue(ManifestStrings.ResolveString(-42018436),value);
	}

	public bool? GetSelected()
	{
		return base.GetBoolValue(ManifestStrings.ResolveString(-42020867));
	}

	public void SetSelected(bool? value)
	{
		base.SetBoolValue(ManifestStrings.ResolveString(-42020867),value);
	}

	public bool? GetRequired()
	{
		return base.GetBoolValue(ManifestStrings.ResolveString(-42018487));
	}

	public void SetRequired(bool? value)
	{
		base.SetBoolValue(ManifestStrings.ResolveString(-42018487),value);
	}

	/// <summary>
	/// There are no cached children here, so only the base state is reset.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
	}
}
