/// <summary>
/// Callable node whose only override reports its kind as AtomKind.Empty.
/// </summary>
internal sealed class EmptyStatement : CallableBase {
    public EmptyStatement() {
    }
    public override AtomKind Kind {
        get {
            return AtomKind.Empty;
        }
    }
}
