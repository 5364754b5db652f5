// Restored for the build: the XML element's script object stores a declared name and an indexed assignment through
// "the shared SetMemberCore path", not through its own attribute-writing SetValue(evaluator, name, receiver, value).
// The 015 copy's twin class (XmlNodeObject.XmlElementObject) writes the same two stores as AssignValue(context, name,
// value) and AssignInOwner(context, name, receiver, value), its base object's member store: 006's ScriptObject
// SetValue(context, name, value) = SetValue(context, name, null, value) and the virtual SetValue(context, name,
// stopAt, value) (read-only check, assign through the found member, else an own member). Called on the base here, so
// the override that writes attributes is not taken.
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
