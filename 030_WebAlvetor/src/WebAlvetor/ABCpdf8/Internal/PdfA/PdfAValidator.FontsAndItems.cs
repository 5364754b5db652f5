/*
 * Runs the PDF/A checks for Type 3 fonts, Type 0 fonts and embedded CMaps, plus the generic
 * per-entry step that validates one dictionary or array item against its definitions. ValidateItem
 * resolves the value, picks its actual definition, fires that definition's signals, then evaluates
 * constraints. It finishes through ValidateComplete or ValidateCompleteNull, either at once or
 * later through defScope.Completed when a constraint depends on a forward reference. A nested
 * value is then validated inline, or, when it is a referenced object, queued. The font checks add
 * their errors to def and return false on failure. They share validator state such as
 * _type3FontInfoList, _uniqueIndirectObjList and _cache.DefList.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Helpers;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;
using WebAlvetor.ABCpdf8.Internal.Render;
using WebAlvetor.ABCpdf8.Objects;
using DictDef = WebAlvetor.ABCpdf8.Internal.PdfValidation.DictDef;
using ObjectDef = WebAlvetor.ABCpdf8.Internal.PdfValidation.ObjectDef;
using StreamDef = WebAlvetor.ABCpdf8.Internal.PdfValidation.StreamDef;

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    internal partial class PdfAValidator : PdfValidator
    {
        /// <summary>
        /// Checks that a Type 3 font's Widths, FirstChar, LastChar and CharProcs agree, and records
        /// each glyph's width and glyph procedure in a Type3FontInfo added to _type3FontInfoList.
        /// For Part 1a it also requires ToUnicode or a passing encoding. Range problems set the
        /// result to false without adding an error here.
        /// </summary>
        private bool CustomValidateType3Font(ref FormatObjectDef<DictDef> def, DictAtom dict, ValidationObject vobj)
        {
            if (!IsPdfAPart1)
                return true;

            bool retval = true;

            // A missing or non-array Widths gives widthCount 0, so the whole glyph check is
            // skipped and only the Part 1a test can fail.
            ArrayAtom widthsArray = Resolve(dict["Widths"], null) as ArrayAtom;
            int widthCount = widthsArray == null ? 0 : widthsArray.Count;

            if (widthCount > 0)
            {
                int widthsFirst = 0;
                int widthsLast = 0;

                // FirstChar and LastChar must each lie in 0..255. When FirstChar is out of range,
                // tmpNum is cleared so that LastChar is never read.
                NumAtom tmpNum = Resolve(dict["FirstChar"], null) as NumAtom;
                if (tmpNum != null)
                {
                    widthsFirst = tmpNum.Num;
                    if (widthsFirst < 0 || widthsFirst >= 256)
                    {
                        retval = false;
                        tmpNum = null;
                    }
                    else
                        tmpNum = Resolve(dict["LastChar"], null) as NumAtom;
                }

                // A missing FirstChar also lands here, which turns the glyph check off without
                // failing the font.
                if (tmpNum == null)
                    widthCount = 0;
                else
                {
                    // Example: FirstChar 32 and LastChar 126 need 126 - 32 + 1 = 95 widths, so a
                    // Widths array of 90 entries fails. If FirstChar is greater than LastChar, the
                    // range is empty and the check is skipped without an error.
                    widthsLast = tmpNum.Num;
                    if (widthsLast < 0 || widthsLast >= 256)
                    {
                        retval = false;
                        widthCount = 0;
                    }
                    else if (widthsFirst > widthsLast)
                        widthCount = 0;
                    else if (widthCount < widthsLast - widthsFirst + 1)
                    {
                        retval = false;
                        widthCount = 0;
                    }
                }

                if (widthCount > 0)
                {
                    bool isRefCharProcs = false;
                    Atom tmpAtom;
                    ValidationObject charProcsObject = ResolveObj(
                        dict["CharProcs"], vobj, out tmpAtom, ref isRefCharProcs
                        );
                    // CharProcs may come back as a direct atom in tmpAtom or as a resolved object.
                    // Either way it must be a dictionary, or each glyph lookup below finds
                    // nothing.
                    DictAtom charProcs = (tmpAtom ?? charProcsObject?.Atom) as DictAtom;

                    // Without a ValidationObject, the font dictionary is described by its
                    // containing object's ID and path, so the glyph walk can still name it.
                    AtomOrObject contentObj = vobj == null ?
                        new AtomOrObject(dict, def.Object.ID, GetPath(ref def)) :
                        new AtomOrObject(vobj.Object);

                    // The callback reads a native record laid out as an int code at offset 0, a
                    // string pointer at offset int32Size, and the string length at int32Size +
                    // intPtrSize. On a 64-bit process that places the length at offset 4 + 8 = 12.
                    int int32Size = Marshal.SizeOf(typeof(int));
                    int intPtrSize = Marshal.SizeOf(typeof(IntPtr));
                    int widthsCount = (int)(widthsLast - widthsFirst + 1);

                    // The info is added to the list before enumeration, so it is kept even when
                    // the glyph walk marks its widths inconsistent.
                    Type3FontInfo type3FontInfo = new Type3FontInfo(ref def);
                    _type3FontInfoList.Add(type3FontInfo);
                    // GetGlyphNames walks codes widthsFirst..widthsLast and calls the lambda once
                    // per glyph. Its return value replaces widthCount and is compared with the
                    // expected range size afterwards.
                    widthCount = _contentStreamValidator.Page.GetGlyphNames(
                        _contentStreamValidator.FontDecoder, contentObj.FullNameBytes, contentObj.Object,
                        contentObj.Atom, (uint)widthsFirst, (uint)widthsLast,

                        (data, parameters) => {
                            // The parameters block holds a one-int flag. A nonzero value makes
                            // this call clear it and return without reading the glyph, so a flag
                            // set by a failing lookup skips exactly one following callback.
                            if (Marshal.ReadInt32(parameters) != 0)
                            {
                                Marshal.WriteInt32(parameters, 0);
                                return;
                            }
                            // A code whose Widths entry is not a number is passed over silently.
                            int code = Marshal.ReadInt32(data);
                            NumAtom tmpW = Resolve(widthsArray[code], null) as NumAtom;
                            if (tmpW == null)
                                return;
                            // The name is copied from native memory with an explicit length, so it
                            // does not depend on a terminating zero.
                            string name = Marshal.PtrToStringAnsi(
                                Marshal.ReadIntPtr(data, int32Size),
                                Marshal.ReadInt32(data, int32Size + intPtrSize)
                                );
                            if (name == null)
                                return;
                            bool isRef = false;
                            Atom tmpAtom2;
                            ValidationObject charProcObject =
                                charProcs == null ? null :
                                ResolveObj(charProcs[name], charProcsObject ?? vobj, out tmpAtom2, ref isRef
                                );
                            // A glyph name without a CharProcs entry marks the font's widths as
                            // inconsistent and raises the skip flag for the next callback.
                            if (charProcObject == null)
                            {
                                type3FontInfo.WidthsInconsistent = true;
                                Marshal.WriteInt32(parameters, 1);
                                return;
                            }
                            // Glyphs is keyed by name, so a later code that maps to the same name
                            // overwrites the earlier width and procedure ID.
                            type3FontInfo.Glyphs[name] = new Type3FontInfo.Glyph(tmpW.Real, charProcObject.Object.ID);
                        }
                        );
                    // Fewer glyphs reported than codes in FirstChar..LastChar make the font fail,
                    // but no message is added here.
                    if (widthCount < widthsCount)
                        retval = false;
                }
            }

            if (!IsPdfAPart1a)
                return retval;

            // On Part 1a, a font without ToUnicode must pass CustomValidateEncoding. Otherwise
            // this error replaces any earlier result with false.
            if (IsNull(Resolve(dict["ToUnicode"], null)) && !CustomValidateEncoding(ref def, dict))
            {
                def.AddErrorFormat(this, PdfAClause.Part1a_3_8, StringFormat(_formatRequiredMissing, "ToUnicode"));
                return false;
            }

            return retval;
        }

        /// <summary>
        /// Compares the WMode declared inside an embedded CMap stream with the WMode entry of its
        /// dictionary. It applies only to Part 1 and only when the CMap is a stream object.
        /// </summary>
        private bool CustomValidateCMap(ref FormatObjectDef<DictDef> def, DictAtom dict, ValidationObject vobj)
        {
            if (!IsPdfAPart1 || vobj == null || !(vobj.Object is StreamObject))
                return true;

            // The WMode of the embedded CMap stream and the WMode entry in the CMap dictionary must match.
            string cmap = vobj.Object.mIndirectObject.InvokeMethod(ObjectMethod.CMapInt32, 0, 0, null);
            // Keeps the managed wrapper reachable until the native InvokeMethod call has returned,
            // so it cannot be collected while its indirect object is in use.
            GC.KeepAlive(vobj.Object);
            // A null result means the stream declares no WMode, which the check treats as an error
            // rather than as a default.
            if (cmap == null)
            {
                def.AddErrorFormat(this, PdfAClause.Part1_3_3_3, " does not define WMode in the embedded CMap stream.");
                return false;
            }

            int val;
            // A value that cannot be parsed as an integer is accepted without comparison.
            if (!Utilities.TryParseInt32(cmap, out val))
                return true;

            NumAtom tmpNum = Resolve(dict["WMode"], null) as NumAtom;
            // A missing or non-numeric WMode entry counts as 0. For example, a stream WMode of 1
            // against an absent entry fails.
            int wmode = tmpNum == null ? 0 : tmpNum.Num;

            if (val != wmode)
            {
                def.AddErrorFormat(this, PdfAClause.Part1_3_3_3, "'s WMode in the CMap dictionary and WMode in the embedded CMap stream are different.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the first descendant CIDFont of a Type 0 font. It reports a subset without
        /// CIDSet, registers metadata from the embedded font file, checks that the CIDSystemInfo of
        /// the CIDFont and CMap are compatible, and on Part 1a checks ToUnicode.
        /// </summary>
        private bool CustomValidateType0Font(ref FormatObjectDef<DictDef> def, DictAtom dict)
        {
            if (!IsPdfAPart1)
                return true;

            ArrayAtom tmpArray = Resolve(dict["DescendantFonts"], null) as ArrayAtom;
            // Only DescendantFonts[0] is examined. A missing or empty array, or a first entry that
            // is not a dictionary, passes.
            DictAtom tmpDict = tmpArray == null || tmpArray.Count <= 0 ? null : Resolve(tmpArray[0], null) as DictAtom;

            if (tmpDict == null)
                return true;

            bool retval = true;

            // A font subset without CIDSet is rejected.

            DictAtom tmpDict2 = Resolve(tmpDict["FontDescriptor"], null) as DictAtom;
            NameAtom nameAtom;
            if (tmpDict2 != null)
            {
                // CIDSet is demanded only when FontName is a subset name as judged by
                // ContentProcessor.FontNameIsSubset. A full font without CIDSet passes.
                if (IsNull(Resolve(tmpDict2["CIDSet"], null)))
                {
                    nameAtom = Resolve(tmpDict2["FontName"], null) as NameAtom;
                    if (nameAtom != null && ContentProcessor.FontNameIsSubset(nameAtom.Text))
                    {
                        def.AddErrorFormat(this, PdfAClause.Part1_3_5, " is a font subset without CIDSet.");
                        retval = false;
                    }
                }

                ValidationObject embeddedFontObj = null;
                bool isRef = false;
                Atom tmpAtom = null;

                // FontFile2 is looked up only for CIDFontType2. For other subtypes,
                // embeddedFontObj and tmpAtom stay null, so FontFile3 is tried instead.
                nameAtom = Resolve(tmpDict["Subtype"], null) as NameAtom;
                if (nameAtom != null && nameAtom.Text == "CIDFontType2")
                    embeddedFontObj = ResolveObj(tmpDict2["FontFile2"], null, out tmpAtom, ref isRef);
                // The embedded font can also be FontFile3.

                if (embeddedFontObj == null && IsNull(tmpAtom))
                {
                    // FontFile3 is tried only when FontFile2 gave neither an object nor a non-null
                    // direct value. isRef is reset because ResolveObj takes it by reference.
                    isRef = false;
                    embeddedFontObj = ResolveObj(tmpDict2["FontFile3"], null, out tmpAtom, ref isRef);
                }

                // Only a font file that resolves to a stream object has its Metadata registered.
                if (embeddedFontObj != null && embeddedFontObj.Object is StreamObject)
                    AddMetadata(embeddedFontObj.Atom as DictAtom, false); // Register any Metadata in the font file's dictionary entry.
            }

            // Unless Encoding is Identity-H/V, the CIDFont and CMap must have compatible CIDSystemInfo.

            DictAtom sysInfo = Resolve(tmpDict["CIDSystemInfo"], null) as DictAtom;
            // Without a CIDSystemInfo dictionary, both the compatibility check and the Part 1a
            // ToUnicode check are skipped.
            if (sysInfo == null)
                return retval;

            bool compatible = true;
            bool identityHV = false;
            nameAtom = null;

            StringAtom tmpStrAtom = Resolve(sysInfo["Registry"], null) as StringAtom;
            string registry = tmpStrAtom == null ? null : tmpStrAtom.Text;
            tmpStrAtom = Resolve(sysInfo["Ordering"], null) as StringAtom;
            string ordering = tmpStrAtom == null ? null : tmpStrAtom.Text;

            // When both Registry and Ordering are absent, compatible stays true and no CMap
            // comparison is made.
            if (registry != null || ordering != null)
            {
                // From here the font is incompatible unless one of the branches below proves
                // otherwise.
                compatible = false;
                Atom tmpAtom2 = Resolve(dict["Encoding"], null);
                nameAtom = tmpAtom2 as NameAtom;

                if (nameAtom != null)
                {
                    string enc = nameAtom.Text;
                    // Identity-H and Identity-V are accepted whatever the registry and ordering.
                    // identityHV is remembered for the ToUnicode rule further down.
                    if (enc == "Identity-H" || enc == "Identity-V")
                    {
                        identityHV = true;
                        compatible = true;
                    }
                    else if (registry != null && ordering != null)
                    {
                        string encoding = enc;
                        // Each predefined CMap name maps to the one ordering it needs. A name not
                        // listed leaves compatible false. For example, Encoding 90ms-RKSJ-H with
                        // Ordering Japan1 passes, but with GB1 it fails.
                        switch (encoding)
                        {
                        case "B5pc-H":
                        case "B5pc-V":
                        case "HKscs-B5-H":
                        case "HKscs-B5-V":
                        case "ETen-B5-H":
                        case "ETen-B5-V":
                        case "ETenms-B5-H":
                        case "ETenms-B5-V":
                        case "CNS-EUC-H":
                        case "CNS-EUC-V":
                        case "UniCNS-UCS2-H":
                        case "UniCNS-UCS2-V":
                        case "UniCNS-UTF16-H":
                        case "UniCNS-UTF16-V":
                            compatible = ordering == "CNS1";
                            break;

                        case "83pv-RKSJ-H":
                        case "90ms-RKSJ-H":
                        case "90ms-RKSJ-V":
                        case "90msp-RKSJ-H":
                        case "90msp-RKSJ-V":
                        case "90pv-RKSJ-H":
                        case "Add-RKSJ-H":
                        case "Add-RKSJ-V":
                        case "EUC-H":
                        case "EUC-V":
                        case "Ext-RKSJ-H":
                        case "Ext-RKSJ-V":
                        case "H":
                        case "V":
                        case "UniJIS-UCS2-H":
                        case "UniJIS-UCS2-V":
                        case "UniJIS-UCS2-HW-H":
                        case "UniJIS-UCS2-HW-V":
                        case "UniJIS-UTF16-H":
                        case "UniJIS-UTF16-V":
                            compatible = ordering == "Japan1";
                            break;

                        case "KSC-EUC-H":
                        case "KSC-EUC-V":
                        case "KSCms-UHC-H":
                        case "KSCms-UHC-V":
                        case "KSCms-UHC-HW-H":
                        case "KSCms-UHC-HW-V":
                        case "KSCpc-EUC-H":
                        case "UniKS-UCS2-H":
                        case "UniKS-UCS2-V":
                        case "UniKS-UTF16-H":
                        case "UniKS-UTF16-V":
                            compatible = ordering == "Korea1";
                            break;

                        case "GB-EUC-H":
                        case "GB-EUC-V":
                        case "GBpc-EUC-H":
                        case "GBpc-EUC-V":
                        case "GBK-EUC-H":
                        case "GBK-EUC-V":
                        case "GBKp-EUC-H":
                        case "GBKp-EUC-V":
                        case "GBK2K-H":
                        case "GBK2K-V":
                        case "UniGB-UCS2-H":
                        case "UniGB-UCS2-V":
                        case "UniGB-UTF16-H":
                        case "UniGB-UTF16-V":
                            compatible = ordering == "GB1";
                            break;
                        }

                        // Even a matching ordering fails unless Registry is exactly "Adobe".
                        if (compatible && registry != "Adobe")
                            compatible = false;
                    }
                }
                else
                {
                    // A dictionary Encoding is an embedded CMap. It is compatible when it builds
                    // on Identity-H or Identity-V through UseCMap; otherwise its own CIDSystemInfo
                    // is compared.
                    DictAtom encodingDict = tmpAtom2 as DictAtom;
                    if (encodingDict != null)
                    {
                        nameAtom = Resolve(encodingDict["UseCMap"], null) as NameAtom;
                        if (nameAtom != null)
                        {
                            string usecmap = nameAtom.Text;
                            if (usecmap == "Identity-H" || usecmap == "Identity-V")
                                compatible = true;
                        }

                        if (!compatible)
                            encodingDict = Resolve(encodingDict["CIDSystemInfo"], null) as DictAtom;
                    }

                    // An Encoding that is neither a name nor a dictionary, or an embedded CMap
                    // without a CIDSystemInfo dictionary, is accepted.
                    if (encodingDict == null)
                        compatible = true;

                    if (!compatible)
                    {
                        tmpStrAtom = Resolve(encodingDict["Registry"], null) as StringAtom;
                        string cmapRegistry = tmpStrAtom == null ? null : tmpStrAtom.Text;

                        // Both Registry and Ordering must match exactly, and null matches null.
                        // Registry Adobe with Ordering Japan1 on the font and Adobe with Korea1 on
                        // the CMap therefore fails.
                        if (registry == cmapRegistry)
                        {
                            tmpStrAtom = Resolve(encodingDict["Ordering"], null) as StringAtom;
                            string cmapOrdering = tmpStrAtom == null ? null : tmpStrAtom.Text;

                            if (ordering == cmapOrdering)
                                compatible = true;
                        }
                    }
                }

                // One error covers every incompatible path. Validation continues so that the Part
                // 1a check can still run.
                if (!compatible)
                {
                    def.AddErrorFormat(this, PdfAClause.Part1_3_3_1, "'s CIDFont and CMap contain incompatible CIDSystemInfo.");
                    retval = false;
                }
            }

            // Part1a only: ToUnicode is required unless the encoding is Identity-H/V or a predefined Adobe ordering.

            if (!IsPdfAPart1a)
                return retval;

            // Fonts on a predefined Adobe ordering (CNS1, Japan1, Korea1 or GB1) are exempt from
            // ToUnicode.
            if (registry == "Adobe" &&
                (ordering == "CNS1" || ordering == "Japan1" || ordering == "Korea1" || ordering == "GB1"))
                return retval;

            // Any non-null ToUnicode satisfies the rule. Its contents are not examined here.
            if (!IsNull(Resolve(dict["ToUnicode"], null)))
                return retval;

            if (!identityHV)
            {
                // When both values were null, the block above never read Encoding, so it is
                // resolved now. When only one is null, nameAtom still holds the name from that
                // block: the Encoding name, or an embedded CMap's UseCMap name.
                if (registry == null || ordering == null)
                {
                    if (registry == null && ordering == null)
                        nameAtom = Resolve(dict["Encoding"], null) as NameAtom;
                    if (nameAtom != null)
                    {
                        string enc = nameAtom.Text;
                        if (enc == "Identity-H" || enc == "Identity-V")
                            identityHV = true;
                    }
                }
            }

            // Without ToUnicode, only an Identity-H or Identity-V encoding passes. This error
            // replaces any earlier result with false.
            if (!identityHV)
            {
                def.AddErrorFormat(this, PdfAClause.Part1a_3_8, StringFormat(_formatRequiredMissing, "ToUnicode"));
                return false;
            }

            return retval;
        }

        /// <summary>
        /// Validates one entry value against its ItemDef. It resolves the value, fires signals,
        /// evaluates constraints and finishes the entry, then validates the nested object in place
        /// or queues a referenced one. vobj0 receives the resolved object, or stays unchanged for a
        /// null value, and outFlags receives the merged item flags.
        /// </summary>
        private bool ValidateItem(
            bool inDict, FormatItemDef def, ItemDef itemDef, Atom atom, ValidationObject vobj, ValidationObject vobjContainer,
            ref ValidationObject vobj0, ValidationContext parentContext, DirectParent directParent, out ItemFlags outFlags
            )
        {
            bool isRef = false;
            Atom atom0 = null;
            // ResolveObj follows references. When it yields an object, that object's atom replaces
            // the direct atom, so atom0 is always the dereferenced value.
            if (!IsNull(atom, inDict))
            {
                vobj0 = ResolveObj(atom, vobj ?? vobjContainer, out atom0, ref isRef);
                if (vobj0 != null)
                    atom0 = vobj0.Atom;
            }
            DefScope defScope = def.Context.DefScope;

            bool retval = true;
            outFlags = itemDef.Flags;
            List<SignalConstraint> constraintList = null;

            // An absent or null value still runs the item's constraint, because "required if
            // signalled" rules must be able to report it.
            if (IsNull(atom0, inDict))
            {
                // Ignore ends validation of this entry successfully. Error marks failure but still
                // lets the entry be finished below.
                ConstraintResult constraintResult = Constraint(ref def, itemDef, null, ref outFlags, ref constraintList);
                switch (constraintResult & ConstraintResult.MainMask)
                {
                case ConstraintResult.Ignore:
                    return true;

                case ConstraintResult.Error:
                case ConstraintResult.ForwardReferenceError:
                    retval = false;
                    break;
                }
                switch (constraintResult & ConstraintResult.MainMask)
                {
                case ConstraintResult.ForwardReferenceOK:
                case ConstraintResult.ForwardReferenceError:
                    // A forward-reference result depends on signals that may be raised later in
                    // the same scope. The null check is therefore deferred until defScope
                    // completes instead of running now.
                    defScope.Completed += new ForwardSignalReferenceNullComplete(this, ref def, itemDef, outFlags, constraintList).Complete;
                    break;
                default:
                    if (!ValidateCompleteNull(ref def, itemDef, outFlags, constraintList))
                        retval = false;
                    break;
                }

                return retval;
            }

            // maxPdfVers collects the highest PDF version required by any definition on the chosen
            // path. It drives the warning below.
            PdfVers maxPdfVers = itemDef.PdfVersion;

            Atom baseAtom = defScope == null ? null : defScope.Atom;
            IResolver resolver = NewResolver(parentContext);

            // GetActualDef fills the shared cached list with the definitions it passed through on
            // the way to actualDef. The list is copied at once so this call keeps its own snapshot
            // after later calls clear and reuse the cached one.
            ItemDef.CachedDef objDefCached = default(ItemDef.CachedDef);
            List<ItemDef> defList = _cache.DefList;
            defList.Clear();
            ItemDef actualDef = itemDef.GetActualDef(resolver, ((vobj0 == null) ? null : vobj0.Object), atom0, baseAtom, defList, ref objDefCached);
            defList = new List<ItemDef>(defList);

            ConstraintResult contraintResult = ConstraintResult.OK;

            if (actualDef != null)
            {
                // Signals fire on itemDef first, then on the path entries from index Count - 2
                // down to 0, and finally on actualDef. Each path entry also contributes its flags
                // and PDF version.
                if (defList.Count > 0)
                {
                    Signal(ref def, itemDef, atom0, vobj0, vobj ?? vobjContainer);
                    for (int i = defList.Count - 2; i >= 0; --i)
                    {
                        if (defList[i].PdfVersion > maxPdfVers)
                            maxPdfVers = defList[i].PdfVersion;
                        outFlags |= defList[i].Flags;
                        Signal(ref def, defList[i], atom0, vobj0, vobj ?? vobjContainer);
                    }
                    if (actualDef.PdfVersion > maxPdfVers)
                        maxPdfVers = actualDef.PdfVersion;
                    outFlags |= actualDef.Flags;
                }
                Signal(ref def, actualDef, atom0, vobj0, vobj ?? vobjContainer);

                // Constraints run on the path from the last entry back to the first, then on
                // actualDef. Their results are OR-ed, so one forward-reference or Include bit
                // anywhere carries through. Any Ignore returns true at once.
                for (int i = defList.Count; i > 0; --i)
                {
                    ConstraintResult tmpConstraintResult = Constraint(ref def, defList[i - 1], atom0, ref outFlags, ref constraintList);
                    switch (tmpConstraintResult & ConstraintResult.MainMask)
                    {
                    case ConstraintResult.Ignore:
                        return true;

                    case ConstraintResult.Error:
                    case ConstraintResult.ForwardReferenceError:
                        retval = false;
                        break;
                    }
                    contraintResult |= tmpConstraintResult;
                }

                ConstraintResult tmpConstraintResult2 = Constraint(ref def, actualDef, atom0, ref outFlags, ref constraintList);
                switch (tmpConstraintResult2 & ConstraintResult.MainMask)
                {
                case ConstraintResult.Ignore:
                    return true;

                case ConstraintResult.Error:
                case ConstraintResult.ForwardReferenceError:
                    retval = false;
                    break;
                }
                contraintResult |= tmpConstraintResult2;
            }

            // Using a definition newer than the one declared for the containing object produces a
            // warning, not an error.
            if (maxPdfVers > def.Def.PdfVersion)
                def.AddWarningForUsing(this, maxPdfVers);

            ItemRef itemRef = null;
            ObjectDef itemObjDef = null;

            if (actualDef != null)
            {
                itemRef = actualDef as ItemRef;
                // For a direct value, the object definition is worked out here. If that definition
                // is a dictionary that must be indirect, IsRef is forced so that ValidateComplete
                // rejects the inline copy.
                if (vobj0 == null)
                {
                    itemObjDef = objDefCached.ConcreteDef;
                    if (itemObjDef == null)
                        itemObjDef = GetDef(objDefCached.RefDef ?? (itemRef == null ? actualDef.ObjectDef : PdfAObjectDefinitions.GetDef(itemRef.Type)),
                            resolver, null, atom0, baseAtom);

                    DictDef itemDictDef = itemObjDef as DictDef;
                    if (itemDictDef != null && (itemDictDef.DictFlags & DictFlags.Indirect) != 0)
                        outFlags |= ItemFlags.IsRef;
                }
            }

            switch (contraintResult & ConstraintResult.MainMask)
            {
            case ConstraintResult.ForwardReferenceOK:
            case ConstraintResult.ForwardReferenceError:
                // As with nulls, completion is deferred when a constraint refers forward.
                // Otherwise the disallowed, unique and reference checks run immediately.
                defScope.Completed += new ForwardSignalReferenceComplete(this, ref def, itemDef, atom, vobj0, outFlags, contraintResult, constraintList).Complete;
                break;
            default:
                if (!ValidateComplete(ref def, outFlags, contraintResult, constraintList, atom, vobj0))
                    retval = false;
                break;
            }

            // No matching definition is reported after the completion checks have run. The message
            // names the expected type unless that type is the abstract default.
            if (actualDef == null)
            {
                itemRef = itemDef as ItemRef;
                itemObjDef = itemRef == null ? itemDef.ObjectDef : PdfAObjectDefinitions.GetDef(itemRef.Type);
                def.AddErrorEntryFormat(this, PdfAClause.None, itemObjDef == null || itemObjDef.TypeNameIsDefaultAbstract ? _msgIsInvalid : StringFormat(_formatIsNot, itemObjDef.TypeName));
                return false;
            }

            // A tree-parent entry must point back to the same node as the parent recorded in the
            // current tree scope. Values are compared by unwrapped atom.
            if ((outFlags & ItemFlags.IsTreeParent) != 0)
            {
                TreeScope treeScope = parentContext.TreeScope;
                if (treeScope != null && (treeScope.Parent == null || treeScope.Parent.UnwrappedAtom != atom0.UnwrappedAtom))
                {
                    def.AddErrorEntryFormat(this, PdfAClause.None, " does not identify its tree parent.");
                    retval = false;
                }
            }
            else if (itemRef != null && vobj0 != null)
            {
                // A referenced object is not validated recursively. It gains a context for its
                // definition and is queued, so an object reached several times is handled through
                // the queue.
                vobj0.AddContext(def.Context.GetChild(objDefCached.RefDef ?? PdfAObjectDefinitions.GetDef(itemRef.Type), itemRef.Flags, atom0, true));
                EnqueueValidation(vobj0, isRef);
            }
            else
            {
                // This branch is reached with itemObjDef null only when vobj0 is non-null, because
                // the direct-value case worked it out above.
                if (itemObjDef == null)
                {
                    itemObjDef = objDefCached.ConcreteDef;
                    if (itemObjDef == null)
                        itemObjDef = GetDef(objDefCached.RefDef ?? (itemRef == null ? actualDef.ObjectDef : PdfAObjectDefinitions.GetDef(itemRef.Type)),
                            resolver, vobj0.Object, atom0, baseAtom);
                }

                SignalConstraint ignoreConstraint = null;
                // When constraints asked to include the value, the clause of the first
                // IgnoredIfNotSignaled constraint is passed down so the child's errors cite that
                // clause.
                if ((contraintResult & ConstraintResult.Include) != 0 && constraintList != null)
                {
                    for (int i = 0; i < constraintList.Count; ++i)
                    {
                        if ((constraintList[i].Flags & ConstraintFlags.IgnoredIfNotSignaled) != 0)
                        {
                            ignoreConstraint = constraintList[i];
                            break;
                        }
                    }
                }

                ValidationContext childContext = def.Context.GetChild(itemObjDef, actualDef.Flags, atom0, itemRef != null);
                // A direct value has no object of its own. It borrows the containing object and
                // entry name for its messages and records its direct parent.
                if (vobj0 == null)
                    childContext.SetDirectParent(ref directParent);
                FormatObjectDef childDef = vobj0 == null ? new FormatObjectDef(itemObjDef, def.Object, childContext, def.EntryFormat, def.Entry) : new FormatObjectDef(itemObjDef, vobj0.Object, childContext);
                PdfAConstraint pdfAConstraint = ignoreConstraint as PdfAConstraint;
                if (!ValidateObject(childDef, pdfAConstraint == null ? PdfAClause.None : pdfAConstraint.Clause, atom0, vobj0, vobj ?? vobjContainer))
                    retval = false;

                // The child context is completed after its object has been validated, which lets
                // deferred forward-reference checks in that scope run.
                childContext.Complete();
            }

            return retval;
        }

        /// <summary>
        /// Finishes an absent entry. It fails only when the entry is required and not also
        /// disallowed; a flag combination with both set passes.
        /// </summary>
        private bool ValidateCompleteNull(ref FormatItemDef def, ItemDef itemDef, ItemFlags flags, List<SignalConstraint> constraintList)
        {
            if ((flags & (ItemFlags.Required | ItemFlags.Disallowed)) == ItemFlags.Required)
            {
                SignalConstraint ignoredConstraint = null;
                Signal ignoredSignal = null;
                // The first RequiredIfSignaled constraint supplies the clause, and its signal's
                // message is appended to explain why the entry is required.
                if (constraintList != null)
                {
                    for (int i = 0; i < constraintList.Count; ++i)
                    {
                        ConstraintFlags constraintFlags = constraintList[i].Flags;
                        if ((constraintFlags & ConstraintFlags.RequiredIfSignaled) != 0)
                        {
                            ignoredConstraint = constraintList[i];
                            ignoredSignal = GetSignal(def.Context, ignoredConstraint.Index);
                            break;
                        }
                    }
                }

                // When the definition fixes a constant value, the message states that value. For
                // example, a missing Type whose definition holds a constant uses the value-bearing
                // format.
                ObjectDef itemObjDef = itemDef.ObjectDef ?? (itemDef.Type == PdfType.Unknown ? null : PdfAObjectDefinitions.GetDef(itemDef.Type));
                string constant = itemObjDef == null ? null : itemObjDef.ConstantValue;
                string msg = constant == null ? StringFormat(_formatRequiredMissing, def.Entry) : StringFormat(_formatRequiredMissingValue, def.Entry, constant);
                if (ignoredSignal != null && ignoredSignal.SignalMessage != null)
                    msg = msg + " (" + ignoredSignal.SignalMessage + ")";

                PdfAConstraint pdfAConstraint = ignoredConstraint as PdfAConstraint;
                def.AddErrorFormat(this, pdfAConstraint == null ? PdfAClause.None : pdfAConstraint.Clause, msg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finishes a present entry. It reports disallowed entries and values that break
        /// uniqueness, then enforces that the entry is or is not an indirect reference.
        /// </summary>
        private bool ValidateComplete(ref FormatItemDef def, ItemFlags flags, ConstraintResult result, List<SignalConstraint> constraintList, Atom atom, ValidationObject vobj)
        {
            if ((flags & ItemFlags.Disallowed) != 0 || (result & ConstraintResult.UniqueObject) != 0)
            {
                bool foundDisallowed = false;
                bool foundUnique = false;

                if (constraintList != null)
                {
                    // The loop stops once both a disallowed report and a uniqueness report have
                    // been made, so each kind is reported at most once per entry.
                    for (int i = 0; i < constraintList.Count && (!foundDisallowed || !foundUnique); ++i)
                    {
                        SignalConstraint constraint = constraintList[i];
                        ConstraintFlags constraintFlags = constraint.Flags;

                        if (!foundDisallowed && (constraintFlags & ConstraintFlags.DisallowedIfSignaled) != 0)
                        {
                            string msg = StringFormat(_formatContains, def.Entry);
                            Signal signal = GetSignal(def.Context, constraint.Index);
                            if (signal != null && signal.SignalMessage != null)
                                msg = msg + " (" + signal.SignalMessage + ")";
                            PdfAConstraint pdfAConstraint = constraint as PdfAConstraint;
                            def.AddErrorFormat(this, pdfAConstraint == null ? PdfAClause.None : pdfAConstraint.Clause, msg);
                            foundDisallowed = true;
                        }

                        // Uniqueness is tracked only for indirect objects. A direct value (vobj
                        // null) is never compared.
                        if (!foundUnique && (constraintFlags & ConstraintFlags.UniqueIndirectObjIfSignaled) != 0 && vobj != null)
                        {
                            PdfAUniqueObjConstraint uniqueConstraint = (PdfAUniqueObjConstraint)constraint;
                            int index = uniqueConstraint.UniqueIndex;
                            // _uniqueIndirectObjList is allocated lazily with a single slot. A
                            // slot holding 0 is unset, so the first object ID seen is stored and
                            // any later, different ID is an error. Seeing the same object again is
                            // accepted.
                            if (_uniqueIndirectObjList == null)
                            {
                                _uniqueIndirectObjList = new int[1];
                                _uniqueIndirectObjList[index] = vobj.Object.ID;
                            }
                            else if (_uniqueIndirectObjList[index] == 0)
                            {
                                _uniqueIndirectObjList[index] = vobj.Object.ID;
                            }
                            else if (_uniqueIndirectObjList[index] != vobj.Object.ID)
                            {
                                string msg = "'s value is not unique.";
                                Signal signal = GetSignal(def.Context, constraint.Index);
                                if (signal != null && signal.SignalMessage != null)
                                    msg = msg + " (" + signal.SignalMessage + ")";
                                def.AddErrorEntryFormat(this, uniqueConstraint.Clause, msg);
                                foundUnique = true;
                            }
                        }
                    }
                }

                // A Disallowed flag with no DisallowedIfSignaled constraint still gets a plain
                // error, without a clause or signal message.
                if ((flags & ItemFlags.Disallowed) != 0 && !foundDisallowed)
                    def.AddErrorFormat(this, PdfAClause.None, StringFormat(_formatContains, def.Entry));
            }

            // IsRef demands that the original atom, before resolution, be a reference. The IsRef
            // forced in ValidateItem for indirect-only dictionaries makes direct copies fail here.
            if ((flags & ItemFlags.IsRef) != 0 && !(atom is RefAtom))
            {
                def.AddErrorEntryFormat(this, PdfAClause.None, _msgIsNotRef);
                return false;
            }

            // IsNotRef is the reverse rule: the value must be written inline.
            if ((flags & ItemFlags.IsNotRef) != 0 && atom is RefAtom)
            {
                def.AddErrorEntryFormat(this, PdfAClause.None, _msgIsRef);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Records each signal of itemDef that the value satisfies in the current context.
        /// Constraints evaluated afterwards can then test it.
        /// </summary>
        private void Signal(ref FormatItemDef def, ItemDef itemDef, Atom atom, ValidationObject vobj, ValidationObject vobjContainer)
        {
            Signal[] signals = itemDef.Signals;
            if (signals == null)
                return;

            for (int i = 0; i < signals.Length; ++i)
            {
                Signal signal = signals[i];
                // A signal already raised in this context is not tested again, so the first match
                // wins.
                if (Signaled(def.Context, signal))
                    continue;

                bool isSignaled = false;
                switch (signal.Type)
                {
                // Existence fires for any non-null value. Text matches a name or string exactly,
                // and Number compares the real value.
                case SignalType.Existence:
                    isSignaled = true;
                    break;
                case SignalType.Text:
                    string text = atom is NameAtom nameAtom ? nameAtom.Text :
                        atom is StringAtom strAtom ? strAtom.Text : null;
                    if (text != null && text == ((TextSignal)signal).Text)
                        isSignaled = true;
                    break;
                case SignalType.Number:
                    if (atom is NumAtom numAtom && numAtom.Real == ((NumberSignal)signal).Number)
                        isSignaled = true;
                    break;
                case SignalType.IntegerFlag:
                    // IntegerFlag fires when any bit of the flag is set. For example, a value of 6
                    // against flag 4 gives 6 & 4 = 4, so it fires, while a value of 3 against 4
                    // does not.
                    if (atom is NumAtom numAtom2 && (numAtom2.Num & ((IntegerFlagSignal)signal).Flag) != 0)
                        isSignaled = true;
                    break;
                case SignalType.Def:
                    if (SignalsDef((DefSignal)signal, def.Object, atom, vobj, vobjContainer))
                        isSignaled = true;
                    break;
                }
                // Signals are stored against the context together with vobj, which is null for a
                // direct value.
                if (isSignaled)
                    Signal(def.Context, vobj, signal);
            }
        }
    }
}
