/// <summary>
/// Keeps a map from integer ids to link atoms stored under a key of the structure tree root, and a
/// map from ids to the pages, form fields, actions and other objects that carry those ids. Both
/// maps load lazily on first use through EnsureLoaded. AddLink and AddLinkTarget allocate the next
/// id, record the target atom, stamp the id onto the source's content and mark the index dirty.
/// Flush writes the atom map back as a new indirect object together with the id counter.
/// Materialize runs once, writing page references into the resolved link atoms.
/// </summary>
internal sealed class LinkIndex
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private StructureTree structureTree;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DictAtom linkDict;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Dictionary<int, WebAlvetor.IG.Atoms.Atom> atoms;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int nextId;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Dictionary<int, StructureTree.ContentTag> entries;

    /// <summary>
    /// Set once Materialize has run, after which it returns false.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool materialized;

    /// <summary>
    /// Set by each addition and cleared by Flush, which writes only while it is set.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal bool IsDirty;

    private LinkIndex() { }

    internal LinkIndex(StructureTree tree)
    {
        structureTree = tree;
        // If the key is absent or does not resolve to a DictAtom, linkDict is null.
        linkDict = tree.GetCatalog().ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(tree.GetStructTree().GetAtom(), ManifestStrings.ResolveString(-42032725))) as DictAtom ?? null!;
    }

    internal bool Materialize()
    {
        if (materialized)
        {
            return false;
        }

        EnsureLoaded();
        IndirectObject owner;
        int idx;
        ArrayAtom array;
        int uid;
        WebAlvetor.IG.Atoms.Atom elem;
        WebAlvetor.IG.Atoms.Atom me;
        int arrayCount;
        PageRef page;
        foreach (System.Collections.Generic.KeyValuePair<int, StructureTree.ContentTag> kv in entries)
        {
            uid = kv.Key;
            owner = kv.Value.owner;
            // For a page carrying the second key, every element of the array stored under its id
            // gets a reference to the page; a missing or non-array atom gives zero iterations.
            if (kv.Value.secondKey != null)
            {
                if (owner is PageRef)
                {
                    array = atoms.TryGetValue(uid, out WebAlvetor.IG.Atoms.Atom stored) ? structureTree.GetCatalog().ResolveAtom(stored) as ArrayAtom : null;
                    arrayCount = array != null ? array.Count : 0;
                    for (idx = 0; idx < arrayCount; idx++)
                    {
                        elem = structureTree.GetCatalog().ResolveAtom(array[idx]);
                        if (elem != null)
                        {
                            WebAlvetor.IG.Atoms.Atom.SetChild(elem, ManifestStrings.ResolveString(-42018473), new ReferenceAtom2(owner));
                        }
                    }
                }
            }
            else if (owner is Annotation2 annotation)
            {
                page = annotation.Page;
                me = structureTree.GetCatalog().ResolveAtom(atoms[uid]);
                if (me != null)
                {
                    WebAlvetor.IG.Atoms.Atom.SetChild(me, ManifestStrings.ResolveString(-42018473), new ReferenceAtom2(page));
                }
            }
        }
        materialized = true;
        return true;
    }

    public int AddLink(IndirectObject source, IndirectObject target, bool flush)
        => AddLinkCore(source, new ReferenceAtom2(target), isLink: true, flush);
    public int AddLinkTarget(IndirectObject source, ArrayAtom targets, bool flush)
        => AddLinkCore(source, targets, isLink: false, flush);
    /// <summary>
    /// With no targets no atom is stored, but an id is still allocated and stamped on the source.
    /// </summary>
    public int AddLinkTarget(IndirectObject source, bool flush)
        => AddLinkTarget(source, null!, flush);
    public int AddLink(IndirectObject source, bool flush)
        => AddLink(source, source, flush);

    int AddLinkCore(IndirectObject source, WebAlvetor.IG.Atoms.Atom target, bool isLink, bool flush)
    {
        EnsureLoaded();

        // Post-increment hands out the current counter: with nextId 7 the id is 7 and the counter
        // becomes 8.
        int id = nextId++;
        if (target != null)
        {
            atoms.Add(id, target);
        }
        // The id goes under one of two keys, depending on whether this is a link or a link target.
        WebAlvetor.IG.Atoms.Atom.SetChild(source.Content, isLink ? ManifestStrings.ResolveString(-42071022) : ManifestStrings.ResolveString(-42023236), new NumberAtom(id));
        entries[id] = new StructureTree.ContentTag(source, source);
        IsDirty = true;
        // Passing flush false lets several additions share one later Flush.
        if (flush)
        {
            Flush();
        }
        return id;
    }

    internal void Flush()
    {
        if (IsDirty)
        {
            IndirectObject built = AtomUtilities.BuildObject(atoms, structureTree.GetCatalog().ObjectSoup);
            WebAlvetor.IG.Atoms.Atom.SetChild(structureTree.GetStructTree().GetAtom(), ManifestStrings.ResolveString(-42032725), new ReferenceAtom2(built));
            // Ids without a stored atom leave no key behind, so the counter is saved too; ids 0 to
            // 4 with no atom for 4 reload as highest key 3, and the stored 5 keeps the next id at
            // 5.
            WebAlvetor.IG.Atoms.Atom.SetChild(structureTree.GetStructTree().GetAtom(), ManifestStrings.ResolveString(-42032759), new NumberAtom(nextId));
            IsDirty = false;
        }
    }

    void EnsureLoaded()
    {
        if (atoms != null)
        {
            return;
        }

        atoms = AtomUtilities.CollectAtoms(structureTree.GetCatalog(), linkDict);
        // Starting at -1 makes an empty map give a first id of 0.
        nextId = -1;
        foreach (System.Collections.Generic.KeyValuePair<int, WebAlvetor.IG.Atoms.Atom> kv in atoms)
        {
            nextId = System.Math.Max(nextId, kv.Key);
        }
        nextId++;
        if (structureTree.GetCatalog().ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(structureTree.GetStructTree().GetAtom(), ManifestStrings.ResolveString(-42032759))) is NumberAtom storedNext)
        {
            nextId = System.Math.Max(nextId, storedNext.IntValue);
        }
        entries = CollectEntries();
    }

    internal System.Collections.Generic.Dictionary<int, WebAlvetor.IG.Atoms.Atom> GetAtomMap()
    {
        EnsureLoaded();
        return atoms;
    }

    internal System.Collections.Generic.Dictionary<int, StructureTree.ContentTag> GetEntryMap()
    {
        EnsureLoaded();
        return entries;
    }

    System.Collections.Generic.Dictionary<int, StructureTree.ContentTag> CollectEntries()
    {
        System.Collections.Generic.Dictionary<int, StructureTree.ContentTag> result;
        // Deduplicates by ObjectId, so an object reached more than once is recorded once.
        System.Collections.Generic.HashSet<int> hash = new();
        result = new System.Collections.Generic.Dictionary<int, StructureTree.ContentTag>();
        foreach (PageRef page in structureTree.GetCatalog().Pages.CollectPages())
        {
            AddEntry(page, result, hash);
            foreach (Annotation2 field in page.GetFormFields())
            {
                AddEntry(field, result, hash);
                foreach (FormXObject layer in field.GetActions())
                {
                    AddEntry(layer, result, hash);
                }
            }
            // After each page's form fields and their actions, the objects found by collecting
            // atoms under a fixed key on the page are added.
            foreach (WebAlvetor.IG.Atoms.Atom atom in page.CollectAtoms(ManifestStrings.ResolveString(-42064151), true, true, true, true, null))
            {
                AddEntry(structureTree.GetCatalog().ResolveObject(atom), result, hash);
            }
        }

        return result;
    }

    bool AddEntry(IndirectObject obj, System.Collections.Generic.Dictionary<int, StructureTree.ContentTag> map, System.Collections.Generic.HashSet<int> seen)
    {
        if (obj == null)
        {
            return false;
        }
        if (seen.Contains(obj.ObjectId))
        {
            return true;
        }
        seen.Add(obj.ObjectId);

        StructureTree.ContentTag rec = new(obj, obj);
        // The first key wins over the second, and an object with neither is not recorded and
        // returns false; a later object with the same id overwrites the earlier entry.
        if (rec.firstKey != null)
        {
            map[rec.firstKey.IntValue] = rec;
        }
        else if (rec.secondKey != null)
        {
            map[rec.secondKey.IntValue] = rec;
        }
        else
        {
            return false;
        }
        return true;
    }
}
