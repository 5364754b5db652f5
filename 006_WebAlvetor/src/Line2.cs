/*
 * Wraps a dictionary atom as an element with two child entries, a typed group and a general
 * element, both of kind 1024. Accept walks them in order for a ContentVisitor. It ends the
 * visitor's open block before visiting a group that has no reference, and it reports exceptions to
 * the visitor.
 */
using System;
using WebAlvetor.ImageGlue;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class Line2 : Element
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected TypedElement childGroup;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element childElement;

	static class DefaultStyleHolder
	{
		public static Element.ElementFactory Style;
	}

	public Line2() : base()
	{
	}

	public Line2(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public Line2(IndirectObject owner) : this()
	{
		if (!base.Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Copy sets atom ownership, Reference clears it, and other modes leave it unchanged. The
	/// source's document is attached either way.
	/// </summary>
	public Line2(Element source, CreateMode mode = 0) : this()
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

	internal override void CollectKeys(System.Collections.Generic.List<string> keys)
	{
		base.CollectKeys(keys);

		keys.AddRange(new string[]{ ManifestStrings.ResolveString(-42011999),  ManifestStrings.ResolveString(-42011984) });
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// A non-zero base kind wins; only the two child keys get 1024.
		var query = base.GetKeyKind(key);

		if (query != 0)
		{
			return query;
		}

		if (key == ManifestStrings.ResolveString(-42011999))
		{
			query = ((ElementFlags)(1024));
		}
		else if (key == ManifestStrings.ResolveString(-42011984))
		{
			query = ((ElementFlags)(1024));
		}

		return query;
	}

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

			visitor.BeginKey(ManifestStrings.ResolveString(-42011999));

			var group = GetChildGroup();

			// A missing group opens a block for the visitor.
			if (group == null)
			{
				visitor.BeginBlock();
			}

			if (group != null)
			{
				// A group without a reference first ends the visitor's current block and is then
				// visited.
				if (group.GetReference() == null && GetVisitor() != null)
				{
					GetVisitor().EndBlock();
				}

				group.Accept(visitor);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42011984));

			var query = GetChildElement();

			if (query != null && (query.GetAtom()) is StringAtom text)
			{
				_ = (text.Text);
			}

			if (query != null)
			{
				if (query != null)
				{
					query.Accept(visitor);
				}
			}
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			// Always runs, even when BeginElement returned false, so every BeginElement call is
			// matched by EndElement.
			SetVisitor(null);

			visitor.EndElement(this);
		}
	}

	/// <summary>
	/// Clears both cached children after the base reset.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();

		childGroup = null;
		childElement = null;
	}
}
