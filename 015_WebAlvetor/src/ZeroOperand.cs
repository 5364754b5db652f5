/// <summary>
/// A single shared instance whose kind is the default AtomKind.
/// </summary>
internal sealed class ZeroOperand : BaseOperand {
    private ZeroOperand() {
    }
    public static readonly ZeroOperand Instance = new ZeroOperand();
    public override AtomKind GetKind() {
        return default(AtomKind);
    }
}
