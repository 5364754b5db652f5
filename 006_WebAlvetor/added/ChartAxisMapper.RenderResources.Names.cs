// Restored for the build: ActionListWriter (csharp_mismatch.cs) appends RenderResources' cached actions under
// other names. RenderResources keeps eight: Stop, Pop, GetVariable, CallFunction, InitArray, GetMember, CallMethod
// and the lazily made SetMember (their Kind()s); ChartAxisMapper uses stopToken and expressionResolver directly.
// The pairing follows the ActionScript 2 sequences the writer emits:
// - PushFirstName / PushSecondName push a name then FirstNameOperation / SecondNameOperation, and PushVariable
//   reads a member of a named variable as "push name, FirstName" then "push member, SecondName": GetVariable, then GetMember;
// - PushRegisterRef(method) after the argument, the count and the object (PushVariable), and PushTargetRef(function)
//   after the arguments and their count ("x counts the arguments pushed before the call target", ChartAxisMapper):
//   push the name, then the call that pops it: CallMethod and CallFunction;
// - AddRegisterRef follows each of those calls, as an expression statement ends with a Pop of the unused result:
//   CallOperation = Pop;
// - CreateNamedOperation() after "push name, push value": RenderResources' one method, GetMemberSetBinding (SetMember).
internal sealed partial class ChartAxisMapper
{
    internal partial struct RenderResources
    {
        public PopAction CallOperation => popAction;

        public VariableFunction FirstNameOperation => variableFunction;

        public GetMemberOperation SecondNameOperation => getMember;

        public CallMethodOperator RegisterOperation => callMethod;

        public FunctionCallNode TargetOperation => functionCall;

        public MemberSetBinding CreateNamedOperation()
        {
            return GetMemberSetBinding();
        }
    }
}
