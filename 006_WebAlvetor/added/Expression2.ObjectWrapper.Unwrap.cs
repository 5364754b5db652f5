// Restored for the build: the filters setter reads each array entry back with ObjectWrapper.UnwrapObject(entry as
// ScriptObject) and keeps only entries that "unwrap to a document holder" (plain values are skipped). It is the
// inverse of WrapObject beside it: a script object that is itself a holder (the filter objects: ArrayObject, DateObject,
// MarkerStyle, DropShadow implement IDocumentHolder) is the holder; a plain ObjectWrapper gives its HostValue;
// anything else (or null) gives null.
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
