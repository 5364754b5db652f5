internal sealed partial class ContainerElement18 : PageElement2
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected StringValueElement Body2;

	public ContainerElement18()
	{
		// Every constructor chains here, so an element starts out owning its atom.
		SetOwnsAtom(true);
	}

	public ContainerElement18(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
		: this()
	{
		// When Initialize rejects the atom or document, construction fails with ArgumentException
		// rather than leaving a half-built element.
		if (!Initialize(atom, document))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ContainerElement18(IndirectObject document)
		: this()
	{
		if (!Initialize(document))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ContainerElement18(WebAlvetor.IG.Elements.Element element, CreateMode mode = default)
		: this()
	{
		// A mode that is neither Owned nor Shared keeps the ownership set by the parameterless
		// constructor.
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}

	internal override void CollectKeys(System.Collections.Generic.List<string> keys)
	{
		base.CollectKeys(keys);
		keys.AddRange(new string[1] { ManifestStrings.ResolveString(-42070989) });
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// A nonzero result from the base class takes priority over this class's own keys.
		ElementFlags result = base.GetKeyKind(key);
		if (result != 0)
		{
			return result;
		}
		if (key == ManifestStrings.ResolveString(-42070989) || key == ManifestStrings.ResolveString(-42022237))
		{
			return ElementFlags.Simple;
		}
		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// Returning here still runs the finally block, so EndElement is called even for an
			// element the visitor declined.
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string source = GetSource();
			if (source == null)
			{
				// A missing source is reported as a block, and a source equal to the excluded
				// resolved value is not passed to ProcessOperator; only other non-null values are.
				visitor.BeginBlock();
			}
			if (source != ManifestStrings.ResolveString(-42021239) && source != null)
			{
				visitor.ProcessOperator(source);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42022237));
			StringValueElement body = GetBody();
			if (body != null)
			{
				body.Accept(visitor);
			}
		}
		catch (System.Exception ex)
		{
			// An exception is reported to the visitor and not rethrown. The finally block then
			// clears the visitor and closes the element.
			visitor.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// The base elements are reset first, and then the Body2 field is cleared.
		Body2 = null;
	}
}
