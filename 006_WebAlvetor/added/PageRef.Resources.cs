using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

// CollectAtoms: the set of resource atoms of that category reachable from this page.
internal partial class PageRef
{
    internal ISet<Atom> CollectAtoms(string category, bool includeAnnotations, bool includeFonts, bool includeXObjects, bool includeParent, ISet<int> visited)
    {
        ISet<Atom> atoms = new HashSet<Atom>();
        CollectEntries(ObjectId, category, includeAnnotations, includeFonts, includeXObjects, includeParent, visited ?? new HashSet<int>(), atoms, null);
        System.GC.KeepAlive(this);
        return atoms;
    }
}
