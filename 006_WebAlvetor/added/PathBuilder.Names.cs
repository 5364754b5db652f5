internal sealed partial class PathBuilder {
    public int GetPointCount() {
        return GetCount();
    }
}
