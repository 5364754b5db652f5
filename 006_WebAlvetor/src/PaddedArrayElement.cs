using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class PaddedArrayElement : TypedArrayElement
{
	public PaddedArrayElement()
	{
		SetOwnsAtom(true);
	}

	public PaddedArrayElement(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public PaddedArrayElement(IndirectObject owner) : this()
	{
		if (!Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public PaddedArrayElement(Element source, CreateMode mode = CreateMode.Default) : this()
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
	/// Every key whose base kind ranks below Raw is forced to Raw; keys at Raw or above keep the
	/// base kind.
	/// </summary>
	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags kind = base.GetKeyKind(key);
		if (kind < ElementFlags.Raw)
		{
			return ElementFlags.Raw;
		}
		return kind;
	}
}
