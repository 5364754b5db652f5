internal sealed partial class ReferenceAtom : ColorSpaceBase2
{
	public readonly CompositeMatcher Resolver;

	public ReferenceAtom(SpecVersion version, PdfObjectKind valueType, string name, ExpressionBuilder3[] builders)
		: base(version, valueType, name)
	{
		Resolver = new CompositeMatcher(AtomFlag.Reference, builders);
	}

	private ReferenceAtom(ReferenceAtom source, NumberedNode[] nodes)
		: base(source, nodes)
	{
		Resolver = source.Resolver;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override AtomKind CreateWriter()
	{
		return AtomKind.None;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsIndirect()
	{
		return true;
	}

	public override PdfObjectKind ResolveValueType(DocumentContext context, IndirectObject obj, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom parent, PdfObjectKind fallback)
	{
		ExpressionBuilder3.StatePair state = default(ExpressionBuilder3.StatePair);
		// The resolver runs with an empty builder list and a default state pair. A null result
		// falls back to this atom's own ValueType.
		ExpressionBuilder3 builder = Resolver.Apply(context, obj, atom, parent, new System.Collections.Generic.List<ExpressionBuilder3>(), ref state);
		if (builder == null)
		{
			return ValueType;
		}
		// A derived style node gives its type from CreateLayout. Any other builder hands off to
		// the style it creates, or falls back to ValueType when CreateStyle returns null.
		// CreateStyle is called again for that hand-off.
		if (!(builder is DerivedStyleNode node))
		{
			if (builder.CreateStyle() == null)
			{
				return ValueType;
			}
			return builder.CreateStyle().ResolveValueType(context, obj, atom, parent, fallback);
		}
		return node.CreateLayout();
	}
}
