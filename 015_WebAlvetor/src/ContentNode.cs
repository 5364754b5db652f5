/// <summary>
/// Holds an owner document and a style; Initialize does nothing unless overridden.
/// </summary>
internal class ContentNode {
    public dgp document;
    public cxc style;
    public ContentNode(dgp owner){ document=owner; }
    public virtual void Initialize(){}
}
