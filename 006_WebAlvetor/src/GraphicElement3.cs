/*
 * Wraps a dictionary atom as a document element with five known keys: two string values, an inner
 * element and two optional booleans. Constructors bind an atom or an owner and throw when binding
 * fails. Accept walks the keys in a fixed order and passes the values it finds to a
 * ContentVisitor. Any exception is reported to the visitor instead of being thrown.
 */
using System;
using WebAlvetor.ImageGlue;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed partial class GraphicElement3 : Element
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ColorSpaceElement2 innerElement;

	static class FieldStyleHolder
	{
		public static Element.ElementFactory Style;
	}

	public GraphicElement3() : base()
	{
	}

	/// <summary>
	/// Throws ArgumentException when the base binding fails or the bound atom is not a dictionary.
	/// </summary>
	public GraphicElement3(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public GraphicElement3(IndirectObject owner) : this()
	{
		if (!base.Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// Copy makes the element own its atom and Reference marks it as not owning it; any other mode
	/// leaves ownership unchanged. The source's document is attached in every case.
	/// </summary>
	public GraphicElement3(Element source, CreateMode mode = 0) : this()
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

	/// <summary>
	/// Only the value key and the inner-element key are added to the base list. The label, required
	/// and hidden keys are not added.
	/// </summary>
	internal override void CollectKeys(System.Collections.Generic.List<string> keys)
	{
		base.CollectKeys(keys);

		keys.AddRange(new string[]{ ManifestStrings.ResolveString(-42045496),  ManifestStrings.ResolveString(-42045578) });
	}

	public override ElementFlags GetKeyKind(string key)
	{
		// A non-zero kind from the base class wins. Otherwise each of the five keys maps to kind 1
		// and any other key stays 0.
		var query = base.GetKeyKind(key);

		if (query != 0)
		{
			return query;
		}

		if (key == ManifestStrings.ResolveString(-42045466))
		{
			query = ((ElementFlags)(1));
		}
		else if (key == ManifestStrings.ResolveString(-42045496))
		{
			query = ((ElementFlags)(1));
		}
		else if (key == ManifestStrings.ResolveString(-42045578))
		{
			query = ((ElementFlags)(1));
		}
		else if (key == ManifestStrings.ResolveString(-42070719))
		{
			query = ((ElementFlags)(1));
		}
		else if (key == ManifestStrings.ResolveString(-42072283))
		{
			query = ((ElementFlags)(1));
		}

		return query;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			// Returning here still runs the finally block, so EndElement is called even when
			// BeginElement declined.
			if (!visitor.BeginElement(this))
			{
				return;
			}

			base.Accept(visitor);

			SetVisitor(visitor);

			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));

			var query = GetLabel();

			// A null label, or one equal to a fixed string, is not sent to the visitor.
			if (!String.Equals(query, ManifestStrings.ResolveString(-42045574)) && query != null)
			{
				visitor.ProcessOperator(query);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42045496));

			var value = GetValue();

			// A missing value opens a block for the visitor instead.
			if (value == null)
			{
				visitor.BeginBlock();
			}

			if (!String.Equals(value, ManifestStrings.ResolveString(-42021087)) && value != null)
			{
				visitor.ProcessOperator(value);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42045578));

			var element = GetInnerElement();

			if (element != null)
			{
				element.Accept(visitor);
			}

			visitor.BeginKey(ManifestStrings.ResolveString(-42070719));

			GetRequired();

			visitor.BeginKey(ManifestStrings.ResolveString(-42072283));

			GetHidden();
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
		}
		finally
		{
			// Clears the visitor and closes the element on every path, including after a reported
			// exception.
			SetVisitor(null);

			visitor.EndElement(this);
		}
	}

	public string GetLabel()
	{
		return base.GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetLabel(string value)
	{
		base.SetStringValue(ManifestStrings.ResolveString(-42045466),value);
	}

	public string GetValue()
	{
		return base.GetStringValue(ManifestStrings.ResolveString(-42045496));
	}

	public void SetValue(string value)
	{
		base.SetStringValue(ManifestStrings.ResolveString(-42045496),value);
	}

	public bool? GetRequired()
	{
		return base.GetBoolValue(ManifestStrings.ResolveString(-42070719));
	}

	public void SetRequired(bool? value)
	{
		base.SetBoolValue(ManifestStrings.ResolveString(-42070719),value);
	}

	public bool? GetHidden()
	{
		return base.GetBoolValue(ManifestStrings.ResolveString(-42072283));
	}

	public void SetHidden(bool? value)
	{
		base.SetBoolValue(ManifestStrings.ResolveString(-42072283),value);
	}

	/// <summary>
	/// Also clears the innerElement field after the base reset.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();

		innerElement = null;
	}
}
