/// <summary>
/// Wraps an integer with a kind: the public constructor marks it Default, Create marks it Created,
/// and GetState always reports HandleState.Handle.
/// </summary>
internal sealed class Handle : StateElement {
    public Handle(int value) : base(HandleKind.Default, value) {
    }
    private Handle(HandleKind kind, int value) : base(kind, value) {
    }
    public static Handle Create(int value) {
        return new Handle(HandleKind.Created, value);
    }
    public override HandleState GetState() {
        return HandleState.Handle;
    }
}
