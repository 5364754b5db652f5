/// <summary>
/// Wraps a dictionary-backed element with typed getters and setters for six keys: two string
/// values, one name value, an optional integer and two optional booleans. The extra Initialize
/// check rejects any atom that is not a DictAtom, so the atom-based constructor throws for such
/// atoms. Accept walks the six keys in a fixed order and passes only some string values on to the
/// visitor. The remaining values are read with the visitor set and then dropped. Errors raised
/// during the walk are reported to the visitor rather than thrown.
/// </summary>
internal sealed class ValueElement3 : WebAlvetor.IG.Elements.Element
{
	public ValueElement3()
	{
	}

	public ValueElement3(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
		: this()
	{
		if (!Initialize(atom, document))
		{
			// This constructor throws whenever the override below fails. That includes a base
			// success paired with an atom that is not a DictAtom.
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ValueElement3(IndirectObject document)
		: this()
	{
		if (!Initialize(document))
		{
			// This path relies on Initialize(document) from the base class, which is not
			// overridden here.
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ValueElement3(WebAlvetor.IG.Elements.Element element, CreateMode mode = default)
		: this()
	{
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

	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document)
	{
		// The type test runs only after base initialization succeeds, because it reads the atom
		// that the base call has just attached.
		return base.Initialize(atom, document) && GetAtom() is DictAtom;
	}

	internal override void CollectKeys(System.Collections.Generic.List<string> keys)
	{
		base.CollectKeys(keys);
		// Two keys are listed here, but GetKeyKind classes six keys as Simple.
		keys.AddRange(new string[2]
		{
			ManifestStrings.ResolveString(-42070989),
			ManifestStrings.ResolveString(-42059125)
		});
	}

	public override ElementFlags GetKeyKind(string key)
	{
		ElementFlags result = base.GetKeyKind(key);
		// A nonzero base result wins; otherwise each of the six keys this element handles is
		// Simple and every other key gets zero.
		if (result != 0)
		{
			return result;
		}
		if (key == ManifestStrings.ResolveString(-42045466) || key == ManifestStrings.ResolveString(-42070989) || key == ManifestStrings.ResolveString(-42059125) || key == ManifestStrings.ResolveString(-42070639) || key == ManifestStrings.ResolveString(-42073366) || key == ManifestStrings.ResolveString(-42055399))
		{
			return ElementFlags.Simple;
		}
		return result;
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
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string name = GetName32();
			// A name equal to the excluded resolved value is not forwarded, and a null name is
			// skipped without a block, unlike a null kind.
			if (name != ManifestStrings.ResolveString(-42072663) && name != null)
			{
				visitor.ProcessOperator(name);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string kind = GetKind();
			// A null kind is reported as a block and is never forwarded.
			if (kind == null)
			{
				visitor.BeginBlock();
			}
			// The switch yields 11 for recognized kinds and 0 for all others, and only 0 leads to
			// ProcessOperator. The single letters 'D', 'F', 'N' and 'S' are recognized. So are
			// exact matches of the resolved strings checked for lengths 4, 7, 12 and 14, where the
			// first character picks which string is compared for length 4. For example, "X" gives
			// 0 and is forwarded, while "S" gives 11 and is not.
			if (kind != null && kind.Length switch
			{
				1 => kind[0] switch
				{
					'D' => 11, 
					'F' => 11, 
					'N' => 11, 
					'S' => 11, 
					_ => 0, 
				}, 
				4 => kind[0] switch
				{
					'D' => (kind == ManifestStrings.ResolveString(-42072653)) ? 11 : 0, 
					'S' => (kind == ManifestStrings.ResolveString(-42072690)) ? 11 : 0, 
					_ => 0, 
				}, 
				7 => (kind == ManifestStrings.ResolveString(-42072699)) ? 11 : 0, 
				12 => (kind == ManifestStrings.ResolveString(-42072681)) ? 11 : 0, 
				14 => (kind == ManifestStrings.ResolveString(-42072582)) ? 11 : 0, 
				_ => 0, 
			} == 0)
			{
				visitor.ProcessOperator(kind);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42059125));
			// A missing title is reported as a block; a present title is not forwarded to the
			// visitor.
			if (GetTitle() == null)
			{
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
			// Order, enabled and visible are read under their own keys and the results are
			// discarded.
			GetOrder();
			visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
			GetEnabled();
			visitor.BeginKey(ManifestStrings.ResolveString(-42055399));
			GetVisible();
		}
		catch (System.Exception ex)
		{
			// The exception is reported to the visitor and not rethrown; the finally block clears
			// the visitor and ends the element.
			visitor.ReportError(this, ex);
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetName32()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetName(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), value);
	}

	public string GetKind()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42070989));
	}

	public void SetKind(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42070989), value);
	}

	public string GetTitle()
	{
		// The title is stored as a name value, unlike the name and kind keys, which are stored as
		// strings.
		return GetNameValue(ManifestStrings.ResolveString(-42059125));
	}

	public void SetTitle(string value)
	{
		SetNameValue(ManifestStrings.ResolveString(-42059125), value);
	}

	public int? GetOrder()
	{
		return GetIntValue(ManifestStrings.ResolveString(-42070639));
	}

	public void SetOrder(int? value)
	{
		SetIntValue(ManifestStrings.ResolveString(-42070639), value);
	}

	public bool? GetEnabled()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42073366));
	}

	public void SetEnabled(bool? value)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42073366), value);
	}

	public bool? GetVisible()
	{
		return GetBoolValue(ManifestStrings.ResolveString(-42055399));
	}

	public void SetVisible(bool? value)
	{
		SetBoolValue(ManifestStrings.ResolveString(-42055399), value);
	}

	public override void ResetElements()
	{
		// No fields of this class need clearing, so only the base reset runs.
		base.ResetElements();
	}
}
