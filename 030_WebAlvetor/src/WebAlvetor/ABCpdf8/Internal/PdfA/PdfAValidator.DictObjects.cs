/*
 * Checks PDF dictionaries and stream dictionaries against PDF/A object definitions, and runs extra
 * checks for fonts and CMaps. ValidateDictObject confirms that stream-typed definitions really are
 * streams, queues their content with the right resource lists, and fires definition signals. It
 * then validates each defined entry, carrying inheritable page-tree values through the context's
 * tree scope, and validates leftover keys against the key or mapped definitions. Along the way the
 * shared context records page resources and Type3 font resources, which later content-stream and
 * glyph validation reads. The Type1 and TrueType helpers compare Widths with the embedded font
 * program, check encoding and ToUnicode rules, and register font-file metadata.
 */
namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    using System;
    using System.Runtime.InteropServices;
    using WebAlvetor.ABCpdf8.Atoms;
    using WebAlvetor.ABCpdf8.Internal.PdfValidation;
    using WebAlvetor.ABCpdf8.Internal.Render;
    using WebAlvetor.ABCpdf8.Objects;
    using WebAlvetor.ABCpdf8.Operations;

#pragma warning disable CS1591

    partial class PdfAValidator : PdfValidator
    {
        /// <summary>
        /// Returns false at once for a null dictionary, or when an entry flagged AbortIfInvalid
        /// fails; otherwise it runs every stage and returns false if any stage reported an error.
        /// vobj is the indirect object holding dict when there is one, and vobjContainer is the
        /// nearest enclosing object, used when dict is direct.
        /// </summary>
        bool ValidateDictObject(FormatObjectDef<DictDef> def, PdfAClause clause, DictAtom dict, ValidationObject vobj, ValidationObject vobjContainer)
        {
            // A missing dictionary is reported as a type error, and no other check runs because
            // every later stage reads dict.
            if (dict == null)
            {
                def.AddTypeError(this, clause);
                return false;
            }

            bool res = true;

            var objectDef = def.Def;

            // A definition that is the stream definition itself needs an indirect stream object,
            // so a direct dictionary or a non-stream indirect object fails at once.
            if (objectDef == PdfAObjectDefinitions.StreamDef)
            {
                if (vobj == null || vobj.Object is not StreamObject)
                {
                    def.AddErrorFormat(this, clause , StringFormat(_formatIsNot, objectDef.TypeName));
                    return false;
                }
            }
            else if ((objectDef.DictFlags & DictFlags.StreamMask) != 0)
            {
                // Other stream-flagged definitions that arrive as a direct dictionary cannot be
                // streams; the error is recorded but the entries are still validated below.
                if (vobj == null)
                {
                    def.AddErrorFormat(this, clause , StringFormat(_formatIsNot, PdfAObjectDefinitions.StreamDef.TypeName));
                    res = false;
                }
                else
                {//content
                    // The object is queued again with the stream definition, so its generic stream
                    // entries are checked as well as the type-specific ones. Its content is then
                    // registered for content-stream validation based on its type.
                    vobj.AddContext(new ValidationContext(PdfAObjectDefinitions.StreamDef, dict));
                    EnqueueValidation(vobj);
                    switch (objectDef.Type)
                    {
                        case PdfObjectType.ContentStream:
                            // Page content streams take their resources from the page resources
                            // that the enclosing page set in the context.
                            AddContentStream(objectDef, vobj, def.Context.PageResourcesObject, def.Context.PageResourcesPath, def.Context.PageResources as DictAtom, PdfColorProcessing.Color);
                            break;
                        case PdfObjectType.TilingPattern:
                            // A tiling pattern uses only its own Resources, or the cached empty
                            // resources when it has none, and it passes no page resources, so it
                            // never falls back to the page.
                            vobj.MakeResourcesLists(true);
                            var resources1 = Resolve(dict["Resources"], vobj);
                            vobj.ResourcesList.Add(!IsNull(resources1) ? resources1 : _cache.EmptyResources);
                            AddContentStream(objectDef, vobj, null, null, null, PdfColorProcessing.Color);
                            break;
                        case PdfObjectType.FormXObject:
                            // A form XObject with its own Resources uses them; without them it is
                            // checked against the page resources from the context.
                            var resources2 = Resolve(dict["Resources"], vobj);
                            if (!IsNull(resources2))
                            {
                                vobj.MakeResourcesLists(true);
                                vobj.ResourcesList.Add(resources2);
                                AddContentStream(objectDef, vobj, null, null, null, PdfColorProcessing.Color);
                            }
                            else
                            {
                                AddContentStream(objectDef, vobj, def.Context.PageResourcesObject, def.Context.PageResourcesPath, def.Context.PageResources as DictAtom, PdfColorProcessing.Color);
                            }
                            break;
                        // Both transparency group kinds follow the form XObject resource rule. The
                        // alpha kind uses no color processing and the luminosity kind uses color
                        // processing.
                        case PdfObjectType.AlphaTransparencyGroupXObject:
                        case PdfObjectType.LuminosityTransparencyGroupXObject:
                            var resources3 = Resolve(dict["Resources"], vobj);
                            if (!IsNull(resources3))
                            {
                                vobj.MakeResourcesLists(true);
                                vobj.ResourcesList.Add(resources3);
                                AddContentStream(objectDef, vobj, null, null, null, objectDef.Type == PdfObjectType.AlphaTransparencyGroupXObject ? PdfColorProcessing.None : PdfColorProcessing.Color);
                            }
                            else
                            {
                                // Without its own Resources, a transparency group's content is
                                // registered under the form XObject definition rather than its
                                // own.
                                AddContentStream((DictDef)PdfAObjectDefinitions.GetDef(PdfObjectType.FormXObject), vobj, def.Context.PageResourcesObject, def.Context.PageResourcesPath, def.Context.PageResources as DictAtom, objectDef.Type == PdfObjectType.AlphaTransparencyGroupXObject ? PdfColorProcessing.None : PdfColorProcessing.Color);
                            }
                            break;
                        case PdfObjectType.Type3GlyphDescription:
                            // Glyph descriptions use the Type3 font resources that the font's
                            // Resources entry stored in the context. If that value is null, they
                            // fall back to the page resources; both paths use no color processing.
                            if (IsNull(def.Context.Type3FontResources))
                            {
                                AddContentStream(objectDef, vobj, def.Context.PageResourcesObject, def.Context.PageResourcesPath, def.Context.PageResources as DictAtom, PdfColorProcessing.None);
                            }
                            else
                            {
                                // This is the only branch that builds the resource lists with
                                // false instead of true.
                                vobj.MakeResourcesLists(false);
                                vobj.ResourcesList.Add(def.Context.Type3FontResources);


                                AddContentStream(objectDef, vobj, def.Context.Type3FontResourcesObject, def.Context.Type3FontResourcesPath, def.Context.Type3FontResources as DictAtom, PdfColorProcessing.None);
                            }
                            break;
                    }
                }
            }

            // Page-tree nodes and page-like objects mark their own validation object as
            // resources-independent.
            switch (objectDef.Type)
            {
                case PdfObjectType.Pages:
                case PdfObjectType.Page:
                case PdfObjectType.Template:
                case PdfObjectType.NamedPage:
                    if (vobj != null)
                    {
                        vobj.SetResourcesIndependent();
                    }
                    break;
            }

            var itemDefs = objectDef.ItemDefs;
            // The && binds tighter than ||, so entries are processed when item definitions exist,
            // or when key or mapped definitions exist and the dictionary is not empty.
            if (itemDefs != null || (objectDef.KeyDef != null || objectDef.MappedDef != null) && dict.Count > 0)
            {
                // localDef is a general ObjectDef view of def, used to build the per-item and
                // per-key formats below.
                var localDef = def.ToDef();
                // Each definition signal whose condition holds is fired on the nearest object. If
                // the signal names another type through an ItemRef, the same dictionary is also
                // validated as that type.
                if (objectDef.DefSignals != null)
                {
                    for (int i = 0; i < objectDef.DefSignals.Length; i++)
                    {
                        var signal = objectDef.DefSignals[i];

                        if (SignalsDef(signal, def.Object, dict, vobj, vobjContainer))
                        {
                            Signal(def.Context, vobj ?? vobjContainer, signal);

                            var childRef = signal.Def as ItemRef;
                            if (childRef != null)
                            {
                                var childContext = new ValidationContext(PdfAObjectDefinitions.GetDef(childRef.Type), dict);

                                // With an indirect object, the extra type is added as another
                                // context and the object is queued. A direct dictionary has no
                                // queue entry, so it is validated inline under a child context
                                // that is then completed.
                                if (vobj != null)
                                {
                                    vobj.AddContext(childContext);
                                    EnqueueValidation(vobj);
                                }
                                else
                                {
                                    childContext.SetDirectParent(def.Context);
                                    if (!ValidateObject(new FormatObjectDef(ref localDef, childContext), PdfAClause.None, dict, vobj, vobj ?? vobjContainer))
                                    {
                                        res = false;
                                    }
                                    childContext.Complete();
                                }
                            }
                        }
                    }
                }

                // treeScope carries values inherited down a tree. Without one, entries flagged
                // TreeChildInherited or TreeInherited are not validated here at all.
                var treeScope = def.Context.TreeScope;
                // Counts item keys present in the dictionary, so the leftover-key scan below can
                // be skipped when every key is a defined item; for example, 3 keys with 2 matching
                // items still triggers the scan.
                int nonNullCount = 0;

                if (itemDefs != null)
                {
                    // scopedDef starts as localDef. At the first tree-child item it is swapped for
                    // a copy with a cloned tree scope, and the equality test then stops further
                    // clones, so all later items share that one clone.
                    var scopedDef = localDef;
                    var contextObj = vobj ?? vobjContainer;
                    for (int i = 0; i < itemDefs.Length; i++)
                    {
                        var keyVal = itemDefs[i].Key;
                        var itemDef = itemDefs[i].Value;

                        // The masked flags choose between inheriting and recording a value,
                        // recording only, or reading only.
                        ItemFlags treeFlags = itemDef.Flags & ItemFlags.TreeInherited;
                        if (treeScope != null && scopedDef.Context == localDef.Context)
                        {
                            bool isTreeChild;
                            switch (treeFlags)
                            {
                                case ItemFlags.TreeChildInherited:
                                case ItemFlags.TreeChildInheritedOnly:
                                    isTreeChild = true;
                                    break;
                                default:
                                    isTreeChild = (itemDef.Flags & ItemFlags.IsTreeChild) != 0;
                                    break;
                            }
                            if (isTreeChild)
                            {
                                // Reads below still use treeScope, the scope handed down from the
                                // parent, while SetInherited writes into the clone. A value
                                // recorded by this node therefore does not change the scope its
                                // parent passed in.
                                scopedDef = new FormatObjectDef<ObjectDef>(localDef.Def, localDef.Object, localDef.Context.CloneTreeScope(), localDef.Format, localDef.FormatArg);
                            }
                        }
                        // atom may be replaced later by an inherited value, so ValidateItem checks
                        // the effective value and not just the local entry.
                        var atom = dict[keyVal];
                        if (atom != null)
                        {
                            nonNullCount++;
                        }

                        bool hasResolution = false;
                        bool resolved = false, skipValidation = false;
                        Atom resolvedAtom = null;
                        ValidationObject resolvedObj = null;
                        IndirectObject resolvedObject = null;
                        string resolvedPath = null;
                        bool shouldValidate = true;

                        switch (treeFlags)
                        {
                            // TreeChildInherited reads and writes. An explicit null counts as
                            // absent, so the inherited value is used instead. A present value is
                            // recorded in the scope for descendants, and a direct value gets a
                            // path pointing at this dictionary's key.
                            case ItemFlags.TreeChildInherited:
                                if (treeScope == null)
                                {
                                    shouldValidate = false;
                                }
                                else
                                {
                                    hasResolution = true;

                                    resolvedObj = ResolveObj(atom, contextObj, out resolvedAtom, ref skipValidation);
                                    if (resolvedObj != null)
                                    {
                                        resolvedAtom = resolvedObj.Atom;
                                    }
                                    if (resolvedAtom is NullAtom)
                                    {
                                        resolvedAtom = null;
                                    }
                                    if (resolvedAtom == null)
                                    {//get inherited
                                        atom = resolvedAtom = treeScope.GetInherited(keyVal, out resolvedObject, out resolvedPath, out resolvedObj);
                                    }
                                    else
                                    {//set inherited, may update treeScope
                                        if (resolvedObj != null)
                                        {
                                            resolvedObject = resolvedObj.Object;
                                        }
                                        else
                                        {
                                            resolvedObject = scopedDef.Object;
                                            resolvedPath = GetPath(ref scopedDef, keyVal);
                                        }

                                        scopedDef.Context.TreeScope.SetInherited(keyVal, resolvedAtom, resolvedObject, resolvedPath, resolvedObj);
                                    }
                                    resolved = true;
                                }
                                break;
                            // TreeChildInheritedOnly never validates the entry here. It only
                            // records a present value into the scope; resolved is set when the
                            // value is indirect, or direct and non-null.
                            case ItemFlags.TreeChildInheritedOnly:
                                shouldValidate = false;

                                if (treeScope != null)
                                {
                                    hasResolution = true;

                                    resolvedObj = ResolveObj(atom, contextObj, out resolvedAtom, ref skipValidation);
                                    if (resolvedObj != null)
                                    {
                                        resolvedAtom = resolvedObj.Atom;
                                    }
                                    if (resolvedAtom is NullAtom)
                                    {
                                        resolvedAtom = null;
                                    }
                                    if (resolvedObj != null)
                                    {//set inherited, may update treeScope
                                        resolvedObject = resolvedObj.Object;
                                        resolved = true;
                                    }
                                    else
                                    {
                                        resolvedObject = scopedDef.Object;
                                        if (resolvedAtom != null)
                                        {
                                            resolvedPath = GetPath(ref scopedDef, keyVal);
                                            resolved = true;
                                        }
                                    }
                                    if (resolvedAtom != null)
                                    {
                                        scopedDef.Context.TreeScope.SetInherited(keyVal, resolvedAtom, resolvedObject, resolvedPath, resolvedObj);
                                    }
                                }
                                break;
                            // TreeInherited fills a missing value from the scope but never writes
                            // to it. A present direct value leaves resolved false, so a path is
                            // built later when one is needed.
                            case ItemFlags.TreeInherited:
                                if (treeScope == null)
                                {
                                    shouldValidate = false;
                                }
                                else
                                {
                                    hasResolution = true;

                                    resolvedObj = ResolveObj(atom, contextObj, out resolvedAtom, ref skipValidation);
                                    if (resolvedObj != null)
                                    {
                                        resolvedAtom = resolvedObj.Atom;
                                    }
                                    if (resolvedAtom is NullAtom)
                                    {
                                        resolvedAtom = null;
                                    }

                                    if (resolvedAtom == null)
                                    {//get inherited
                                        atom = resolvedAtom = treeScope.GetInherited(keyVal, out resolvedObject, out resolvedPath, out resolvedObj);
                                        resolved = true;
                                    }
                                    else if (resolvedObj != null)
                                    {
                                        resolvedObject = resolvedObj.Object;
                                        resolved = true;
                                    }
                                    else
                                    {
                                        resolvedObject = scopedDef.Object;
                                    }
                                }
                                break;
                        }

                        // Entries skipped above still fire the first SkipValidationSignal in their
                        // signal list, if there is one.
                        if (!shouldValidate)
                        {
                            if (itemDef.Signals != null)
                            {
                                for (int j = 0; j < itemDef.Signals.Length; j++)
                                {
                                    if (itemDef.Signals[j] is SkipValidationSignal skipSignal)
                                    {
                                        Signal(def.Context, contextObj, skipSignal);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            var objectType = objectDef.Type;
                            bool isPageObject = objectType == PdfObjectType.Pages || objectType == PdfObjectType.Page || objectType == PdfObjectType.Template || objectType == PdfObjectType.NamedPage;
                            // The Resources of a page-tree node, including an inherited one, are
                            // stored in the context before ValidateItem runs. Nested validation
                            // that reads the context's page resources then sees them.
                            if (isPageObject && keyVal == "Resources")
                            {
                                // When no inheritance branch resolved the value, it is resolved
                                // here the same way, with an explicit null treated as absent.
                                if (!hasResolution)
                                {
                                    resolvedObj = ResolveObj(atom, contextObj, out resolvedAtom, ref skipValidation);
                                    if (resolvedObj != null)
                                    {
                                        resolvedAtom = resolvedObj.Atom;
                                    }
                                    if (resolvedAtom is NullAtom)
                                    {
                                        resolvedAtom = null;
                                    }
                                    if (resolvedObj != null)
                                    {
                                        resolvedObject = resolvedObj.Object;
                                        resolved = true;
                                    }
                                    else
                                    {
                                        resolvedObject = scopedDef.Object;
                                    }
                                }
                                // An unresolved value is direct in this dictionary, so its path is
                                // this dictionary's Resources key.
                                if (!resolved)
                                {
                                    resolved = true;
                                    resolvedPath = GetPath(ref scopedDef, keyVal);
                                }
                                scopedDef.Context.SetPageResources(resolvedObject, resolvedPath, resolvedAtom);

                                // Both the page object and an indirect Resources object get a
                                // resource list. When the context holds no page resources, the
                                // cached empty resources are added.
                                if (vobj != null || resolvedObj != null)
                                {//need resources list
                                    var resourcesAtom = !IsNull(scopedDef.Context.PageResources) ? scopedDef.Context.PageResources : _cache.EmptyResources;
                                    if (vobj != null)
                                    {
                                        vobj.MakeResourcesLists(true);
                                        vobj.PageResourcesList.Add(resourcesAtom);
                                        vobj.ResourcesList.Add(resourcesAtom);
                                    }
                                    if (resolvedObj != null)
                                    {
                                        resolvedObj.MakeResourcesLists(true);
                                        resolvedObj.ResourcesList.Add(resourcesAtom);
                                    }
                                }
                            }
                            else if (objectDef.Type == PdfObjectType.Type3Font && keyVal == "Resources")
                            {
                                // A Type3 font's Resources are stored in the context as the Type3
                                // font resources, which its glyph-description streams read when
                                // they are registered above.
                                if (!hasResolution)
                                {
                                    resolvedObj = ResolveObj(atom, contextObj, out resolvedAtom, ref skipValidation);
                                    if (resolvedObj != null)
                                    {
                                        resolvedAtom = resolvedObj.Atom;
                                    }
                                    if (resolvedAtom is NullAtom)
                                    {
                                        resolvedAtom = null;
                                    }
                                    if (resolvedObj != null)
                                    {
                                        resolvedObject = resolvedObj.Object;
                                        resolved = true;
                                    }
                                    else
                                    {
                                        resolvedObject = scopedDef.Object;
                                    }
                                }
                                if (!resolved)
                                {
                                    resolved = true;
                                    resolvedPath = GetPath(ref scopedDef, keyVal);
                                }
                                scopedDef.Context.SetType3FontResources(resolvedObject, resolvedPath, resolvedAtom);
                            }

                            // The item is checked through scopedDef, so a tree-child item sees the
                            // cloned scope.
                            if (!ValidateItem(true, new FormatItemDef(ref scopedDef, keyVal), itemDef, atom, vobj, vobjContainer, ref resolvedObj, def.Context, new DirectParent(dict, keyVal, false), out var resultFlags))
                            {
                                // A failure flagged AbortIfInvalid ends the whole dictionary at
                                // once. The cloned scope context, if one was made, is completed
                                // first.
                                if ((resultFlags & ItemFlags.AbortIfInvalid) != 0)
                                {
                                    if (scopedDef.Context != localDef.Context)
                                    {
                                        scopedDef.Context.Complete();
                                    }
                                    return false;
                                }
                                res = false;
                            }
                        }
                    }
                }

                if (objectDef.KeyDef != null || objectDef.MappedDef != null)
                {
                    // Leftover keys can only exist when the dictionary has more entries than the
                    // defined items found in it.
                    if (dict.Count > nonNullCount)
                    {
                        // The key definition's object definition is taken as a NameDef, and each
                        // leftover key name is checked against it with the format argument "key "
                        // plus the key.
                        var nameDef = objectDef.KeyDef == null ? null : (NameDef)objectDef.KeyDef.ObjectDef;

                        foreach (var pair in dict)
                        {
                            bool isItemKey = false;
                            // The scan is linear, so each dictionary key costs one pass over the
                            // item definitions.
                            if (itemDefs != null)
                            {
                                for (int i = 0; i < itemDefs.Length; i++)
                                {
                                    if (itemDefs[i].Key == pair.Key)
                                    {
                                        isItemKey = true;
                                        break;
                                    }
                                }
                            }
                            if (isItemKey)
                            {
                                continue;
                            }

                            if (nameDef != null)
                            {
                                var keyContext = def.Context.GetChild(nameDef, objectDef.KeyDef.Flags, pair.Value, false);
                                if (!ValidateNameObject(new FormatObjectDef<NameDef>(nameDef, def.Object, keyContext, def.EntryFormat, "key " + pair.Key), clause, null, pair.Key, null, vobj ?? vobjContainer))
                                {
                                    res = false;
                                }
                                keyContext.Complete();
                            }

                            // Each leftover value is validated against the mapped definition with
                            // a fresh resolved object. An AbortIfInvalid failure ends validation
                            // of the dictionary.
                            if (objectDef.MappedDef != null)
                            {
                                ValidationObject resolvedObj = null;
                                if (!ValidateItem(true, new FormatItemDef(ref localDef, pair.Key), objectDef.MappedDef, pair.Value, vobj, vobjContainer, ref resolvedObj, def.Context, new DirectParent(dict, pair.Key), out var resultFlags))
                                {
                                    if ((resultFlags & ItemFlags.AbortIfInvalid) != 0)
                                    {
                                        return false;
                                    }
                                    res = false;
                                }
                            }
                        }
                    }
                }
            }

            // Types that set the custom flag but have no case here get no extra check.
            if ((objectDef.DictFlags & DictFlags.CustomValidate) != 0)
            {
                switch (objectDef.Type)
                {
                    case PdfObjectType.Type1Font:
                    case PdfObjectType.MMType1Font:
                        if (!CustomValidateType1Font(ref def, dict, vobj))
                        {
                            res = false;
                        }
                        break;
                    case PdfObjectType.TrueTypeFont:
                        if (!CustomValidateTrueTypeFont(ref def, dict, vobj))
                        {
                            res = false;
                        }
                        break;
                    case PdfObjectType.Type3Font:
                        if (!CustomValidateType3Font(ref def, dict, vobj))
                        {
                            res = false;
                        }
                        break;
                    case PdfObjectType.CMap:
                        if (!CustomValidateCMap(ref def, dict, vobj))
                        {
                            res = false;
                        }
                        break;
                    case PdfObjectType.Type0Font:
                        if (!CustomValidateType0Font(ref def, dict))
                        {
                            res = false;
                        }
                        break;
                }
            }

            return res;
        }

        /// <summary>
        /// Returns true when the font's encoding is enough to map codes without ToUnicode. That
        /// holds for a predefined Encoding name, or an Encoding dictionary with a predefined
        /// BaseEncoding and no or empty Differences. For Type1 fonts lacking both, it also holds
        /// when the BaseFont name without its subset prefix is a standard Latin or symbol font.
        /// </summary>
        bool CustomValidateEncoding(ref FormatObjectDef<DictDef> def, DictAtom dict)
        {
            var dictResolved = Resolve(dict["Encoding"], null);

            var encodingName = dictResolved as NameAtom;
            if (encodingName != null)
            {
                return ContentProcessor.EncodingIsPredefined(encodingName.Text);
            }

            var encodingDict = dictResolved as DictAtom;
            if (encodingDict != null)
            {
                // An encoding dictionary that has a BaseEncoding returns here either way. For
                // example, one Differences element makes Count 1 and the result false, and the
                // BaseFont rule is not tried.
                encodingName = Resolve(encodingDict["BaseEncoding"], null) as NameAtom;
                if (encodingName != null)
                {
                    if (!ContentProcessor.EncodingIsPredefined(encodingName.Text))
                    {
                        return false;
                    }

                    var diffArray = Resolve(encodingDict["Differences"], null) as ArrayAtom;
                    return diffArray == null || diffArray.Count <= 0;
                }
            }

            // Only Type1Font reaches the BaseFont rule; an MMType1Font returns false here.
            if (def.Def.Type == PdfObjectType.Type1Font)
            {
                encodingName = Resolve(dict["BaseFont"], null) as NameAtom;
                return encodingName != null && ContentProcessor.FontNameIsStandardLatinSymbol(ContentProcessor.GetNonSubsetFontName(encodingName.Text));
            }

            return false;
        }

        /// <summary>
        /// Returns true whenever the check cannot be made: other font types, no embedded font-file
        /// stream, no or empty Widths, or a missing FirstChar or LastChar. It returns false for
        /// codes outside 0 to 255, or for a Widths array too short for the range. Otherwise the
        /// result depends on how many glyph widths the font program reports.
        /// </summary>
        bool CustomValidateWidths(ref FormatObjectDef<DictDef> def, DictAtom dict, ValidationObject vobj, DictAtom descriptor)
        {
            bool skip = false;

            Atom fileAtom = null;
            ValidationObject fileObj;
            switch (def.Def.Type)
            {
                case PdfObjectType.Type1Font:
                case PdfObjectType.MMType1Font:
                    fileObj = ResolveObj(descriptor["FontFile"], null, out fileAtom, ref skip);
                    break;
                case PdfObjectType.TrueTypeFont:
                    fileObj = ResolveObj(descriptor["FontFile2"], null, out fileAtom, ref skip);
                    break;
                default:
                    return true;
            }
            // A font-file entry that is present but does not resolve to an object ends the check
            // with true. FontFile3 is only tried when the first key is absent.
            if (fileObj == null)
            {
                if (!IsNull(fileAtom))
                {
                    return true;
                }
                skip = false;
                fileObj = ResolveObj(descriptor["FontFile3"], null, out fileAtom, ref skip);
                if (fileObj == null)
                {
                    return true;
                }
            }
            if (fileObj.Object is not StreamObject)
            {
                return true;
            }

            var widthsArr = Resolve(dict["Widths"], null) as ArrayAtom;
            int widthsCount = widthsArr == null ? 0 : widthsArr.Count;
            if (widthsCount <= 0)
            {
                return true;
            }
            var num1 = Resolve(dict["FirstChar"], null) as NumAtom;
            if (num1 == null)
            {
                return true;
            }
            int firstChar = num1.Num;
            // Character codes are single bytes, so FirstChar and LastChar must each lie in 0 to
            // 255.
            if (firstChar < 0 || firstChar >= 256)
            {
                return false;
            }
            num1 = Resolve(dict["LastChar"], null) as NumAtom;
            if (num1 == null)
            {
                return true;
            }
            int lastChar = num1.Num;
            if (lastChar < 0 || lastChar >= 256)
            {
                return false;
            }

            // A reversed range is not checked and passes.
            if (firstChar > lastChar)
            {
                return true;
            }
            // Widths needs one entry per code. For FirstChar 32 and LastChar 126 it needs at least
            // 95 entries, so 94 fails.
            if (widthsCount < lastChar - firstChar + 1)
            {
                return false;
            }

            // A direct font dictionary is identified to the font layer by its owning object's ID
            // and its path; an indirect font is identified by its object.
            var atomOrObject = vobj == null ? new AtomOrObject(dict, def.Object.ID, GetPath(ref def)) : new AtomOrObject(vobj.Object);

            // int32Size is 4, so the callback reads its fields as consecutive 32-bit integers.
            int int32Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(int));
            int widthsTotal = lastChar - firstChar + 1;


            // A single code range from FirstChar to LastChar is requested, which is why the range
            // count passed is 1.
            uint[] ranges = new uint[] { (uint)firstChar, (uint)lastChar };

            widthsCount = _contentStreamValidator.Page.GetEmbeddedGlyphWidths(_contentStreamValidator.FontDecoder, atomOrObject.FullNameBytes, atomOrObject.Object, atomOrObject.Atom, 0, ranges, 1, (IntPtr data, IntPtr parameters) =>
            {
                // The callback returns at once when the shared parameter integer is already
                // non-zero; it becomes 1 after the first mismatch.
                int res = Marshal.ReadInt32(parameters);
                if (res != 0)
                {
                    return;
                }

                // The first integer of data is compared with the Widths entry; a value of -1 is
                // skipped.
                int code = Marshal.ReadInt32(data);
                if (code == -1)
                {
                    return;
                }

                // The third integer of data is the index into the Widths array whose entry is
                // compared.
                int index = Marshal.ReadInt32(data, int32Size * 2);
                var num = Resolve(widthsArr[index], null) as NumAtom;
                if (num != null && num.Real != code)
                {
                    Marshal.WriteInt32(parameters, 1);
                }
            });


            // The call's return value is compared with the number of codes in the range; the pass
            // or fail result comes only from this count.
            return widthsCount >= widthsTotal;
        }

        /// <summary>
        /// Runs only for PDF/A Part 1. It reports a subset font without CharSet and inconsistent
        /// widths, and registers metadata from the embedded font file. For Part 1a it also requires
        /// ToUnicode unless the encoding is enough or every CharSet glyph name is Latin or symbol.
        /// </summary>
        bool CustomValidateType1Font(ref FormatObjectDef<DictDef> def, DictAtom dict, ValidationObject vobj)
        {
            if (!IsPdfAPart1)
            {
                return true;
            }

            bool res = true;
            var descriptor = Resolve(dict["FontDescriptor"], null) as DictAtom;
            Atom charSetAtom = null;
            if (descriptor != null)
            {
                charSetAtom = Resolve(descriptor["CharSet"], null);
                if (IsNull(charSetAtom))
                {
                    var fontName = Resolve(descriptor["FontName"], null) as NameAtom;
                    // A missing or null CharSet is only an error when FontName marks the font as a
                    // subset.
                    if (fontName != null && ContentProcessor.FontNameIsSubset(fontName.Text))
                    {
                        def.AddErrorFormat(this, PdfAClause.Part1_3_5, " is a font subset without CharSet.");
                        res = false;
                    }
                }

                if (!CustomValidateWidths(ref def, dict, vobj, descriptor))
                {
                    def.AddErrorFormat(this, PdfAClause.Part1_3_6, _msgWidthsInconsistent);
                    res = false;
                }

                // FontFile3 is tried only when FontFile is entirely absent, and metadata is
                // registered only when the file resolves to a stream object.
                bool inconclusive = false;
                Atom fileAtom;
                var fileObj = ResolveObj(descriptor["FontFile"], null, out fileAtom, ref inconclusive);
                if (fileObj == null && IsNull(fileAtom))
                {
                    inconclusive = false;
                    fileObj = ResolveObj(descriptor["FontFile3"], null, out fileAtom, ref inconclusive);
                }
                if (fileObj != null && fileObj.Object is StreamObject)
                {
                    AddMetadata(fileObj.Atom as DictAtom, false);
                }
            }

            // The remaining checks apply only to Part 1a; Part 1b results end here.
            if (!IsPdfAPart1a)
            {
                return res;
            }

            // Either a ToUnicode entry or an encoding that is enough on its own meets the Part 1a
            // text-mapping rule.
            if (!IsNull(Resolve(dict["ToUnicode"], null)) || CustomValidateEncoding(ref def, dict))
            {
                return res;
            }

            var encodingName = Resolve(dict["Encoding"], null) as NameAtom;
            if (encodingName != null)
            {
                if (ContentProcessor.EncodingIsPredefined(encodingName.Text))
                {
                    return res;
                }
            }

            // Without a string CharSet, the glyph names cannot be listed and the font passes this
            // rule with the earlier result.
            var charSetString = charSetAtom as StringAtom;
            if (charSetString != null)
            {
                char[] decodeBuffer = null;
                var charSet = charSetString.Text;
                for (int i = 0; i < charSet.Length; i++)
                {
                    // CharSet is a run of names each starting with '/'. Decoding moves i to the
                    // end of the name, and i is stepped back one so that the loop's i++ lands on
                    // the next character, whether or not names are separated.
                    if (charSet[i] == '/')
                    {
                        i++;
                        var name = ContentStream.DecodeRegularNameUtf8(charSet, i, charSet.Length - i, ref decodeBuffer, out i);
                        i--;
                        if (!ContentProcessor.GlyphNameIsLatinSymbol(name))
                        {
                            // The first glyph name that is not Latin or symbol ends the check with
                            // false and a missing-ToUnicode error.
                            def.AddErrorFormat(this, PdfAClause.Part1a_3_8, StringFormat(_formatRequiredMissing, "ToUnicode"));
                            return false;
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Runs only for PDF/A Part 1. It checks widths, registers metadata from the embedded font
        /// file, and checks the Encoding against the descriptor's symbolic flag. A symbolic font
        /// also needs exactly one cmap encoding. For Part 1a it requires ToUnicode unless the
        /// encoding is enough on its own.
        /// </summary>
        bool CustomValidateTrueTypeFont(ref FormatObjectDef<DictDef> def, DictAtom dict, ValidationObject vobj)
        {
            if (!IsPdfAPart1)
            {
                return true;
            }

            bool res = true;
            var descriptor = Resolve(dict["FontDescriptor"], null) as DictAtom;
            if (descriptor != null)
            {
                if (!CustomValidateWidths(ref def, dict, vobj, descriptor))
                {
                    def.AddErrorFormat(this, PdfAClause.Part1_3_6, _msgWidthsInconsistent);
                    res = false;
                }

                // FontFile3 is tried only when FontFile2 is absent.
                bool inconclusive = false;
                Atom fileAtom;
                var file2Obj = ResolveObj(descriptor["FontFile2"], null, out fileAtom, ref inconclusive);
                if (file2Obj == null && IsNull(fileAtom))
                {
                    inconclusive = false;
                    file2Obj = ResolveObj(descriptor["FontFile3"], null, out fileAtom, ref inconclusive);
                }
                if (file2Obj != null)
                {
                    if (file2Obj.Object is StreamObject)
                    {
                        AddMetadata(file2Obj.Atom as DictAtom, false);
                    }
                    else
                    {
                        // A font file that is not a stream is dropped, so the cmap-count check
                        // below does not run for it.
                        file2Obj = null;
                    }
                }

                // Without a numeric Flags entry, neither encoding rule is applied.
                var flagsAtom = Resolve(descriptor["Flags"], null) as NumAtom;
                bool symbolic;
                if (flagsAtom != null)
                {
                    // Bit value 32 marks the font as non-symbolic, so symbolic is true when that
                    // bit is clear; Flags 32 is non-symbolic and Flags 4 is symbolic.
                    symbolic = ((uint)flagsAtom.Num & 32) == 0;
                    if (!symbolic)
                    {
                        var encodingAtom = Resolve(dict["Encoding"], null) as NameAtom;
                        var encodingName = encodingAtom == null ? null : encodingAtom.Text;
                        // A missing or non-name Encoding leaves encodingName null, which also
                        // fails this rule.
                        if (encodingName != "MacRomanEncoding" && encodingName != "WinAnsiEncoding")
                        {
                            def.AddErrorFormat(this, PdfAClause.Part1_3_7, " is non-symbolic with Encoding other than MacRomanEncoding and WinAnsiEncoding.");
                            res = false;
                        }
                    }
                    else
                    {
                        if (!IsNull(Resolve(dict["Encoding"], null)))
                        {
                            def.AddErrorFormat(this, PdfAClause.Part1_3_7, " is symbolic and contains Encoding.");
                            res = false;
                        }

                        if (file2Obj != null)
                        {//check table count
                            var atomOrObject = vobj == null ? new AtomOrObject(dict, def.Object.ID, GetPath(ref def)) : new AtomOrObject(vobj.Object);
                            int cmapCount;
                            // The count comes from the font layer reading the embedded program. If
                            // that query fails, no error is reported.
                            bool success = _contentStreamValidator.Page.GetFontPropInt32(_contentStreamValidator.FontDecoder, atomOrObject.FullNameBytes, atomOrObject.Object, atomOrObject.Atom, XMethod.EmbeddedCMapCount, 0, 0, out cmapCount);
                            if (success && cmapCount != 1)
                            {
                                def.AddErrorFormat(this, PdfAClause.Part1_3_7, " is symbolic, and its font program's \"cmap\" table does not contain exactly one encoding.");
                                res = false;
                            }
                        }
                    }
                }
            }

            if (!IsPdfAPart1a)
            {
                return res;
            }

            // Unlike the Type1 check, there is no CharSet fallback here, so a missing ToUnicode
            // with an encoding that is not enough always fails Part 1a.
            if (IsNull(Resolve(dict["ToUnicode"], null)) && !CustomValidateEncoding(ref def, dict))
            {
                def.AddErrorFormat(this, PdfAClause.Part1a_3_8, StringFormat(_formatRequiredMissing, "ToUnicode"));
                return false;
            }

            return res;
        }
    }

#pragma warning restore CS1591

}
