internal abstract partial class Expression2
{
    internal partial class XmlAttributeHost
    {
        internal sealed partial class AttributeNodeSet
        {
            private Expression2 SetMemberCore(Evaluator2 evaluator, string name, Expression2 value)
            {
                return base.SetValue(evaluator, name, null, value);
            }

            private Expression2 SetMemberCore(Evaluator2 evaluator, string name, Expression2.ScriptObject receiver, Expression2 value)
            {
                return base.SetValue(evaluator, name, receiver, value);
            }
        }
    }
}
