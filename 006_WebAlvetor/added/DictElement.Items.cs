using WebAlvetor.IG.Atoms;

namespace WebAlvetor.IG.Elements
{
    internal sealed partial class DictElement<T>
    {
        private T GetElement(Atom item, string key)
        {
            if (item == null)
            {
                return null;
            }
            T element;
            _cache.TryGetValue(item, out element);
            if (element != null)
            {
                return element;
            }
            element = Create<T>(GetStorageMode(), item, GetDocument(), key);
            if (element == null && GetVisitor() != null)
            {
                GetVisitor().BeginKey(key);
                GetVisitor().ReportTypeMismatch(typeof(T).Name, null, item);
            }
            _cache[item] = element;
            return element;
        }
    }
}
