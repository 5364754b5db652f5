internal sealed partial class LabeledNode(int id, ExpressionBuilder3 builder, string label) : FlaggedBase(ActionGroup.None, id)
{
    public readonly ExpressionBuilder3 Builder = builder;
    private string nodeLabel = label;

    /// <summary>
    /// Every instance reports RealList whatever its id, builder or label, and GetLabel returns the
    /// label given at construction.
    /// </summary>
    public override ActionKind2 CreateNode() => ActionKind2.RealList;
    public override string GetLabel() => nodeLabel;
}
