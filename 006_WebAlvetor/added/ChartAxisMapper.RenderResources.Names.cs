internal sealed partial class ChartAxisMapper
{
    internal partial struct RenderResources
    {
        public PopAction CallOperation => popAction;

        public VariableFunction FirstNameOperation => variableFunction;

        public GetMemberOperation SecondNameOperation => getMember;

        public CallMethodOperator RegisterOperation => callMethod;

        public FunctionCallNode TargetOperation => functionCall;
    }
}
