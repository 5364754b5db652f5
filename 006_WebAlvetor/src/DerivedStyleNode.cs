/*
 * Fixed node that stores the spec version and object kind given to its constructor and returns
 * them from CreateRenderer and CreateLayout, while giving no style and AtomKind.None for format;
 * flag, items and flags go to the base constructor.
 */
#nullable disable

	internal sealed partial class DerivedStyleNode : ExpressionBuilder3
	{
		private readonly SpecVersion version;

		private readonly PdfObjectKind kind;

		public DerivedStyleNode(SpecVersion version, PdfObjectKind kind, AtomFlag flag, FlaggedBase[] items, FlagBase[] flags)
			: base(flag, items, flags)
		{
			this.version = version;
			this.kind = kind;
		}

		public override SpecVersion CreateRenderer()
		{
			return version;
		}

		public override PdfObjectKind CreateLayout()
		{
			return kind;
		}

		public override ColorSpaceBase2 CreateStyle()
		{
			return null;
		}

		public override AtomKind CreateFormat()
		{
			return AtomKind.None;
		}

		/// <summary>
		/// Returns itself unchanged, ignoring all arguments and state.
		/// </summary>
		public override ExpressionBuilder3 Apply(DocumentContext document, IndirectObject source, WebAlvetor.IG.Atoms.Atom parent, WebAlvetor.IG.Atoms.Atom key, System.Collections.Generic.List<ExpressionBuilder3> path, ref ExpressionBuilder3.StatePair state)
		{
			return this;
		}
	}
