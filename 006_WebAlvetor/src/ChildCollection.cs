internal sealed partial class ChildCollection : NodeBase2 {
    private System.Collections.Generic.List<ParentLink> children;
    public ChildCollection() {
    }
    public bool IsOwnedBy(ParentLink link) {
        return link.GetOwner() == this;
    }
    /// <summary>
    /// Attaches the link to this collection before storing it, and creates the list on the first
    /// add. Because of that, RemoveChild on a collection that was never filled does nothing, and a
    /// link added twice is listed twice.
    /// </summary>
    public void AddChild(ParentLink link) {
        link.Attach(this);
        if (children == null) {
            children = new System.Collections.Generic.List<ParentLink>();
        }
        children.Add(link);
    }
    public void RemoveChild(ParentLink link) {
        if (children != null) {
            children.Remove(link);
        }
    }
}
