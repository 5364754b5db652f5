internal sealed partial class LabeledNode
{
    public ExpressionBuilder3 Expression => Builder;

    public ExpressionBuilder3 Style => Builder;
}
