internal sealed class ConstantKindProvider : KindProvider {
    public ConstantKindProvider() {
    }

    public override CodecKind GetKind() {
        return CodecKind.Native;
    }
}
