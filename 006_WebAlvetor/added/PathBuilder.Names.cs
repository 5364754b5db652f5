// Restored for the build: ShapeRenderer starts a new subpath "only when the builder is empty", testing
// `GetBuilder().GetPointCount() <= 0`: PathBuilder's one count is GetCount() (its statement count). Left: SetState(handle)
// (no graphics-state member is declared).
internal sealed partial class PathBuilder {
    public int GetPointCount() {
        return GetCount();
    }
}
