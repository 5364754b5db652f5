/*
 * Resolves named resources in up to three levels. First comes an optional local level set by
 * ResolveParent, then the page level given at construction, then up to 100 ancestor page nodes
 * reached lazily through Parent. Each level reads a dictionary under a fixed resolved key in its
 * object's content, then a category subdictionary named by GetCategoryName, then the requested
 * name. The out ResourceName records where the hit came from.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed class NameResolver :
  ResourceResolver
{
  CacheLevel<IndirectObject> localLevel;
  CacheLevel<PageRef> pageLevel;
  PageNode[] pages;
  ResourceResolver.ResourceEntry[] entries;
  bool exhausted;
  public NameResolver(
    PageRef a) {
    pageLevel = new CacheLevel<PageRef>(a);
  }
  public override ResourceResolver ResolveParent(
    IndirectObject a,
    out ResourceResolver.SavedResolverState b) {
    // The saved state holds the current local level, so RestoreState can reinstate it after this
    // call replaces the level.
    b = new ResourceResolver.SavedResolverState(this, localLevel);
    if ((a == null)) {
      localLevel = null;
    } else {
      // An existing level is reused when its source is the same object, which keeps its loaded
      // dictionary.
      if (((localLevel == null) || (localLevel.GetSource() != a))) {
        localLevel = new CacheLevel<IndirectObject>(a);
      }
    }
    return this;
  }
  protected override void RestoreState(
    object a) {
    localLevel = ((CacheLevel<IndirectObject>) (a));
  }
  protected override IndirectObject ToResourceObject(
    ref WebAlvetor.IG.Atoms.Atom a) {
    return pageLevel.LookupAtom(ref a);
  }
  protected override WebAlvetor.IG.Atoms.Atom LookupResource(
    PdfResourceKind a,
    string b,
    out ResourceResolver.ResourceName e) {
    if ((localLevel != null)) {
      var c = localLevel.Lookup(a, b, out e, out var d);
      // d is true only when the local level has no resource dictionary at all. If it has one but
      // the name is missing, c is null and the page level and ancestors are never consulted.
      if (!((d))) {
        return c;
      }
    }
    // The ancestor search sees e as the page lookup left it, and overwrites it only on a hit.
    return pageLevel.Lookup(a, b, out e, out var _) ?? LookupInAncestors(a, b, ref e);
  }
  WebAlvetor.IG.Atoms.Atom LookupInAncestors(
    PdfResourceKind a,
    string b,
    ref ResourceResolver.ResourceName e) {
    // On the first call the arrays are allocated, with slot 0 seeded by the page's parent. A page
    // without a parent sets exhausted, so later calls return null at once.
    if ((entries == null)) {
      if (exhausted) {
        return null;
      }
      var f = pageLevel.GetSource().Parent;
      if ((f == null)) {
        exhausted = true;
        return null;
      }
      pages = new PageNode[100];
      pages[0] = f;
      entries = new ResourceResolver.ResourceEntry[100];
    }
    // Slots run from the nearest parent outward, so the nearest ancestor that defines the name
    // wins. Slot g's page is filled from the Parent of slot g-1 the first time it is needed.
    for (var g = 0; (g < 100); g++) {
      var h = entries[g].Target;
      if ((h == null)) {
        var i = pages[g];
        if ((i == null)) {
          if (exhausted) {
            return null;
          }
          i = pages[(g - 1)].Parent;
          if ((i == null)) {
            exhausted = true;
            return null;
          }
          pages[g] = i;
        }
        // Index 0 marks a slot whose dictionary has not been read yet. A node whose content is not
        // a DictAtom leaves Target null, so the loop moves on to the next ancestor.
        if (((((i.Content as DictAtom) != null) && ((entries[g].Index == 0)))))
        {
          var j = ((DictAtom) (i.Content))[ManifestStrings.ResolveString(-42045604)];
          // If the dictionary is an indirect object, its ObjectId names it; if it is inline, the
          // owning node's ObjectId plus the key label name it.
          var k = pageLevel.LookupAtom(ref j);
          if ((k != null)) {
            entries[g].Index = k.ObjectId;
          } else {
            entries[g].Index = i.ObjectId;
            entries[g].Label = ManifestStrings.ResolveString(-42045604);
          }
          h = entries[g].Target = (j as DictAtom);
        }
      }
      if ((h != null)) {
        var l = GetCategoryName(a);
        var m = h[l];
        var n = pageLevel.LookupAtom(ref m);
        var o = (m as DictAtom);
        if ((o != null)) {
          m = o[b];
          if ((m != null)) {
            // When the category subdictionary is an indirect object, its ObjectId alone identifies
            // the hit; otherwise the slot's Index and Label are combined with the category name.
            e = ((n != null) ? new ResourceResolver.ResourceName(n.ObjectId) : new ResourceResolver.ResourceName(entries[g].Index, entries[g].Label, l));
            return m;
          }
        }
      }
    }
    return null;
  }
  /// <summary>
  /// Wraps one source object and reads its resource dictionary at most once, guarded by loaded;
  /// entry caches where that dictionary was found.
  /// </summary>
  sealed class CacheLevel<T0> where T0 :
    IndirectObject
  {
    T0 source;
    ResourceResolver.ResourceEntry entry;
    bool loaded;
    public CacheLevel(
      T0 a) {
      source = a;
    }
    public T0 GetSource(
      ) {
      return source;
    }
    public IndirectObject LookupAtom(
      ref WebAlvetor.IG.Atoms.Atom a) {
      var b = source.Soup.FindObject(ref a, out var _);
      return b;
    }
    public WebAlvetor.IG.Atoms.Atom Lookup(
      PdfResourceKind a,
      string b,
      out ResourceResolver.ResourceName e,
      out bool g) {
      if ((entry.Target == null)) {
        if (!(loaded)) {
          loaded = true;
          if (((((source.Content as DictAtom) != null) && ((entry.Index == 0)))))
          {
            var h = ((DictAtom) (source.Content))[ManifestStrings.ResolveString(-42045604)];
            var i = LookupAtom(ref h);
            if ((i != null)) {
              entry.Index = i.ObjectId;
            } else {
              entry.Index = source.ObjectId;
              entry.Label = ManifestStrings.ResolveString(-42045604);
            }
            entry.Target = (h as DictAtom);
          }
        }
        if ((entry.Target == null)) {
          // No dictionary: g is set to true so the caller falls through to the next level, and e
          // describes the source with no category.
          e = new ResourceResolver.ResourceName(entry.Index, entry.Label, null);
          g = true;
          return null;
        }
      }
      g = false;
      var j = GetCategoryName(a);
      var k = entry.Target[j];
      var l = LookupAtom(ref k);
      var m = (k as DictAtom);
      if ((m != null)) {
        k = m[b];
        if ((k != null)) {
          e = ((l != null) ? new ResourceResolver.ResourceName(l.ObjectId) : new ResourceResolver.ResourceName(entry.Index, entry.Label, j));
          return k;
        }
      }
      // The dictionary exists but lacks the name or the category: g stays false and e carries a
      // null category.
      e = new ResourceResolver.ResourceName(entry.Index, entry.Label, null);
      return null;
    }
  }
}
