/*
 * Wraps a DictAtom that carries a single Required key, read and written as a name value through
 * the label accessors. Accept announces that key and reads it inside the same
 * BeginElement/EndElement and error-reporting pattern as the other elements, and ResetElements has
 * no cached children of its own to drop.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 1572

internal sealed class FormFieldElement3 : WebAlvetor.IG.Elements.Element
{
	public FormFieldElement3()
	{
	}

	public FormFieldElement3(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this()
	{
		if (!this.Initialize(atom, owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public FormFieldElement3(IndirectObject owner) : this()
	{
		if (!this.Initialize(owner))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public FormFieldElement3(WebAlvetor.IG.Elements.Element source, CreateMode copyKind = CreateMode.Default) : this()
	{
		if (copyKind == CreateMode.Copy)
		{
			this.SetOwnsAtom(true);
		}

		if (copyKind == CreateMode.Reference)
		{
			this.SetOwnsAtom(false);
		}

		this.AttachDocument(source.GetDocument());
	}

	public override bool Initialize(WebAlvetor.IG.Atoms.Atom a, IndirectObject b)
	{
		// Any atom that is not a DictAtom after base initialization is rejected, so the
		// atom-taking constructor throws for it.
		return base.Initialize(a, b) && this.GetAtom() is DictAtom;
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags result = base.GetKeyKind(key);

		// Base flags take precedence; only the label key is classified here.
		if (result != ElementFlags.None)
		{
			return result;
		}

		if (key == ManifestStrings.ResolveString(-42072274))
		{
			result = ElementFlags.Required;
		}

		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// A veto still reaches finally, so EndElement is always paired with BeginElement.
			bool flag = visitor.BeginElement(this);

			if (!flag)
			{
				return;
			}

			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42072274));
			// The label is read but its value is not used, and no further visitor call follows.
			this.GetLabel();
			return;
		}
		catch (System.Exception ex)
		{
			visitor.ReportError(this, ex);
			return;
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetLabel()
	{
		return base.GetNameValue(ManifestStrings.ResolveString(-42072274));
	}

	public void SetLabel(string a)
	{
		base.SetNameValue(ManifestStrings.ResolveString(-42072274), a);
	}

	public override void ResetElements()
	{
		base.ResetElements();
	}
}

#pragma warning restore 1591
#pragma warning restore 1573
#pragma warning restore 1572
