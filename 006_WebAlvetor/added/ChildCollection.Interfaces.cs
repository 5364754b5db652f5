// ChildCollection implements these interface members under other names: each forwards to
// the one member of the class with the same signature (AddItem/RemoveItem: the two void(ParentLink)
// members, paired by name: AddChild, RemoveChild).
internal sealed partial class ChildCollection
{
    bool global::NodeBase2.HasItem(ParentLink item) { return IsOwnedBy(item); }
    void global::NodeBase2.AddItem(ParentLink item) { AddChild(item); }
    void global::NodeBase2.RemoveItem(ParentLink item) { RemoveChild(item); }
}
