/// <summary>
/// Identifies this callable as a category by always returning AtomKind.Category.
/// </summary>
internal sealed class CategoryProvider : CallableBase {
    [System.Runtime.CompilerServices.SpecialName]
    public override AtomKind Category() {
        return AtomKind.Category;
    }
}
