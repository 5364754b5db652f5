/// <summary>
/// Stream data object whose kind is always reported as AtomKind.Program.
/// </summary>
internal sealed class EndMarker
    : StreamDataBase {
              [System.Runtime.CompilerServices.SpecialName]
    public override AtomKind Kind() {
        return AtomKind.Program; } }
