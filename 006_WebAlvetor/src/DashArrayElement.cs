internal sealed partial class DashArrayElement : SampleElement
{
	/// <summary>
	/// Array that Accept reaches through GetDashes. Accept attaches the visitor to this field while
	/// it walks the dash values and detaches it afterwards; ResetElements nulls it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Dashes;

	/// <summary>
	/// Works the same way as Dashes, but for the values returned by GetDashPhases.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> DashPhases;

	public DashArrayElement()
	{
	}

	public DashArrayElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject indirectObject) : this()
	{
		// A rejected atom ends construction with ArgumentException, so no half-initialized element
		// is returned.
		if (!this.Initialize(atom, indirectObject))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public DashArrayElement(IndirectObject indirectObject) : this()
	{
		if (!this.Initialize(indirectObject))
		{
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public DashArrayElement(WebAlvetor.IG.Elements.Element element, CreateMode mode = default(CreateMode)) : this()
	{
		// Owned and Shared set atom ownership explicitly. Any other mode leaves ownership at the
		// base default, because this class's parameterless constructor does not set it. The
		// element is used only for its document, so a null element throws before anything is
		// attached.
		if (mode == CreateMode.Owned)
		{
			this.SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			this.SetOwnsAtom(false);
		}
		this.AttachDocument(element.GetDocument());
	}

	internal override void CollectKeys(System.Collections.Generic.List<string> keys)
	{
		base.CollectKeys(keys);
		// Appends two of the four keys that GetKeyKind recognizes, after the base keys.
		keys.AddRange(new string[] { ManifestStrings.ResolveString(-42020939), ManifestStrings.ResolveString(-42059125) });
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// A nonzero base kind is returned unchanged. Otherwise the four keys below, in the same
		// order that Accept announces them, all map to Pdf10, and any other key returns 0.
		ElementFlags kind = base.GetKeyKind(key);
		if (kind != 0)
		{
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42020939)
			|| key == ManifestStrings.ResolveString(-42059099)
			|| key == ManifestStrings.ResolveString(-42059086)
			|| key == ManifestStrings.ResolveString(-42059125))
		{
			kind = ElementFlags.Pdf10;
		}
		return kind;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// A declined BeginElement still passes through finally, so EndElement is called and
			// the visitor is detached.
			if (!visitor.BeginElement(this))
			{
				return;
			}
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42020939));
			// A null count opens a block. A count of 2 emits nothing. Any other count is passed on
			// as text; for example, 3 becomes the operator "3".
			System.Nullable<int> count = this.GetCount();
			if (!count.HasValue)
			{
				visitor.BeginBlock();
			}
			if (count.HasValue && count.Value != 2)
			{
				visitor.ProcessOperator(count.ToString());
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42059099));
			System.Collections.Generic.IList<double> dashes = this.GetDashes();
			if (dashes != null)
			{
				int dashCount = dashes.Count;
				try
				{
					// Relies on the Dashes field being set whenever GetDashes returns a list. The
					// finally block detaches the visitor even if reading an element throws.
					this.Dashes.SetVisitor(this.GetVisitor());
					for (int index = 0; index < dashCount; index++)
					{
						_ = dashes[index];
					}
				}
				finally
				{
					this.Dashes.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42059086));
			System.Collections.Generic.IList<double> phases = this.GetDashPhases();
			if (phases != null)
			{
				int phaseCount = phases.Count;
				try
				{
					this.DashPhases.SetVisitor(this.GetVisitor());
					for (int index = 0; index < phaseCount; index++)
					{
						_ = phases[index];
					}
				}
				finally
				{
					this.DashPhases.SetVisitor(null);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42059125));
			// A missing spacing value opens a block. A present value produces nothing further
			// here.
			if (!this.Spacing().HasValue)
			{
				visitor.BeginBlock();
			}
			return;
		}
		catch (System.Exception exception)
		{
			// Errors go to the visitor instead of being rethrown, and the keys after the failing
			// one are skipped.
			visitor.ReportError(this, exception);
			return;
		}
		finally
		{
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public System.Nullable<double> Spacing()
	{
		// Reads the same key that CollectKeys lists second and that Accept checks last. Accept
		// treats a null result as absent and opens a block for it.
		return this.GetDoubleValue(ManifestStrings.ResolveString(-42059125));
	}

	public void SetSpacing(System.Nullable<double> value)
	{
		this.SetDoubleValue(ManifestStrings.ResolveString(-42059125), value);
	}

	public override void ResetElements()
	{
		// The base reset runs before both array fields are dropped.
		base.ResetElements();
		this.Dashes = null;
		this.DashPhases = null;
	}
}
