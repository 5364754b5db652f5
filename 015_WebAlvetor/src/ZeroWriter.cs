/// <summary>
/// Shared visitor whose WriteEmpty writes integer zero and always returns 2.
/// </summary>
sealed class ZeroWriter : ElementVisitor {
	public ZeroWriter() {
	}
	public static readonly ZeroWriter Instance = new ZeroWriter();
	public override uint WriteEmpty(ByteWriter writer, SequenceCounter counter) {
		writer.Write(0u, AtomKind.Integer);
		return 2u;
	}
}
