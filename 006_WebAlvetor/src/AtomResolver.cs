/*
 * Finds a named entry in one of several sub-dictionaries of an object's dictionary, and caches the
 * result. Lookup builds a key from the object id, the kind and the name, and checks the cache. On
 * a miss, ResolveAtom turns the kind into one of eight strings in ResourceKeys. It searches the
 * object and its chain of PageRef parents first. Then it searches the optional page reference b.
 * The found atom is paired with the object it resolves to. Misses are cached as null, so a failed
 * lookup is not retried until ClearCache runs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;

internal sealed partial class AtomResolver
{
    /// <summary>
    /// Indexed by the numeric value of LookupKind in ResolveAtom, so kinds must map to 0 through 7.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string[] ResourceKeys;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<CacheKey, AtomContextPair> cache = new Dictionary<CacheKey, AtomContextPair>();
    static AtomResolver()
    {
        ResourceKeys = new string[] {
            ManifestStrings.ResolveString(-42021927),
            ManifestStrings.ResolveString(-42065587),
            ManifestStrings.ResolveString(-42067327),
            ManifestStrings.ResolveString(-42064112),
            ManifestStrings.ResolveString(-42064151),
            ManifestStrings.ResolveString(-42072043),
            ManifestStrings.ResolveString(-42064256),
            ManifestStrings.ResolveString(-42030458) };
    }

    public AtomResolver()
    {
    }

    public void ClearCache()
    {
        cache.Clear();
    }

    public AtomContextPair Lookup(IndirectObject a, LookupKind b, string e)
    {
        return Lookup(a, null, b, e);
    }

    /// <summary>
    /// The cache key does not include b, so a later call for the same object, kind and name returns
    /// the first cached pair, whatever page reference it passes.
    /// </summary>
    public AtomContextPair Lookup(IndirectObject a, PageRef b, LookupKind e, string g)
    {
        var i = new CacheKey(a.ObjectId, e, g);
        AtomContextPair m = null;
        if (cache.TryGetValue(i, out m))
        {
            return m;
        }
        Atom p = ResolveAtom(a, b, e, g);
        m = p != null ? new AtomContextPair(p, a.ResolveObject(p)) : null;
        cache[i] = m;
        return m;
    }

    internal static Atom ResolveAtom(IndirectObject a, PageRef b, LookupKind e, string g)
    {
        // A kind whose value is 3 selects the fourth key. A value outside 0–7 throws
        // IndexOutOfRangeException.
        return ResolveAtom(a, b, ResourceKeys[(int)e], g);
    }

    internal static Atom ResolveAtom(IndirectObject a, PageRef b, string e, string g)
    {
        if (a == null)
        {
            return null;
        }
        Atom i = ResolveAtom(a, e, g);
        if (i != null)
        {
            return i;
        }
        // The second search is skipped when there is no page reference, or when it is the same
        // object already searched.
        if (b == null || b.ObjectId == a.ObjectId)
        {
            return null;
        }
        return ResolveAtom(b, e, g);
    }

    internal static Atom ResolveAtom(IndirectObject a, string b, string e)
    {
        IndirectObject g = a;
        // Holds the ids of parents already searched. The starting object is not added here, so the
        // check against g covers it.
        var v = new HashSet<int>();
        while (a != null)
        {
            // Follows three steps: the dictionary under a fixed key of the content, then its
            // sub-dictionary named b, then the entry named e.
            var i = a.ResolveAtom(Atom.GetChild(a.Content, ManifestStrings.ResolveString(-42045604))) as DictAtom;
            var m = a.ResolveAtom(Atom.GetChild(i, b)) as DictAtom;
            var p = Atom.GetChild(m, e);
            if (p != null)
            {
                // For the sub-dictionary that equals the sixth resource key, an inline dictionary
                // is stored as a new indirect object. The entry is then replaced by a reference to
                // it, and the result of SetChild is returned.
                if (b == ManifestStrings.ResolveString(-42072043) && p is DictAtom)
                {
                    int r = a.Document.AddObject(p.ToString());
                    var s = a.Document.IndirectObjectStore[r];
                    p = Atom.SetChild(m, e, new ReferenceAtom2(s));
                }
                return p;
            }
            // Only PageRef objects climb to a parent. Any other object ends the search after its
            // own dictionaries.
            if (!(a is PageRef))
            {
                break;
            }
            // A missing parent, or one that is not a PageRef, makes a null and ends the loop.
            a = a.ResolveObject(Atom.GetChild(a.Content, ManifestStrings.ResolveString(-42010631))) as PageRef;
            // Stops if the parent chain leads back to the starting object or to any parent already
            // searched.
            if (a == g || a != null && !v.Add(a.ObjectId))
            {
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Dictionary uses the overridden Equals(object) and GetHashCode, which both forward to the
    /// comparer methods below.
    /// </summary>
    private struct CacheKey : IEqualityComparer<CacheKey>
    {
        public readonly int Id;
        public readonly LookupKind Kind;
        public readonly string Name;

        public CacheKey(int a, LookupKind b, string e)
        {
            Id = a;
            Kind = b;
            Name = e;
        }

        public bool Equals(CacheKey a, CacheKey b)
        {
            return a.Id == b.Id && a.Kind == b.Kind && a.Name == b.Name;
        }

        public int GetHashCode(CacheKey a)
        {
            // With Id 1, Kind 0 and a name hash h: (392·23+0)·23+h = 207368+h. Overflow wraps in
            // the default unchecked context. A null Name throws NullReferenceException here.
            return ((391 + a.Id.GetHashCode()) * 23 + a.Kind.GetHashCode()) * 23 + a.Name.GetHashCode();
        }

        public override bool Equals(object a)
        {
            if (!(a is CacheKey))
            {
                return false;
            }
            return Equals(this, (CacheKey)a);
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }
    }
}
