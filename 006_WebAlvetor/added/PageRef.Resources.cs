using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

// Restored for the build: CollectAtoms(category, annotations, fonts, xobjects, parent, visited) -> the set of resource
// atoms of that category reachable from this page: IndirectObject.CollectEntries(objectNumber, key, includeAnnotations,
// includeFonts, includeXObjects, includeParent, visited, atoms, dictionary) fills exactly such a set (its `atoms`
// argument) from the same four flags and visited set, starting at an object number (FindOrCreateKey calls it with the
// owner's ObjectId). Callers pass null for visited when they keep none; CollectEntries needs a set to record visits.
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
