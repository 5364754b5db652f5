/*
 * Wraps a dictionary-backed element with a label key and a target key. Initialize rejects any atom
 * that is not a dictionary. Accept reports a missing label as an empty block and passes the
 * target's reference to the visitor as a resource. ResetElements drops the cached target so it no
 * longer holds the previous one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class StringValueElement2 : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Target;

	public StringValueElement2()
	{
	}

	public StringValueElement2(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public StringValueElement2(IndirectObject owner) : this()
	{
		if (!Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public StringValueElement2(Element source, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}

	/// <summary>
	/// Returns false for non-dictionary atoms, so the atom-taking constructor throws
	/// ArgumentException for them.
	/// </summary>
	public override bool Initialize(Atom atom, IndirectObject owner)
	{
		return base.Initialize(atom, owner) && GetAtom() is DictAtom;
	}

	internal override void CollectKeys(List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[]
		{
			ManifestStrings.ResolveString(-42023255)
		});
	}

	/// <summary>
	/// Both the label key and the target key are classified Known when the base returns None,
	/// although CollectKeys adds only the label key.
	/// </summary>
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != ElementFlags.None)
		{
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42023255) || key == ManifestStrings.ResolveString(-42019182))
		{
			kind = ElementFlags.Known;
		}
		return kind;
	}

	/// <summary>
	/// EndElement always runs from the finally block, including after an early return when
	/// BeginElement declines. Exceptions are reported to the visitor instead of propagating.
	/// </summary>
	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42023255));
			if (GetLabel() == null)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42019182));
			Element target = GetTarget();
			if (target != null && GetVisitor() != null)
			{
				GetVisitor().ProcessResource(target.GetReference());
			}
		}
		catch (Exception exception)
		{
			visitor.ReportError(this, exception);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetLabel()
	{
		return GetNameValue(ManifestStrings.ResolveString(-42023255));
	}

	public void SetLabel(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42023255), value);
	}

	public override void ResetElements()
	{
		base.ResetElements();
		Target = null;
	}
}
