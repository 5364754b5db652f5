/// <summary>
/// A TypedOperand that also stores a fixed depth and reports BuildKind.Extended as its default
/// kind.
/// </summary>
internal sealed class ExtendedContext : TypedOperand
	{
		public readonly int depth;

		public ExtendedContext(int id, DescriptorFlags flags, OperatorToken token, int depth) : base(id, flags, token)
		{
			this.depth = depth;
		}

		public override BuildKind GetDefaultKind()
		{
			return BuildKind.Extended;
		}
	}
