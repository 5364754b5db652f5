using WebAlvetor.IG.Atoms;

namespace WebAlvetor.IG.Elements
{
    internal sealed partial class ArrayElement<T>
    {
        private T WrapAtom(Atom item, int index)
        {
            if (item == null)
            {
                return null;
            }
            T element;
            // Atoms already wrapped come from the cache, so repeated reads give the same element.
            _cache.TryGetValue(item, out element);
            if (element != null)
            {
                return element;
            }
            element = Create<T>(GetContainer(), item, GetDocument(), index);
            // A failed wrap is reported unless nulls are allowed and the slot holds a null atom.
            if (element == null && GetVisitor() != null)
            {
                if (!AllowsNulls() || !(GetDocument().ResolveAtom(item) is AtomNull))
                {
                    GetVisitor().BeginIndex(index);
                    GetVisitor().ReportTypeMismatch(typeof(T).Name, null, item);
                }
            }
            // Failed wraps are cached too, so they are not tried again.
            _cache[item] = element;
            if (element != null && IsOrdered() && !(item is ReferenceAtom2))
            {
                throw new System.ArgumentException(GetElementType().Name);
            }
            return element;
        }
    }
}
