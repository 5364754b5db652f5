/*
 * Resolves cached entries by following chains of reference atoms, turns directive text into
 * formatted errors or warnings, and releases pending resources. ResolveEntry walks references
 * through entriesByKey, creating and caching entries from the source on first sight, then merges
 * inherited state into the entry it ends on. ProcessDirective reads a bracketed count and then
 * flag-prefixed messages, mapping each flag through ClassifyFlag. ReleaseAll calls aasw, then
 * DisposePending, then hands dirtyEntries and pendingTiles to ConfigTables.znk.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
internal sealed partial class ImageFormatDecoder : TokenReaderBase {
    
    /// <summary>
    /// Returns the entry at the end of the reference chain. For example, if entry 5 refers to 9 and
    /// 9 holds no reference, the loop runs twice and returns entry 9.
    /// </summary>
    protected CacheEntry ResolveEntry(int objectNumber, CacheEntry inherited, ref bool selfReferenced) {
        int firstNumber = 0;
        CacheEntry entry;
        int depth = 0;
        do {
            // Caps the walk so cyclic references end. A chain needing more than 11 steps yields
            // null.
            if (++depth > 11) {
                return null;
            }
            // A new entry is cached before its reference is followed, so later lookups reuse it. A
            // null context returns null, and nothing is cached for that number.
            if (!entriesByKey.TryGetValue(objectNumber, out entry)) {
                ParseContext context = source.ansl.wce(objectNumber, false, aany.aaut);
                if (context == null) {
                    return null;
                }
                entry = new CacheEntry(context);
                entriesByKey.Add(objectNumber, entry);
                // Keeps only the first number newly added during this call. If every entry was
                // already cached it stays 0, and selfReferenced is left unchanged.
                if (firstNumber == 0) {
                    firstNumber = objectNumber;
                }
            }
            ReferenceAtom reference = entry.eml as ReferenceAtom;
            // A non-reference atom yields 0, which ends the loop, so object number 0 also acts as
            // the terminator.
            objectNumber = (reference != null) ? reference.ObjectNumber : 0;
        }
        while (objectNumber != 0);
        if (firstNumber != 0 && firstNumber == entry.emk.amud) {
            selfReferenced = true;
        }
        // Inherited values are merged only when emy() is false. enb(false) runs before any merge.
        if (inherited != null && !entry.emy()) {
            entry.enb(false);
            if (inherited.emz() != null) {
                entry.emz().afat(inherited.emz());
                if (!entry.emx()) {
                    entry.ena().afat(entry.emz());
                }
            }
            if (!entry.emx() && inherited.ena() != null) {
                entry.ena().afat(inherited.ena());
            }
        }
        return entry;
    }

    
    public void ReleaseAll() {
        aasw();
        DisposePending();
        ConfigTables.znk(dirtyEntries);
        ConfigTables.znk(pendingTiles);
    }

    
    /// <summary>
    /// Masks out bit 32 before the switch, so 34 and 2 both pick case 2. Values 2 to 8 choose a
    /// kind depending on IsAnyKind, and anything else gives pxm. The return value says whether bit
    /// 32 was set, and callers then report a warning instead.
    /// </summary>
    private bool ClassifyFlag(char flag, out ErrorReporter kind) {
        switch (flag & -33) {
        case 2:
            kind = (IsAnyKind() ? ErrorReporter.qah() : ErrorReporter.pyt());
            break;
        case 3:
            kind = (IsAnyKind() ? ErrorReporter.qaj() : ErrorReporter.pyu());
            break;
        case 4:
            kind = (IsAnyKind() ? ErrorReporter.qah() : ErrorReporter.pyv());
            break;
        case 5:
            kind = (IsAnyKind() ? ErrorReporter.qal() : ErrorReporter.pyw());
            break;
        case 6:
            kind = (IsAnyKind() ? ErrorReporter.qai() : ErrorReporter.pyx());
            break;
        case 7:
            kind = (IsAnyKind() ? ErrorReporter.qah() : ErrorReporter.pyy());
            break;
        case 8:
            kind = ((!IsAnyKind()) ? ErrorReporter.pyz() : ErrorReporter.qak());
            break;
        default:
            kind = ErrorReporter.pxm();
            break;
        }
        return (flag & 32) != 0;
    }

    
    private void ProcessDirective(string text, bool flag, CacheEntry entry) {
        if (text == StringTable.adwg(1990318515)) {
            return;
        }
        if (string.IsNullOrEmpty(text)) {
            AddFormattedError(ErrorReporter.pxm(), StringTable.adwg(1990292256), new object[] { entry.emk.amud });
            return;
        }
        if (!text.StartsWith(StringTable.adwg(1990292299), StringComparison.Ordinal)) {
            AddFormattedError(ErrorReporter.pxm(), StringTable.adwg(1990292319), new object[] { entry.emk.amud, text });
            return;
        }
        // The count comes from the text between index 5 and the first ']' at or after it. It stays
        // -1 if there is no such ']' or the number does not parse. Without a ']', pos becomes 0.
        int count = -1;
        int pos = text.IndexOf(']', 5);
        if (pos > 5 && !NumberParser.gdh(text.Substring(5, pos - 5), out count)) {
            count = -1;
        }
        pos++;
        // With a count of 0, one message follows: its flag character sits right after ']' and its
        // text runs to the end.
        if (count == 0 && pos < text.Length) {
            if (ClassifyFlag(text[pos], out ErrorReporter kind)) {
                AddFormattedWarning(StringTable.adwg(1990292364), new object[] { entry.emk.amud, text.Substring(pos + 1) });
            }
            else {
                AddFormattedError(kind, StringTable.adwg(1990292364), new object[] { entry.emk.amud, text.Substring(pos + 1) });
            }
            return;
        }
        if (count > 0) {
            string numberText = null;
            int done = 0;
            int end;
            while (true) {
                end = ((pos >= text.Length) ? (-1) : text.IndexOf('\u001e', pos + 1));
                if (end < 0) {
                    break;
                }
                if (numberText == null) {
                    // Formatted once, with the invariant number format, and reused for every part.
                    numberText = entry.emk.amud.ToString(TokenReaderBase.GetInvariantNumberFormat());
                }
                if (ClassifyFlag(text[pos], out ErrorReporter partKind)) {
                    AddFormattedWarning(StringTable.adwg(1990292364), new object[] { numberText, text.Substring(pos + 1, end - (pos + 1)) });
                }
                else {
                    AddFormattedError(partKind, StringTable.adwg(1990292364), new object[] { numberText, text.Substring(pos + 1, end - (pos + 1)) });
                }
                if (++done >= count) {
                    if (end + 1 == text.Length) {
                        return;
                    }
                    break;
                }
                pos = end + 1;
            }
        }
        if (text == StringTable.adwg(1990292388)) {
            aarv(entry.emk, text);
        }
        else {
            AddFormattedError(ErrorReporter.pxm(), StringTable.adwg(1990292431), new object[] { entry.emk.amud, entry.emk.amue, (text.Length > 0) ? StringTable.adwg(1990514570) : string.Empty, text });
        }
    }

    private string GetStringValue(AtomDictionary dictionary, string key) {
        // Returns amxf only when the resolved value is a TextAtom, otherwise null.
        if (ResolveAtom(dictionary[key], null) is TextAtom textAtom) {
            return textAtom.amxf;
        }
        return null;
    }

    private static string PinString(string text, ref GCHandle handle) {
        // Null text returns a table string and leaves the handle untouched. Otherwise the pinned
        // handle is written back through ref and stays with the caller.
        if (text == null) {
            return StringTable.adwg(1990523847);
        }
        handle = NativeMemory.ynm(text, GCHandleType.Pinned);
        return NumberParser.geb(NativeMemory.yno(ref handle));
    }

    private void DisposePending() {
        List<PageItem> list = new List<PageItem>();
        // The finally block still handles items collected before WriteDocument threw.
        try {
            WriteDocument(list);
        }
        finally {
            if (list.Count > 0) {
                // BoundsSource is disposed and cleared only when at least one item was collected.
                if (BoundsSource != null) {
                    BoundsSource.Dispose();
                    BoundsSource = null;
                }
                // Walks backwards so RemoveAt does not shift items not yet visited. Only items
                // without aatk remain for the nxj pass.
                int index = list.Count;
                while (index > 0) {
                    PageItem item = list[--index];
                    if (item.aatk != null) {
                        item.aatk.hji = true;
                        item.aatk.Dispose();
                        list.RemoveAt(index);
                    }
                }
                for (int i = 0; i < list.Count; i++) {
                    list[i].aatj.nxj();
                }
            }
        }
    }
}
