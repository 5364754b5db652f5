internal abstract partial class Expression2
{
    internal partial class ObjectWrapper
    {
        public static IDocumentHolder UnwrapObject(Expression2.ScriptObject value)
        {
            IDocumentHolder holder = value as IDocumentHolder;
            if (holder != null)
                return holder;
            Expression2.ObjectWrapper wrapper = value as Expression2.ObjectWrapper;
            return wrapper == null ? null : wrapper.HostValue;
        }
    }
}
