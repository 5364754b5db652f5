// DictElement's value reader, called by TryGetValue and the value enumerator as GetElement(atom, key) and
// declared nowhere: ArrayElement's item reader (the older copy's ArrayElement<T>.GetItem, 030_WebAlvetor)
// with the key in place of the index, over this class's storage-mode factory and its _cache (the two-way
// check is left out: which of DictElement's flags carries it is not shown).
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
                GetVisitor().__nc7f2f9e2456c529f880eaff1(key);
                GetVisitor().ReportTypeMismatch(typeof(T).Name, null, item);
            }
            _cache[item] = element;
            return element;
        }
    }
}
