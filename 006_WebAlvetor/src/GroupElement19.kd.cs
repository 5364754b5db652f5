internal sealed partial class GroupElement19 : ElementBase3
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected SimpleElement3 Header;

	public GroupElement19()
	{
		// Every constructor chains here, so a new group element owns its atom unless the
		// element-based constructor is given Shared.
		SetOwnsAtom(true);
	}

	public GroupElement19(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
		: this()
	{
		// Construction fails with ArgumentException when Initialize rejects the atom and document
		// pair.
		if (!Initialize(atom, document))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public GroupElement19(IndirectObject document)
		: this()
	{
		if (!Initialize(document))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public GroupElement19(WebAlvetor.IG.Elements.Element element, CreateMode mode = default)
		: this()
	{
		// A mode that is neither Owned nor Shared leaves the owned setting from the parameterless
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
		// Only two keys are added here, while GetKeyKind also recognizes the label key and the
		// Text key.
		keys.AddRange(new string[2]
		{
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42024931)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// The base class answers first; this class's own keys are checked only when the base
		// returns zero.
		ElementFlags result = base.GetKeyKind(key);
		if (result != 0)
		{
			return result;
		}
		// Three keys are classed as Simple and the Text key as Inherited; any other key gets the
		// base result, which is zero at this point.
		if (key == ManifestStrings.ResolveString(-42070989) || key == ManifestStrings.ResolveString(-42024931) || key == ManifestStrings.ResolveString(-42008641))
		{
			return ElementFlags.Simple;
		}
		if (key == ManifestStrings.ResolveString(-42074012))
		{
			return ElementFlags.Inherited;
		}
		return result;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				// The finally block still runs after this return, so EndElement pairs with every
				// BeginElement call.
				return;
			}
			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string source = GetSource();
			if (source == null)
			{
				visitor.BeginBlock();
			}
			// A null source is reported as a block; a non-null source equal to the excluded
			// resolved value is not passed on.
			if (source != ManifestStrings.ResolveString(-42021170) && source != null)
			{
				visitor.ProcessOperator(source);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42024931));
			SimpleElement3 header = GetHeader();
			// A missing header is reported as a block, and only a present header is visited.
			if (header == null)
			{
				visitor.BeginBlock();
			}
			header?.Accept(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
			// The label and the Text are read while the visitor is set, and both results are
			// discarded.
			GetLabel();
			visitor.BeginKey(ManifestStrings.ResolveString(-42074012));
			_ = Text;
		}
		catch (System.Exception ex)
		{
			// The exception is handed to the visitor and not rethrown; the finally block still
			// clears the visitor.
			visitor.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetLabel()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42008641));
	}

	public void SetLabel(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42008641), value);
	}

	public override string Text
	{
		get { return GetStringValue(ManifestStrings.ResolveString(-42074012)); }
		set { SetStringValue(ManifestStrings.ResolveString(-42074012), value); }
	}

	public override void ResetElements()
	{
		base.ResetElements();
		// The base elements are reset before the Header field is cleared.
		Header = null;
	}

	private static class StaticHolder
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory Default;
	}
}
