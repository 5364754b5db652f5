/*
 * Reads typed values out of atoms through their native handles, using the native document of the
 * ObjectCollection held as Source. There are three overload families: by integer index, by string
 * key, and for the atom's own value. Array and map forms read every indexed or keyed entry at
 * once. Each read passes a constant that differs by reader kind, and the int and double readers
 * share one. After each native call, GC.KeepAlive on the source and the atom keeps both reachable
 * until that call has returned. A null atom yields null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed partial class AtomValueReader
{
    private ObjectCollection source = null;
    private AtomValueReader() { /* nop */ }
    public AtomValueReader(ObjectCollection source) { SetSource(source); }
    public ObjectCollection Source() { return source; }
    public void SetSource(ObjectCollection value) { source = value; }
    /// <summary>
    /// If the found flag is false the result is null. Otherwise any nonzero int is true, so 2 reads
    /// as true and 0 as false.
    /// </summary>
    public bool? TryGetBool(Atom atom, int index) { var value = 0; var found = atom != null && atom.Handle.ReadInt32(Source().nativeDocument, -2147483647, index, ref value); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return value != 0; }
    public int? TryGetInt(Atom atom, int index) { var value = 0; var found = atom != null && atom.Handle.ReadInt32(Source().nativeDocument, -2147483646, index, ref value); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return value; }
    /// <summary>
    /// Passes the same constant as TryGetInt but reads a double through ReadDouble.
    /// </summary>
    public double? TryGetDouble(Atom atom, int index) { var value = 0d; var found = atom != null && atom.Handle.ReadDouble(Source().nativeDocument, -2147483646, index, ref value); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return value; }
    public string GetString(Atom atom, int index) { var value = atom != null ? atom.Handle.ReadString(Source().nativeDocument, -2147483644, index) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return value; }
    public string GetText(Atom atom, int index) { var value = atom != null ? atom.Handle.ReadString(Source().nativeDocument, -2147483640, index) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return value; }
    /// <summary>
    /// Reads an object id at the index and resolves it through Source's indexer. A missing entry
    /// gives null before any lookup happens.
    /// </summary>
    public IndirectObject GetElement(Atom atom, int index) { var id = 0; var found = atom != null && atom.Handle.ReadInt32(Source().nativeDocument, -2147483392, index, ref id); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return Source()[id]; }
    /// <summary>
    /// Reads all indexed entries in one native call and passes defaultValue through to the handle.
    /// </summary>
    public int[] GetIntArray(Atom atom, int defaultValue) { var values = atom != null ? atom.Handle.GetIndexedInt32s(Source().nativeDocument, 2, defaultValue) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return values; }
    public double[] GetDoubleArray(Atom atom, double defaultValue) { var values = atom != null ? atom.Handle.GetIndexedDoubles(Source().nativeDocument, 2, defaultValue) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return values; }
    public string[] GetStringArray(Atom atom) { var values = atom != null ? atom.Handle.EnumIndexedStrings(Source().nativeDocument, 4) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return values; }
    public string[] GetNameArray(Atom atom) { var values = atom != null ? atom.Handle.EnumIndexedStrings(Source().nativeDocument, 8) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return values; }
    /// <summary>
    /// The key forms mirror the index forms but use a different set of constants, and a key that is
    /// not found gives null.
    /// </summary>
    public bool? TryGetBool(Atom atom, string key) { var value = 0; var found = atom != null && atom.Handle.ReadInt32(Source().nativeDocument, 1, key, ref value); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return value != 0; }
    public int? TryGetInt(Atom atom, string key) { var value = 0; var found = atom != null && atom.Handle.ReadInt32(Source().nativeDocument, 2, key, ref value); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return value; }
    public double? TryGetDouble(Atom atom, string key) { var value = 0d; var found = atom != null && atom.Handle.ReadDouble(Source().nativeDocument, 2, key, ref value); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return value; }
    public string GetString(Atom atom, string key) { var value = atom != null ? atom.Handle.ReadString(Source().nativeDocument, 4, key) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return value; }
    public string GetText(Atom atom, string key) { var value = atom != null ? atom.Handle.ReadString(Source().nativeDocument, 8, key) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return value; }
    public IndirectObject GetElement(Atom atom, string key) { var id = 0; var found = atom != null && atom.Handle.ReadInt32(Source().nativeDocument, 256, key, ref id); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return Source()[id]; }
    /// <summary>
    /// The map forms return the keyed entries as a dictionary from key to value, and also pass
    /// defaultValue to the handle where one is taken.
    /// </summary>
    public Dictionary<string, int> GetIntMap(Atom atom, int defaultValue) { var values = atom != null ? atom.Handle.EnumMappedInt32s(Source().nativeDocument, 2, defaultValue) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return values; }
    public Dictionary<string, double> GetDoubleMap(Atom atom, double defaultValue) { var values = atom != null ? atom.Handle.EnumMappedDoubles(Source().nativeDocument, 2, defaultValue) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return values; }
    public Dictionary<string, string> GetStringMap(Atom atom) { var values = atom != null ? atom.Handle.EnumMappedStrings(Source().nativeDocument, 4) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return values; }
    public Dictionary<string, string> GetNameMap(Atom atom) { var values = atom != null ? atom.Handle.EnumMappedStrings(Source().nativeDocument, 8) : null; GC.KeepAlive(Source()); GC.KeepAlive(atom); return values; }
    /// <summary>
    /// The own-value forms take the native path only for a ReferenceAtom2 when Source is set.
    /// Otherwise they cast to the direct atom class, here BooleanAtom, and return null for any
    /// other class.
    /// </summary>
    public bool? TryGetBool(Atom atom) { if (atom is ReferenceAtom2 && Source() != null) { var value = 0; var found = atom.Handle.ReadOwnInt32(Source().nativeDocument, 1, ref value); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return value != 0; } var boolean = atom as BooleanAtom; if (boolean == null) return null; return boolean.Value; }
    /// <summary>
    /// A NumberAtom is read through IntValue here and through RealValue in TryGetDouble.
    /// </summary>
    public int? TryGetInt(Atom atom) { if (atom is ReferenceAtom2 && Source() != null) { var value = 0; var found = atom.Handle.ReadOwnInt32(Source().nativeDocument, 2, ref value); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return value; } var number = atom as NumberAtom; if (number == null) return null; return number.IntValue; }
    public double? TryGetDouble(Atom atom) { if (atom is ReferenceAtom2 && Source() != null) { var value = 0d; var found = atom.Handle.ReadOwnDouble(Source().nativeDocument, 2, ref value); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return value; } var number = atom as NumberAtom; if (number == null) return null; return number.RealValue; }
    /// <summary>
    /// StringAtom backs GetString and NameAtom backs GetText, so the two differ only in which atom
    /// class and constant they accept.
    /// </summary>
    public string GetString(Atom atom) { if (atom is ReferenceAtom2 && Source() != null) { var value = atom.Handle.ReadOwnString(Source().nativeDocument, 4); GC.KeepAlive(Source()); GC.KeepAlive(atom); return value; } var text = atom as StringAtom; if (text == null) return null; return text.Text; }
    public string GetText(Atom atom) { if (atom is ReferenceAtom2 && Source() != null) { var value = atom.Handle.ReadOwnString(Source().nativeDocument, 8); GC.KeepAlive(Source()); GC.KeepAlive(atom); return value; } var name = atom as NameAtom; if (name == null) return null; return name.Text; }
    /// <summary>
    /// Without a ReferenceAtom2 and a Source there is no object id to resolve, so this overload
    /// returns null for every direct atom.
    /// </summary>
    public IndirectObject GetElement(Atom atom) { if (atom is ReferenceAtom2 && Source() != null) { var id = 0; var found = atom.Handle.ReadOwnInt32(Source().nativeDocument, 256, ref id); GC.KeepAlive(Source()); GC.KeepAlive(atom); if (!found) return null; return Source()[id]; } return null; }
}
