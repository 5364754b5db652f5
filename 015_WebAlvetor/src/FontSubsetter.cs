/*
 * Decides whether an embedded font can be subset and rewrites it to cover only the glyphs a text
 * needs. Load inspects the font's encoding, flags, subtype, descriptor and data stream, and
 * returns null when any check fails. Subset opens the stream lazily, builds a set of glyph codes
 * or glyph names from the text, and asks the reader for the reduced font bytes. When those bytes
 * differ and the rewritten stream is smaller, it copies the stream, the descriptor and, for
 * composite fonts, the descendant, registers the copies and relinks them. fontBytes and length
 * track the current font data between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.IG.Atoms;

internal sealed partial class FontSubsetter {
    public FontObject source;
    public FontObject target;
    public ParseContext node;
    public ContentStream dataStream;
    public bool isStandardFont;
    public byte[] fontBytes;
    public int length;
    public afp reader;
    private FontSubsetter() { }
    public static FontSubsetter Load(FontObject font) {
        if (null==font) return null;
        FontObject descendant=null;
        string encoding=Atom.albc(font.nxd(Atom.albi(font.amuj,StringTable.adwg(1990482910))));
        // True only when the encoding entry equals one of two fixed names; this switches Subset to
        // selecting glyph codes instead of names.
        bool standard=null!=encoding&&(encoding==StringTable.adwg(1990643038)||encoding==StringTable.adwg(1990643055));
        // Symbolic fonts are rejected unless the encoding is standard.
        if (!standard&&FontObject.DescriptorFlagsEnum.Symbolic==(font.DescriptorFlags&FontObject.DescriptorFlagsEnum.Symbolic)) return null;
        if (font.IsComposite) {
            Atom descendants=font.nxd(Atom.albi(font.amuj,StringTable.adwg(1990473304)));
            // A composite font subsets its first descendant; a missing or non-font first entry
            // rejects it.
            descendant=font.nxf(Atom.albi(descendants,0)) as FontObject;
            if (null==descendant) return null;
        } else {
            string subtype=Atom.albc(font.nxd(Atom.albi(font.amuj,StringTable.adwg(1990499613))));
            // A simple font must have one of two subtypes and then acts as its own descendant.
            if (subtype!=StringTable.adwg(1990482084)&&subtype!=StringTable.adwg(1990482169)) return null;
            descendant=font;
        }
        ParseContext descriptor=font.nxf(Atom.albi(descendant.amuj,StringTable.adwg(1990496810)));
        if (null==descriptor) return null;
        ContentStream stream=font.nxf(Atom.albi(descriptor.amuj,StringTable.adwg(1990480059))) as ContentStream;
        if (null==stream) return null;
        string streamType=Atom.albc(font.nxd(Atom.albi(stream.amuj,StringTable.adwg(1990499613))));
        // The embedded stream must also have one of two subtypes; anything else makes Load return
        // null.
        if (streamType!=StringTable.adwg(1990483044)&&streamType!=StringTable.adwg(1990483049)) return null;
        return new FontSubsetter(){source=font,target=descendant,node=descriptor,dataStream=stream,isStandardFont=standard};
    }

    public void OpenStream() {
        // A stream that fails qkn aborts with an exception; otherwise its bytes and amwz become
        // the baseline that Subset compares against.
        if (!dataStream.qkn()) throw new Exception(StringTable.adwg(1990331508));
        fontBytes=dataStream.qkd();
        dataStream.qkj();
        length=dataStream.amwz;
        reader=new afp(new MemoryStream(fontBytes));
    }

    public bool Subset(string text, SubsetMode mode) {
        if (null==reader) OpenStream();
        HashSet<string> names = null;
        HashSet<uint> glyphs = null;
        if (isStandardFont) {
            if (mode==default(SubsetMode)) {
                glyphs=new HashSet<uint>();
                HashSet<char> chars = new HashSet<char>(text);
                // Default mode keeps glyph codes whose mapped character occurs in the text, plus
                // every code in GlyphToUnicodeStrings whatever the text.
                foreach (KeyValuePair<char, char> pair in this.source.GlyphToUnicodeMap) {
                    if (chars.Contains(pair.Value)) glyphs.Add(pair.Key);
                }

                foreach (KeyValuePair<char, string> pair in this.source.GlyphToUnicodeStrings) {
                    glyphs.Add(pair.Key);
                }
            }
            else {
                glyphs=new HashSet<uint>();
                // Any other mode takes each character code as a glyph code, e.g. "AB" selects 65
                // and 66.
                foreach (char c in text) glyphs.Add(c);
            }
        }
        else {
            if (mode==default(SubsetMode)) {
                names=reader.mts(text);
            }
            else {
                // Reads two comma-separated name tables for this font from the document.
                string[] baseNames=this.source.amuk.__n76126fbaae91aded22f5007c(this.source.amud,StringTable.adwg(1990331537)).Split(new char[]{','});
                string[] overrideNames=this.source.amuk.__n76126fbaae91aded22f5007c(this.source.amud,StringTable.adwg(1990331564)).Split(new char[]{','});
                // With fewer than 256 base names, the reader maps the text itself using the
                // override names.
                if (baseNames==null || baseNames.Length < 256) names=reader.mtt(text,overrideNames);
                else {
                    names=new HashSet<string>();
                    foreach (char c in text) {
                        // Otherwise a non-empty override name at the character's code wins, else
                        // the base name at that code; codes past both tables add nothing.
                        string mapped=overrideNames!=null&&c<overrideNames.Length? overrideNames[c]:null;
                        if (!string.IsNullOrEmpty(mapped)) names.Add(mapped);
                        else if (c<baseNames.Length) names.Add(baseNames[c]);
                    }
                }
            }
        }
        // Only one of names and glyphs was set, depending on the branch taken.
        byte[] subset=reader.mtu(names,glyphs);
        bool changed=!SameBytes(subset,fontBytes);
        if (changed) {
            // The stream is copied with nwo and registered through wcj before the subset bytes are
            // written into the copy.
            dataStream=dataStream.nwo() as ContentStream;
            source.amul.wcj(dataStream);
            dataStream.qko();
            dataStream.__n431e962aca91ade8a5db3538(subset);
            dataStream.qkj();
            // Construct new fonts only if they're smaller than the current one
            changed=dataStream.amwz<length;
            if (changed) {
                // Differing amud values mean a composite font, whose descendant is copied too and
                // recorded in the font through WriteStoredIdentity.
                bool copyDescendant=source.amud!=target.amud;
                if (copyDescendant) {
                    target=target.nwo() as FontObject;
                    source.amul.wcj(target);
                    source.WriteStoredIdentity(target.amud);
                }
                // The descriptor is copied, one entry is removed, the descendant copy or the
                // simple font is pointed at it, and it is linked to the new stream under the same
                // key that Load read the stream from.
                node=node.nwo();
                source.amul.wcj(node);
                Atom.albj(node.amuj,StringTable.adwg(1990480037));
                if (copyDescendant) target.WriteNativeInt(node.amud);
                else source.WriteNativeInt(node.amud);
                Atom.albk(node.amuj,StringTable.adwg(1990480059),new ReferenceAtom(dataStream));
            }
        }
        // fontBytes is replaced only when the subset was kept, while length is always reread from
        // the current dataStream.
        fontBytes=changed?subset:fontBytes;
        length=dataStream.amwz;
        return changed;
    }

    public static bool SameBytes(byte[] first, byte[] second) {
        // Checks the lengths first, then compares byte by byte; a null argument throws.
        if (first.Length!=second.Length) return false;
        for (int i=0;i<first.Length;i++) {
            if (first[i]!=second[i]) return false;
        }
        return true;
    }
}
