// Restored for the build: the atom's serialised bytes (ExportSettings4 re-serialises a parsed content array with
// `tokens.GetBytes()` and stores them without the enclosing brackets), declared nowhere. Ported from the older copy's
// Atom.Bytes() (030 ABCpdf11 Atoms/Atom.cs: the native data property of its key arug, read with alds(handle, key, 0, 0,
// 0) = this copy's ImageGlueHelpers2.ReadBytesSkipping). The older key list lines up with this copy's LookupKeys two
// places on: its aruc (the ownership query of CloneContainer) = LookupKey4 (EnsureOwned), arue (Clone) = LookupKey6
// (Duplicate), aruf (the stream's dictionary in Factory) = LookupKey7 (Wrap's Stream case); so arug = LookupKey8.
namespace WebAlvetor.IG.Atoms {
    internal abstract partial class Atom {
        public byte[] GetBytes() {
            byte[] bytes = ImageGlueHelpers2.ReadBytesSkipping(handle, LookupKeys.LookupKey8, 0, 0, 0);
            System.GC.KeepAlive(this);
            return bytes;
        }
    }
}
