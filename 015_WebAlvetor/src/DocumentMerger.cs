/*
 * Copies one page of a source document into a target document through a native call, then
 * optionally fixes up the copied annotations, applies an opacity and grafts the source's structure
 * onto the target. MergeElements is the entry point. It calls MergePage, which saves and restores
 * page state on both documents around InvokeNativeCopy and, when adjusting, CopyAnnotations and
 * the transform helpers. Afterwards it runs the opacity helpers and the structure-copy block. A
 * DisposableHandle carries forwardMap, reverseMap and seenIds across these steps, pairing source
 * object ids with their target copies. The structure block depends on those pairings already being
 * filled in, so it always runs after MergePage.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Holds no fields. All state lives in the two documents and the handle passed in.
/// </summary>
internal static class DocumentMerger
{
    /// <summary>
    /// Shortest overload: no structure copy, native flag off, no handle. The section out value is
    /// dropped.
    /// </summary>
    public static int MergeElements(Document3 target, Document3 source, int page, Rectangle2 rect, bool adjust, double? alpha)
    {
        return MergeElements(target, source, page, rect, adjust, false, alpha, false, null);
    }

    /// <summary>
    /// Forwards to the full overload and discards the resulting section.
    /// </summary>
    public static int MergeElements(Document3 target, Document3 source, int page, Rectangle2 rect, bool adjust, bool copyStructure, double? alpha, bool nativeFlag, DisposableHandle handle)
    {
        SectionElement section = null;
        return MergeElements(target, source, page, rect, adjust, copyStructure, alpha, nativeFlag, handle, out section);
    }

    /// <summary>
    /// Returns whatever the native copy returned. The later steps change the target but never this
    /// value. section stays null unless structure copying runs to the end.
    /// </summary>
    public static int MergeElements(Document3 target, Document3 source, int page, Rectangle2 rect, bool adjust, bool copyStructure, double? alpha, bool nativeFlag, DisposableHandle handle, out SectionElement section)
    {
        section = null;
        // alpha is on a 0–255 scale and null means leave opacity alone. For example, 128 becomes
        // 128/255 ≈ 0.502 below, while 255 skips the opacity work entirely.
        if (alpha != null && (alpha < 0.0 || alpha > 255.0)) throw new ArgumentOutOfRangeException(StringTable.adwg(1990471148));
        // When structure copying is asked for without a handle, one is created over the target.
        // The lambda hands it target.ajpk when needed.
        if (copyStructure && handle == null) handle = new DisposableHandle(target, () => target.ajpk);
        // seenIds is cleared so the structure step only sees ids recorded during this merge, not
        // ones left over from earlier calls with the same handle.
        if (copyStructure) { handle.nmm(); handle.seenIds.Clear(); }
        // The list exists only when adjusting. MergePage fills it with the target ids of copied
        // annotations, and those later receive the same opacity state as the page.
        List<int> changed = adjust ? new List<int>() : null;
        int result = MergePage(target, source, page, rect, adjust, nativeFlag, changed, handle);
        if (copyStructure) handle.nmm();
        if (alpha != null && alpha.Value < 255.0)
        {
            try
            {
                string op;
                int stateId;
                // The op name and state id produced for the page are reused for every changed
                // annotation, so all of them share one state object.
                ApplyPageOpacity(target, alpha.Value / 255.0, out op, out stateId);
                if (changed != null) foreach (int objectId in changed) ApplyOpacityToObject(target, objectId, op, stateId);
            }
            catch (Exception ex)
            {
                // Any failure while applying opacity is rethrown as an IGException with the
                // original exception as its cause.
                throw IGException.Create(StringTable.adwg(1990471159), ex);
            }
        }
        if (copyStructure && handle != null)
        {
            var sourceRange = new SelectionRange(source);
            // A source with no agxf structure root leaves nothing to graft, so the copy result is
            // returned with section still null.
            if (sourceRange.agxf() == null) return result;
            // Points the source at the merged page before entries are built from the recorded ids.
            source.anse = page;
            var entries = new List<SelectionRange.SelectionEntry>();
            // Each id recorded by this merge is resolved in the source. Missing objects are
            // skipped, and an entry is kept only when ahad() accepts it.
            foreach (long seenId in handle.seenIds)
            {
                var context = source.ansl[(int)seenId];
                if (context == null) continue;
                var entry = new SelectionRange.SelectionEntry(context, context, sourceRange.agxh());
                if (entry.ahad()) entries.Add(entry);
            }
            // No structured content among the copied objects means no section is created.
            if (entries.Count <= 0) return result;

            var targetRange = new SelectionRange(target);
            targetRange.agxi();
            var targetCatalog = new FormElement(target.ansl.amzx);
            var sourceCatalog = new FormElement(source.ansl.amzx);
            var contexts = new HashSet<ParseContext>();
            foreach (var entry in entries)
                foreach (var context in entry.ahag())
                    contexts.Add(context);
            // Reduces the gathered contexts to the fewest ancestors that cover them, so whole
            // subtrees are copied once instead of leaf by leaf.
            var portions = CollapseToAncestors(contexts);
            // The builder copies source objects. amwa ties several keys to target objects (page,
            // ansb, the target structure root), and amwb is seeded with pairings already known.
            var builder = new GroupBuilder(source.ansl);
            builder.amwa[StringTable.adwg(1990477945)] = target.anrm;
            builder.amwa[StringTable.adwg(1990499663)] = target.anrm;
            builder.amwa[StringTable.adwg(1990498081)] = target.ansb;
            builder.amwa[StringTable.adwg(1990496421)] = targetRange.agxf().algq().amud;
            foreach (var pair in handle.forwardMap)
                builder.amwb[(int)pair.Key] = pair.Key == source.anrm ? target.anrm : (int)pair.Value;
            // The filter returns true for a candidate already in forwardMap, or for one particular
            // key when the dictionary holding it lacks another particular key.
            Func<ParseContext, AtomDictionary, string, bool> filter = (candidate, dictionary, key) =>
                handle.forwardMap.ContainsKey(candidate.amud) || key == StringTable.adwg(1990499619) && !dictionary.abyw(StringTable.adwg(1990499519));
            foreach (var portion in portions) builder.pgr(portion, filter);
            var formList = sourceCatalog.xln().fom();
            int formId = 0;
            if (formList != null)
            {
                // When the form list has no algq, an id is obtained from the source by passing the
                // text of algo(). Otherwise that object's existing id is reused.
                formId = formList.algq() == null ? source.__n371444ea244a82b1ad2c9efe(formList.algo().ToString()) : formList.algq().amud;
                builder.pgr(source.ansl[formId]);
            }
            // pgu writes the copies into the target. After this, amwb maps every copied source id
            // to its target id.
            builder.pgu(target.ansl);
            foreach (var pair in builder.amwb)
            {
                // The source page pairing was forced to the target page above, so it is left out
                // of the handle's maps.
                if (pair.Key != source.anrm)
                {
                    handle.forwardMap[pair.Key] = pair.Value;
                    handle.reverseMap[pair.Value] = pair.Key;
                }
            }

            SectionElement parent;
            int index;
            // The insertion point is computed before any structure edits, so it reflects the
            // target as it was before this merge.
            FindInsertionPoint(target, targetRange, out parent, out index);
            var structure = targetRange.agxh();
            foreach (var entry in entries)
            {
                // Every entry's agzi must have a forward mapping, otherwise the dictionary lookup
                // throws.
                var destination = target.ansl[(int)handle.forwardMap[entry.agzi.amud]];
                // An entry with agzk is linked to its single mapped content object through zgg. An
                // entry without it is linked to a list of references to all its mapped contexts
                // through zgh.
                if (entry.agzk != null)
                {
                    // An entry that has agzk but no ahah object cannot be linked, and the thrown
                    // message embeds the agzk value.
                    if (entry.ahah() == null)
                        throw new Exception($"{StringTable.adwg(1990470682)}{entry.agzk}{StringTable.adwg(1990470719)}");
                    var content = target.ansl[(int)handle.forwardMap[entry.ahah().amud]];
                    structure.zgg(destination, content, false);
                }
                else
                {
                    var references = new AtomList();
                    foreach (var context in entry.ahag())
                    {
                        var reference = new ReferenceAtom();
                        reference.ObjectNumber = (int)handle.forwardMap[context.amud];
                        references.jym(reference);
                    }
                    structure.zgh(destination, references, false);
                }
            }
            // zgj runs once, after every entry has been linked.
            structure.zgj();

            // The new group wraps one child section per collapsed portion, in portion order, and
            // is then inserted into the parent found earlier.
            var group = new SectionElement(targetCatalog, default(InitMode));
            group.SetName(StringTable.adwg(1990482863));
            group.SetCaption(StringTable.adwg(1990470741));
            group.fdn(new ArrayElement<Element>(group, default(InitMode)));
            foreach (var portion in portions)
            {
                var child = new SectionElement(target.ansl[(int)handle.forwardMap[portion.amud]]);
                group.fdm().Add(child);
                // Each child gets its back link set to the group through fdh.
                child.fdh(group);
            }
            // Insert at index keeps the group directly after the last structured content found in
            // the target, or at the end of parent's children.
            parent.fdm().Insert(index, group);
            group.fdh(parent);

            var sections = new List<SectionElement>();
            // Collects every SectionElement the visitor reaches under the group, so their children
            // can be rewired below.
            ElementExtensions.VisitElements(group, visited =>
            {
                if (visited is SectionElement found) sections.Add(found);
                return false;
            }, null);
            // The target copy of the source page is cast to FormXObject, so the source page id
            // must be present in forwardMap here.
            var formXObject = new PageElement2((FormXObject)target.ansl[(int)handle.forwardMap[source.anrm]]);
            var pageElement = new PageElement((Page2)target.ansl[target.anrm]);
            foreach (var sectionElement in sections)
            {
                bool linked = false;
                // Children that have algu are replaced in place by a NamedElement whose limit
                // comes from algu's integer value and which points at the form object. Only the
                // first such replacement in a section also calls fdl with the target page.
                for (int i = 0; i < sectionElement.fdm().Count; i++)
                {
                    var element = sectionElement.fdm()[i];
                    if (element.algu() != null)
                    {
                        var link = new NamedElement(sectionElement, default(InitMode));
                        link.SetName(StringTable.adwg(1990482217));
                        link.SetLimit(element.algu().IntegerValue);
                        link.ajvu(formXObject);
                        sectionElement.fdm()[i] = link;
                        if (!linked)
                        {
                            sectionElement.fdl(pageElement);
                            linked = true;
                        }
                    }
                    else if (element is NamedElement namedElement && namedElement.ajvt() == null)
                    {
                        // Named elements that have no ajvt yet are pointed at the same form
                        // object.
                        namedElement.ajvu(formXObject);
                    }
                }
            }

            // Copies name entries from the source structure root into the target's, creating the
            // target dictionary when it is absent.
            var sourceNames = sourceCatalog.algq().nxd(Atom.albi(sourceRange.agxf().algq().amuj, StringTable.adwg(1990471871))) as AtomDictionary;
            if (sourceNames != null)
            {
                var targetNames = targetCatalog.algq().nxd(Atom.albi(targetRange.agxf().algq().amuj, StringTable.adwg(1990471871))) as AtomDictionary;
                if (targetNames == null)
                    targetNames = (AtomDictionary)Atom.albk(targetRange.agxf().algq().amuj, StringTable.adwg(1990471871), new AtomDictionary());
                using (var enumerator = sourceNames.abzd())
                {
                    while (enumerator.MoveNext())
                    {
                        var item = enumerator.Current;
                        // This skips keys the target dictionary already holds before copying the
                        // resolved name.
                        if (targetNames.abyw(item.Key)) continue;
                        // Entries whose value does not resolve to a NameAtom are skipped. The rest
                        // are copied through albn.
                        var name = sourceCatalog.algq().nxd(item.Value) as NameAtom;
                        if (name != null) Atom.albk(targetNames, item.Key, name.albn());
                    }
                }
            }

            // formId is nonzero only when the source had a form list. If the target has none, the
            // copied form is attached directly. Otherwise only keys the target lacks are added
            // from a PageTree built over the copy.
            if (formId != 0)
            {
                var form = target.ansl[(int)handle.forwardMap[formId]];
                if (targetCatalog.xln().fom() == null)
                    targetCatalog.xln().fon(new DictElement<ArrayElement<AnnotationElement4>>(form));
                else
                {
                    var tree = new PageTree(targetCatalog, default(InitMode));
                    tree.fon(new DictElement<ArrayElement<AnnotationElement4>>(form));
                    var added = tree.fom();
                    var existingForms = targetCatalog.xln().fom();
                    using (var enumerator = added.ales())
                    {
                        while (enumerator.MoveNext())
                        {
                            var item = enumerator.Current;
                            if (!existingForms.algr().abyw(item.Key))
                                existingForms[item.Key] = new ArrayElement<AnnotationElement4>(item.Value.algo().albn(), form);
                        }
                    }
                }
            }

            // Sections under the group are indexed by summary. When two share a summary, the later
            // one visited wins the dictionary slot.
            if (sourceCatalog.xln().foe() != null)
            {
                var namedSections = new Dictionary<string, SectionElement>();
                ElementExtensions.VisitElements(group, visited =>
                {
                    if (visited is SectionElement found && !string.IsNullOrEmpty(found.GetSummary()))
                        namedSections[found.GetSummary()] = found;
                    return false;
                }, null);
                if (namedSections.Count > 0)
                {
                    // A target without the collection gets a new one holding an empty array before
                    // names are added.
                    if (targetCatalog.xln().foe() == null)
                    {
                        targetCatalog.xln().fof(new ElementCollection2<SectionElement>(group, default(InitMode)));
                        targetCatalog.xln().foe().jgt(new ArrayElement<Element>(group, default(InitMode)));
                    }
                    new ElementNameTree<SectionElement>(sourceCatalog.xln().foe());
                    var nameTree = new ElementNameTree<SectionElement>(targetCatalog.xln().foe());
                    // Names the target tree already holds keep their existing section.
                    foreach (var pair in namedSections)
                        if (!nameTree.ContainsKey(pair.Key)) nameTree[pair.Key] = pair.Value;
                }
            }
            // section is assigned only on this path, after every structure step has succeeded.
            section = group;
        }
        return result;
    }

    /// <summary>
    /// The default position is the end of range.agxf()'s children. Pages from document.anse down to
    /// 1 are then searched for the last collapsed portion that sits inside its parent, and
    /// insertion goes right after it. For example, if that portion is at position 2, index becomes
    /// 3.
    /// </summary>
    public static void FindInsertionPoint(Document3 document, SelectionRange range, out SectionElement parent, out int index)
    {
        parent = range.agxf();
        // Creating an empty child array guarantees Count is valid for the default index.
        if (parent.fdm() == null)
            parent.fdn(new ArrayElement<Element>(parent, default(InitMode)));
        index = range.agxf().fdm().Count;
        // anrm is saved here and restored in finally, because the loop changes the current page
        // while it searches.
        var savedPage = document.anrm;
        try
        {
            // Iterate backwards over the pages to find the last structured content.
            for (int pageNumber = document.anse; pageNumber > 0; pageNumber--)
            {
                document.anse = pageNumber;
                var page = (Page2)document.ansl[document.anrm];
                var entry = new SelectionRange.SelectionEntry(page, page, range.agxh());
                // Pages that yield no accepted entry, or whose contexts collapse to nothing, are
                // passed over and the search moves to the previous page.
                if (entry.ahad())
                {
                    var contexts = new HashSet<ParseContext>();
                    foreach (var context in entry.ahag())
                        contexts.Add(context);
                    var portions = CollapseToAncestors(contexts);
                    if (portions.Count != 0)
                    {
                        var last = new SectionElement(portions[portions.Count - 1]);
                        // The last portion only counts if it has a parent and is actually found
                        // among that parent's children. Otherwise the search continues.
                        if (last.fdg() != null && last.fdg().algq() is var reference && reference != null)
                        {
                            var container = new SectionElement(reference);
                            var position = container.fdm().IndexOf(last);
                            if (position >= 0)
                            {
                                parent = container;
                                index = position + 1;
                                break;
                            }
                        }
                    }
                }
            }

            // When the chosen parent has a given name and agxl returns candidates, the last
            // candidate replaces it, and insertion goes at the end of that candidate's children.
            if (parent.GetName() == StringTable.adwg(1990496421) && range.agxl(StringTable.adwg(1990472954)) is var candidates && candidates.Count > 0)
            {
                parent = candidates[candidates.Count - 1];
                if (parent.fdm() == null)
                    parent.fdn(new ArrayElement<Element>(parent, default(InitMode)));
                index = parent.fdm().Count;
            }
        }
        finally
        {
            document.anrm = savedPage;
        }
    }

    /// <summary>
    /// Each pass works over a snapshot of the set. When a parent's children are all present, they
    /// are replaced by the parent and a new pass starts, until a pass changes nothing. For example,
    /// if parent P has children A and B and the set is {A, B}, the set becomes {P}.
    /// </summary>
    private static List<ParseContext> CollapseToAncestors(HashSet<ParseContext> remaining)
    {
        ParseContext current = null;
        var collapsed = true;
        while (collapsed)
        {
            collapsed = false;
            ParseContext first = null;
            var snapshot = new List<ParseContext>(remaining);
            for (var i = 0; i < snapshot.Count; i++)
            {
                current = snapshot[i];
                if (first == null)
                    first = current;
                else if (ReferenceEquals(first, current)) throw new Exception(StringTable.adwg(1990470757));
                var element = new SectionElement(snapshot[i]);
                // Sections with one particular caption are dropped from the set rather than
                // collapsed.
                if (element.GetCaption() == StringTable.adwg(1990470810))
                    remaining.Remove(element.algq());
                // Replace a parent whose children are all present by the parent itself
                else if (element.fdg() != null)
                {
                    var parent = element.fdg() as SectionElement;
                    // Only parents that have a parent of their own and a child array are
                    // candidates, so a top-level section is never substituted in.
                    if (parent != null && parent.fdg() != null && parent.fdm() != null)
                    {
                        var allPresent = true;
                        foreach (var child in parent.fdm())
                        {
                            // Children without an algq are ignored, so they do not block a
                            // collapse.
                            allPresent = child.algq() == null || remaining.Contains(child.algq());
                            if (!allPresent) break;
                        }
                        if (allPresent)
                        {
                            foreach (var child in parent.fdm())
                                remaining.Remove(child.algq());
                            remaining.Add(parent.algq());
                            collapsed = true;
                            // Breaking restarts from a fresh snapshot, because the set was just
                            // changed.
                            break;
                        }
                    }
                }
            }
        }

        var results = new List<ParseContext>();
        // Starting from the last item examined, the walk climbs ancestors until one subtree
        // contains every remaining item, or until the top is reached. Results are returned in
        // visit order rather than set order. An empty set returns an empty list.
        if (remaining.Count > 0)
        {
            Func<Element, bool> collect = visited =>
            {
                if (visited is SectionElement && remaining.Contains(visited.algq()))
                    results.Add(visited.algq());
                return false;
            };
            // The loop stops at the break before fdg() would be null, so the step expression never
            // dereferences a missing parent.
            for (var ancestor = new SectionElement(current); ancestor != null; ancestor = new SectionElement(ancestor.fdg().algq()))
            {
                results.Clear();
                ElementExtensions.VisitElements(ancestor, collect, null);
                if (results.Count == remaining.Count || ancestor.fdg() == null)
                    break;
            }
        }
        return results;
    }

    /// <summary>
    /// streams.Length - ansc selects the stream, so an ansc of 1 picks the last one. The text
    /// between two markers becomes the fragment. If the start marker is missing, IndexOf returns -1
    /// and the second IndexOf throws, which MergeElements wraps.
    /// </summary>
    private static void ApplyPageOpacity(Document3 document, double opacity, out string op, out int stateId)
    {
        var streams = ((Page2)document.ansl[document.anrm]).GetContentStreams();
        var stream = streams[streams.Length - document.ansc];
        stream.qkn();
        var content = stream.qkg();
        var start = content.IndexOf(StringTable.adwg(1990521788));
        var end = content.IndexOf(StringTable.adwg(1990514570), start);
        var fragment = content.Substring(start, end - start);
        // An object id is looked up on the current page under a path built from the fragment. That
        // object receives the transparency entries.
        var objectId = document.__n476064b9206420a88e5e5667(document.anrm, StringTable.adwg(1990470825) + fragment + StringTable.adwg(1990498540));
        GetOpacityState(document, opacity, document.anrm, out op, out stateId);
        SetTransparencyEntries(document, objectId);
        // Every occurrence of the fragment is replaced by the formatted text that places the op
        // name with it, and the result is written back to the stream.
        content = content.Replace(fragment, string.Format(StringTable.adwg(1990470860), op, fragment));
        stream.qkh(content);
    }

    /// <summary>
    /// The op name is a prefix plus the formatted opacity, so an opacity of 0.5 always yields the
    /// same name. A lookup result of 0 means no state exists under that path yet. A new one is then
    /// created from the value, written twice, and stored, so later calls reuse it.
    /// </summary>
    private static void GetOpacityState(Document3 document, double opacity, int objectId, out string op, out int stateId)
    {
        var value = AtomValue.FormatNumber(opacity);
        op = StringTable.adwg(1990470878) + value;
        var path = StringTable.adwg(1990470883) + op + StringTable.adwg(1990498540);
        stateId = document.__n476064b9206420a88e5e5667(objectId, path);
        if (stateId == 0)
        {
            stateId = document.__n371444ea244a82b1ad2c9efe(string.Format(StringTable.adwg(1990468358), value, value));
            document.__n039cc3082ed3eba64d31e107(objectId, path, stateId);
        }
    }

    /// <summary>
    /// Writes three fixed entries on the given object. It is used for both the page object and each
    /// annotation stream.
    /// </summary>
    private static void SetTransparencyEntries(Document3 document, int objectId)
    {
        document.__n039cc3082ed3eba64d31e107(objectId, StringTable.adwg(1990468395), StringTable.adwg(1990468421));
        document.__n039cc3082ed3eba64d31e107(objectId, StringTable.adwg(1990468426), StringTable.adwg(1990468441));
        document.__n039cc3082ed3eba64d31e107(objectId, StringTable.adwg(1990468469), StringTable.adwg(1990468485));
    }

    /// <summary>
    /// Streams are searched one level deep in the object's dictionary. Each key is tried as a
    /// stream, and otherwise as a dictionary whose keys are tried as streams. Objects without the
    /// dictionary are left untouched.
    /// </summary>
    private static void ApplyOpacityToObject(Document3 document, int objectId, string op, int stateId)
    {
        var context = document.ansl[objectId];
        if (context == null)
            return;
        var resources = context.nxd(Atom.albi(document.ansl[objectId].amuj, StringTable.adwg(1990499694))) as AtomDictionary;
        if (resources == null)
            return;
        foreach (var key in resources.abza())
        {
            var stream = context.nxf(key) as ContentStream;
            if (stream != null)
            {
                ApplyOpacityToStream(document, stream, op, stateId);
                continue;
            }
            if (context.nxd(key) is AtomDictionary inner)
                foreach (var innerKey in inner.abza())
                {
                    stream = context.nxf(innerKey) as ContentStream;
                    if (stream != null)
                        ApplyOpacityToStream(document, stream, op, stateId);
                }
        }
    }

    /// <summary>
    /// Registers the shared state under the op path on the stream and prepends the op and a
    /// separator to its content. Exceptions are swallowed, so a stream that cannot be handled does
    /// not stop the others.
    /// </summary>
    private static void ApplyOpacityToStream(Document3 document, ContentStream stream, string op, int stateId)
    {
        try
        {
            stream.qkn();
            document.__n039cc3082ed3eba64d31e107(stream.amud, StringTable.adwg(1990470883) + op + StringTable.adwg(1990498540), stateId);
            SetTransparencyEntries(document, stream.amud);
            stream.qkh(op + StringTable.adwg(1990468502) + stream.qkg());
        }
        catch
        {
        }
    }

    /// <summary>
    /// The current page and the ansi and ansh settings of both documents are captured first and
    /// restored in finally, even when the page check or the copy throws.
    /// </summary>
    private static int MergePage(Document3 target, Document3 source, int page, Rectangle2 rect, bool adjust, bool nativeFlag, List<int> changed, DisposableHandle handle)
    {
        var sourcePage = source.anrm;
        var sourceFlag = source.ansi;
        var sourceSpec = source.ansh;
        var targetFlag = target.ansi;
        var targetSpec = target.ansh;

        try
        {
            // Valid pages run from 1 to ansf inclusive.
            if (page < 1 || page > source.ansf) throw new ArgumentOutOfRangeException(StringTable.adwg(1990468506));

            source.anse = page;
            // Both documents' flags and specs are cleared for the duration of the copy, and the
            // saved values come back in finally.
            source.ansi = target.ansi = false;
            source.ansh = target.ansh = default(PointSpec);

            AffineMatrix transform = null;
            if (adjust)
            {
                // The transform maps rect, or the source's own anrv area when rect is null, onto
                // target.anru, and is then combined with target.anry.
                transform = new AffineMatrix(rect == null ? new Rectangle2(source.anrv.amzj) : rect, target.anru);
                transform.__ncd521ab1befb9e27aee067d3(target.anry);
            }

            source.anrm = sourcePage;
            var result = InvokeNativeCopy(target, source, page, rect, nativeFlag, handle);

            if (adjust)
            {
                if (changed == null)
                    changed = new List<int>();

                // Runs after the native copy because it links copied annotations onto target.anrm,
                // the page that copy produced.
                var hasFields = CopyAnnotations(source, page, target, changed, handle);

                // Tiny transforms are skipped entirely. Default appearance text is only rescaled
                // when at least one field was copied.
                if (!IsNegligibleTransform(transform, source.anrv))
                {
                    TransformAnnotations(target, changed, transform);
                    if (hasFields) ScaleDefaultAppearance(target, changed, transform);
                }
            }

            return result;
        }
        finally
        {
            source.anrm = sourcePage;
            source.ansi = sourceFlag;
            source.ansh = sourceSpec;
            target.ansi = targetFlag;
            target.ansh = targetSpec;
        }
    }

    public static int InvokeNativeCopy(Document3 target, Document3 source, int page, Rectangle2 rect, bool nativeFlag, DisposableHandle handle)
    {
        // A null handle passes IntPtr.Zero, and a null rect passes default options.
        var result = target.ajpk.amgq(source.ajpk, page, rect != null ? rect.vlr : default(NativeOptions), nativeFlag, handle == null ? IntPtr.Zero : handle.GetHandle());
        // GC.KeepAlive keeps the managed wrappers reachable until the native call has returned, so
        // their finalizers cannot release native state while it is still in use.
        GC.KeepAlive(target);
        GC.KeepAlive(source);
        GC.KeepAlive(rect);
        GC.KeepAlive(handle);
        return result;
    }

    /// <summary>
    /// Copies the page's annotations, and the shared resources when the source has fields, in one
    /// builder pass. Each copied annotation id is recorded on the target page and added to changed.
    /// Only fields reached while copying the annotations are added to the target's ansb. It returns
    /// whether any field was used.
    /// </summary>
    private static bool CopyAnnotations(Document3 source, int page, Document3 target, List<int> changed, DisposableHandle handle)
    {
        var fieldCount = source.ansp.amog.Count;

        // Maps a field's object id to its position, so copied objects can be matched to field
        // slots.
        var indexById = new SortedDictionary<int, int>();
        var fieldIds = new int[fieldCount];
        var usedFields = new bool[fieldCount];

        for (var i = 0; i < fieldCount; i++)
        {
            var field = source.ansp.amog[i];
            if (field == null) continue;
            indexById[field.amud] = i;
            fieldIds[i] = field.amud;
        }

        var annotations = source.ansl.amzx.Pages.ahsu(page).GetAnnotations();

        var builder = new GroupBuilder(source.ansl);
        builder.amwa[StringTable.adwg(1990499663)] = target.anrm;
        builder.amwa[StringTable.adwg(1990498081)] = target.ansb;
        var resources = fieldCount > 0 ? GetSharedResources(source) : null;
        builder.pgr(resources);

        foreach (var annotation in annotations)
            if (annotation != null)
            {
                // After each annotation is added, amwc is checked for field ids. For example, with
                // fields 12 and 15, copying an annotation that pulls in object 15 marks only slot
                // 1.
                builder.pgr(annotation);
                foreach (var context in builder.amwc)
                    if (indexById.TryGetValue(context.amud, out int fieldIndex))
                        usedFields[fieldIndex] = true;
            }

        // pgu must run before amwb is read, because that is when the copies exist in the target.
        builder.pgu(target.ansl);
        foreach (var annotation in annotations)
            if (annotation != null)
            {
                var copiedId = builder.amwb[annotation.amud];
                target.__n039cc3082ed3eba64d31e107(target.anrm, StringTable.adwg(1990468525), copiedId);
                changed.Add(copiedId);
            }

        var anyUsed = false;
        for (var i = 0; i < fieldCount; i++)
        {
            if (!usedFields[i]) continue;
            var copiedField = builder.amwb[fieldIds[i]];
            target.__n039cc3082ed3eba64d31e107(target.ansb, StringTable.adwg(1990468538), copiedField);
            anyUsed = true;
        }

        // Resource entries are merged category by category, and only for keys the target category
        // lacks. Each added entry is a new reference that points at the copied object when the
        // builder copied it.
        if (anyUsed && resources != null)
        {
            var catalog = target.ansl.amzx;
            var form = catalog.nxd(Atom.albi(catalog.amuj, StringTable.adwg(1990496339))) as AtomDictionary;
            var targetResources = catalog.nxd(Atom.albi(form, StringTable.adwg(1990487499))) as AtomDictionary ?? Atom.albk(form, StringTable.adwg(1990487499), new AtomDictionary()) as AtomDictionary;
            using (var categories = resources.abzd())
            {
                while (categories.MoveNext())
                {
                    var category = categories.Current;
                    if (!(category.Value is AtomDictionary sourceCategory)) continue;

                    var targetCategory = catalog.nxd(Atom.albi(targetResources, category.Key)) as AtomDictionary ?? Atom.albk(targetResources, category.Key, new AtomDictionary()) as AtomDictionary;
                    using (var items = sourceCategory.abzd())
                    {
                        while (items.MoveNext())
                        {
                            var item = items.Current;
                            if (targetCategory.abyw(item.Key)) continue;

                            if (!(item.Value is ReferenceAtom sourceReference)) continue;

                            var copiedReference = new ReferenceAtom();
                            targetCategory.Add(item.Key, copiedReference);
                            if (builder.amwb.TryGetValue(sourceReference.ObjectNumber, out int copiedNumber))
                                copiedReference.ObjectNumber = copiedNumber;
                        }
                    }
                }
            }
        }

        // With a handle, every pairing the builder made is recorded in both directions and marked
        // as seen. The structure step in MergeElements depends on this.
        if (handle != null)
        {
            foreach (var pair in builder.amwb)
            {
                handle.forwardMap[pair.Key] = pair.Value;
                handle.reverseMap[pair.Value] = pair.Key;
                handle.seenIds.Add(pair.Key);
            }
        }
        return anyUsed;
    }

    /// <summary>
    /// Returns null when the catalog, its form dictionary or the resource dictionary inside it is
    /// absent.
    /// </summary>
    private static AtomDictionary GetSharedResources(Document3 document)
    {
        var catalog = document.ansl.amzx;
        var form = catalog != null ? catalog.nxd(Atom.albi(catalog.amuj, StringTable.adwg(1990496339))) as AtomDictionary : null;
        return form != null ? catalog.nxd(Atom.albi(form, StringTable.adwg(1990487499))) as AtomDictionary : null;
    }

    /// <summary>
    /// The two point arrays come from the same rectangle, and only the second is transformed. Any
    /// corner that moves by √0.5 ≈ 0.707 or more along either axis makes the transform significant.
    /// A shift of 0.5 is ignored, while a shift of 1 is not.
    /// </summary>
    private static bool IsNegligibleTransform(AffineMatrix transform, Rectangle2 rect)
    {
        var original = rect.__n497c0144cd37b07cac7a6863();
        var transformed = rect.__n497c0144cd37b07cac7a6863();
        transform.__n45482e8e34ff0013f938d65a(transformed);
        var threshold = Math.Sqrt(0.5);

        var count = Math.Min(original.Length, transformed.Length);
        for (var i = 0; i < count; i++)
        {
            if (Math.Abs(original[i].X - transformed[i].X) >= threshold) return false;
            if (Math.Abs(original[i].Y - transformed[i].Y) >= threshold) return false;
        }

        return true;
    }

    private static void TransformAnnotations(Document3 document, List<int> ids, AffineMatrix transform)
    {
        _ = document.ansl[document.anrm];

        var scale = GetAverageScale(transform);
        // Scale-dependent entries are touched only when the average scale differs from 1; a
        // matrix with no scale, rotation or translation returns early.
        var scaled = !MathHelper.aejj(scale);
        var rotated = transform.zcf();
        // Elements 4 and 5 are the translation terms, so a pure translation still falls through
        // and moves the annotations.
        if (!scaled && !rotated && transform.anbs[4] == 0.0 && transform.anbs[5] == 0.0) return;

        foreach (var id in ids)
        {
            if (!(document.ansl[id] is Annotation3 annotation)) continue;

            TransformRect(annotation, StringTable.adwg(1990502044), transform);

            var borderStyle = Atom.albi(annotation.amuj, StringTable.adwg(1990497665));
            var border = Atom.albi(annotation.amuj, StringTable.adwg(1990499704));
            // When an annotation has neither border entry, a default border is added from fixed
            // text so the border scaling below has values to work on.
            if (borderStyle == null && border == null)
                Atom.albk(annotation.amuj, StringTable.adwg(1990499704), Atom.alaz(StringTable.adwg(1990468569)));

            ScaleBorder(annotation, StringTable.adwg(1990499704), transform);

            // A border style with no numeric width gets a fixed default width before it is scaled.
            if (borderStyle != null && !(annotation.nxd(Atom.albi(borderStyle, StringTable.adwg(1990524254))) is AtomValue))
                Atom.albk(borderStyle, StringTable.adwg(1990524254), Atom.alaz(StringTable.adwg(1990500549)));

            if (scaled)
                ScaleNumber(annotation, StringTable.adwg(1990497665), StringTable.adwg(1990524254), scale);
            if (scaled)
                ScaleNumbers(annotation, StringTable.adwg(1990497665), StringTable.adwg(1990524254), scale);

            TransformPoints(annotation, StringTable.adwg(1990477857), transform);
            TransformPoints(annotation, StringTable.adwg(1990481903), transform);
            TransformPointLists(annotation, StringTable.adwg(1990478715), transform);
            TransformPoints(annotation, StringTable.adwg(1990515611), transform);

            if (scaled)
                ScaleNumber(annotation, StringTable.adwg(1990478263), scale);
            if (scaled)
                ScaleNumber(annotation, StringTable.adwg(1990478273), scale);
            if (scaled)
                ScaleNumber(annotation, StringTable.adwg(1990478301), scale);

            if (scaled)
                ScaleNumbers(annotation, StringTable.adwg(1990496568), scale);

            TransformPoints(annotation, StringTable.adwg(1990477091), transform);

            // The matrix stored in the appearance dictionary is replaced by a fixed value.
            var appearance = Atom.albi(annotation.amuj, StringTable.adwg(1990482829));
            if (appearance != null)
            {
                var matrixAtom = Atom.albi(appearance, StringTable.adwg(1990517117));
                var matrix = new AffineMatrix();
                if (matrixAtom != null)
                    matrix.anbp = matrixAtom.ToString();
                matrix.__ncd521ab1befb9e27aee067d3(transform);
                Atom.albk(appearance, StringTable.adwg(1990517117), Atom.alaz(StringTable.adwg(1990468585)));
            }

            if (scaled)
            {
                // Font sizes in two places are multiplied by the average scale through
                // ScaleFontSize.
                ScaleFontSize(annotation, StringTable.adwg(1990499368), scale);
                ScaleFontSize(annotation, StringTable.adwg(1990480488), scale);
            }
        }
    }

    private static void ScaleDefaultAppearance(Document3 document, List<int> ids, AffineMatrix transform)
    {
        var scale = GetAverageScale(transform);
        // An exact comparison is used, so only a scale of exactly 1.0 skips the rewrite.
        if (scale == 1.0)
            return;

        foreach (var id in ids)
        {
            var context = document.ansl[id];
            var appearance = context.nxd(Atom.albi(context.amuj, StringTable.adwg(1990480639)));
            if (appearance is TextAtom text)
            {
                var value = text.amxf;
                // The search steps back one character from the last marker, skips whitespace, then
                // steps back over digits and dots to find the number. If the marker is absent,
                // LastIndexOf gives -1, end becomes -2, and nothing changes.
                var end = value.LastIndexOf(StringTable.adwg(1990524393), StringComparison.Ordinal) - 1;
                while (end > 0 && char.IsWhiteSpace(value[end])) end--;
                if (end > 0)
                {
                    var start = end;
                    while (start > 0 && (char.IsNumber(value[start]) || value[start] == '.')) start--;
                    // A number that reaches the very start of the text is left unchanged, because
                    // start must stay above 0.
                    if (start > 0)
                    {
                        start++;
                        NumberParser.gdk(value.Substring(start, end - start + 1), out double size);
                        // For example, a size of 12 with a scale of 1.5 is written back as 18, and
                        // the text around it is kept.
                        size = size * scale;
                        text.amxf = value.Substring(0, start) + AtomValue.FormatNumber(size) + value.Substring(end + 1);
                    }
                }
            }
        }
    }

    private static void TransformRect(ParseContext context, string key, AffineMatrix transform)
    {
        if (!(context.nxd(Atom.albi(context.amuj, key)) is AtomList list)) return;

        // The rectangle's corners are transformed and the bounding rectangle is rebuilt with vlz,
        // so a rotation still yields an axis-aligned box. It is stored as text between two fixed
        // strings.
        var rect = new Rectangle2(list.ToString());
        rect = Rectangle2.vlz(transform.__n45482e8e34ff0013f938d65a(rect.__n497c0144cd37b07cac7a6863()));
        Atom.albk(context.amuj, key, Atom.alaz(StringTable.adwg(1990501209) + rect.amzj + StringTable.adwg(1990501217)));
    }

    private static void TransformPoints(ParseContext context, string key, AffineMatrix transform)
    {
        var list = context.nxd(Atom.albi(context.amuj, key)) as AtomList;
        TransformPoints(context, list, transform);
    }

    private static void TransformPointLists(ParseContext context, string key, AffineMatrix transform)
    {
        if (!(context.nxd(Atom.albi(context.amuj, key)) is AtomList lists)) return;

        var count = lists.Count;
        for (var i = 0; i < count; i++)
            TransformPoints(context, context.nxd(lists[i]) as AtomList, transform);
    }

    private static void TransformPoints(ParseContext context, AtomList list, AffineMatrix transform)
    {
        if (list == null) return;
        // Elements are taken in x,y pairs, and an odd trailing element is ignored. A list of 5
        // gives 2 pairs. A pair whose halves are not both numbers is skipped.
        var pairs = list.Count / 2;
        for (var i = 0; i < pairs; i++)
        {
            var xValue = context.nxd(list[i * 2]) as AtomValue;
            var yValue = context.nxd(list[i * 2 + 1]) as AtomValue;
            if (xValue != null && yValue != null)
            {
                var x = xValue.RealValue;
                var y = yValue.RealValue;
                transform.__n438a77aa2817198d59fef56b(ref x, ref y);
                xValue.RealValue = x;
                yValue.RealValue = y;
            }
        }
    }

    /// <summary>
    /// Only the diagonal terms are used. For example, anbs[0] = 2 and anbs[3] = -1 give (2 + 1) / 2
    /// = 1.5.
    /// </summary>
    private static double GetAverageScale(AffineMatrix transform)
    {
        var scaleX = Math.Abs(transform.anbs[0]);
        var scaleY = Math.Abs(transform.anbs[3]);
        return (scaleX + scaleY) / 2.0;
    }

    private static void ScaleNumber(ParseContext context, string key, string innerKey, double scale)
    {
        // A missing or differently typed entry at either level makes this a no-op.
        if (!(context.nxd(Atom.albi(context.amuj, key)) is AtomDictionary dictionary)) return;
        if (!(context.nxd(Atom.albi(dictionary, innerKey)) is AtomValue value)) return;

        value.RealValue = value.RealValue * scale;
    }

    private static void ScaleNumber(ParseContext context, string key, double scale)
    {
        if (!(context.nxd(Atom.albi(context.amuj, key)) is AtomValue value)) return;

        value.RealValue = value.RealValue * scale;
    }

    private static void ScaleNumbers(ParseContext context, string key, string innerKey, double scale)
    {
        if (!(context.nxd(Atom.albi(context.amuj, key)) is AtomDictionary dictionary)) return;
        var list = context.nxd(Atom.albi(dictionary, innerKey)) as AtomList;
        ScaleNumbers(context, list, scale);
    }

    private static void ScaleNumbers(ParseContext context, string key, double scale)
    {
        var list = context.nxd(Atom.albi(context.amuj, key)) as AtomList;
        ScaleNumbers(context, list, scale);
    }

    private static void ScaleNumbers(ParseContext context, AtomList list, double scale)
    {
        if (list == null) return;
        var count = list.Count;
        for (var i = 0; i < count; i++)
            if (context.nxd(list[i]) is AtomValue value)
                value.RealValue = value.RealValue * scale;
    }

    private static void ScaleBorder(ParseContext context, string key, AffineMatrix transform)
    {
        // Element 0 is scaled by the x factor, 1 by the y factor and 2 by their average, and a
        // list at position 3 is scaled by the average. For example, [1 1 2] with x = 2 and y = 4
        // becomes [2 4 6]. Later elements are untouched.
        if (context.nxd(Atom.albi(context.amuj, key)) is not AtomList border) return;

        var scales = new double[3];
        scales[0] = Math.Abs(transform.anbs[0]);
        scales[1] = Math.Abs(transform.anbs[3]);
        scales[2] = (scales[0] + scales[1]) / 2.0;

        var count = border.Count;
        for (var i = 0; i < count; i++)
        {
            if (i < 3)
            {
                if (context.nxd(border[i]) is AtomValue value)
                    value.RealValue = value.RealValue * scales[i];
            }
            else if (i == 3)
            {
                if (context.nxd(border[i]) is AtomList dashes)
                    ScaleNumbers(context, dashes, scales[2]);
            }
        }
    }

    private static void ScaleFontSize(ParseContext context, string key, double scale)
    {
        var atom = Atom.albi(context.amuj, key);
        if (atom == null) return;

        string value = null;
        var text = context.nxd(atom) as TextAtom;
        var stream = context.nxf(atom) as ContentStream;
        // Stream content is preferred when qkn succeeds, and qki is called once it has been read.
        // Otherwise a text entry is used.
        if (stream != null && stream.qkn())
        {
            value = stream.qkg();
            stream.qki();
        }
        else if (text != null)
            value = text.amxf;

        if (string.IsNullOrEmpty(value)) return;

        // The number is located from the last case-insensitive match of one marker, starting just
        // after the next occurrence of a second marker, and ending at a third marker. If any
        // marker is missing or the text does not parse, the entry is left alone.
        var start = value.LastIndexOf(StringTable.adwg(1990468097), StringComparison.OrdinalIgnoreCase);
        if (start < 0) return;

        start = value.IndexOf(StringTable.adwg(1990468113), start, StringComparison.Ordinal);
        if (start < 0) return;

        start = start + 1;
        var end = value.IndexOf(StringTable.adwg(1990468121), start, StringComparison.OrdinalIgnoreCase);
        if (end < 0) return;

        if (!NumberParser.gdk(value.Substring(start, end - start), out double size)) return;

        size = size * scale;
        // When the value came from a stream, a new text atom is stored under the key, so the
        // scaled text replaces the stream entry. For example, a size of 10 with a scale of 0.5
        // becomes 5.
        if (text == null)
            text = Atom.albk(context.amuj, key, new TextAtom()) as TextAtom;

        text.amxf = value.Substring(0, start) + AtomValue.FormatNumber(size) + value.Substring(end);
    }
}
