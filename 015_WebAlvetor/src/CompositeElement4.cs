/*
 * Element type that accepts an atom only when the base rule accepts it and algo() yields an
 * AtomDictionary, and that classifies arrays, ppmProgram and useLegacyLayout as attribute names.
 * It writes itself through an ElementWriter: WriteTo emits the base content and then the named
 * sections ppmProgram, arrays and useLegacyLayout in that order. Any exception is reported to the
 * writer instead of being thrown, and algk(null) and the writer's closing call run at the end in
 * every case. The useLegacyLayout value is kept by name through alhj and alhk rather than in a
 * field.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class CompositeElement4 : Element
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ScriptElement options;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<ArrayBase> children;
	public CompositeElement4()
	{
	}
	/// <summary>
	/// Both parsing constructors throw ArgumentException when CanAccept rejects the input, so an
	/// instance is never built from input that CanAccept refuses.
	/// </summary>
	public CompositeElement4(Atom atom, ParseContext context) : this()
	{
		if (!CanAccept(atom, context))
		{
			throw new System.ArgumentException("AcceleratedImageProgram element must have a CGLSL child.");
		}
	}
	public CompositeElement4(ParseContext context) : this()
	{
		if (!CanAccept(context))
		{
			throw new System.ArgumentException("AcceleratedImageProgram element must have a CGLSL child.");
		}
	}
	/// <summary>
	/// InitMode.Element passes true to algc and InitMode.Value passes false, while InitMode.None
	/// calls neither; source is read in every mode.
	/// </summary>
	public CompositeElement4(Element source, InitMode mode = InitMode.None) : this()
	{
		if (mode == InitMode.Element)
		{
			algc(true);
		}
		if (mode == InitMode.Value)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(source.algm());
	}
	public override bool CanAccept(Atom atom, ParseContext context)
	{
		if (base.CanAccept(atom, context))
		{
			return algo() is AtomDictionary;
		}
		return false;
	}
	internal override void AddTokens(System.Collections.Generic.List<string> tokens)
	{
		base.AddTokens(tokens);
		tokens.AddRange(new string[1] { "ppmProgram" });
	}
	public override ElementFlags LookupFlags(string name)
	{
		// A non-None answer from the base class wins, so names the base class knows are never
		// reclassified here.
		ElementFlags flags = base.LookupFlags(name);
		if (flags != ElementFlags.None)
		{
			return flags;
		}
		switch (name)
		{
		case "arrays":
			return ElementFlags.Attribute;
		case "ppmProgram":
			return ElementFlags.Attribute;
		case "useLegacyLayout":
			return ElementFlags.Attribute;
		default:
			return ElementFlags.None;
		}
	}
	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			// When the writer declines this element, the early return still passes through the
			// finally block and its closing call.
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d("ppmProgram");
			ScriptElement program = aehl();
			if (program == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			if (program != null)
			{
				program.WriteTo(writer);
			}
			writer.__n44b977c5a62e178b77d1971d("arrays");
			ArrayElement<ArrayBase> arrayElement = aehn();
			if (arrayElement != null)
			{
				int count = arrayElement.Count;
				try
				{
					// This is set before the loop and cleared in finally, so the children state is
					// reset even if an item's WriteTo throws; null items are skipped.
					children.algk(algj());
					for (int num = 0; num < count; num++)
					{
						ArrayBase item = arrayElement[num];
						if (item != null)
						{
							item.WriteTo(writer);
						}
					}
				}
				finally
				{
					children.algk(null);
				}
			}
			writer.__n44b977c5a62e178b77d1971d("useLegacyLayout");
			GetEnabled();
		}
		catch (System.Exception ex)
		{
			writer.__n5af374e949600c2c55db5594(this, ex);
			return;
		}
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}
	public System.Nullable<bool> GetEnabled()
	{
		return alhj("useLegacyLayout");
	}
	public void SetEnabled(System.Nullable<bool> value)
	{
		alhk("useLegacyLayout", value);
	}
	public override void Reset()
	{
		base.Reset();
		options = null;
		children = null;
	}
	private static class Defaults
	{
		public static Element.ElementDefault cache;
	}
}
