// Restored for the build: a labelled action node's builder (its one ExpressionBuilder3, field Builder) read as
// `node.Expression` (the widget-action check walks `node.Expression.Conditions`, the builder's condition list) and as
// `node.Style` (ActionResolver takes `node.Style as DerivedStyleNode`, a builder subclass, and calls its CreateLayout).
internal sealed partial class LabeledNode
{
    public ExpressionBuilder3 Expression => Builder;

    public ExpressionBuilder3 Style => Builder;
}
