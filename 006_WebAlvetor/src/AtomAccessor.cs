/// <summary>
/// Implements IAtomAccessor over a Document2 by forwarding each call to the document or its
/// IndirectObjectStore. It keeps no state beyond the document, the kind list and an optional
/// callback fixed at creation. Instances come only from the two Create factories, because the
/// constructor is private.
/// </summary>
internal sealed class AtomAccessor : IAtomAccessor
{
    private Document2 document = null;
    private IntList kind = null;
    private NativeCallDispatcher.DispatchCallback callback = null;
    private AtomAccessor(Document2 document, IntList kind) { this.document = document; this.kind = kind; }
    internal static IAtomAccessor Create(Document2 document, IntList kind) { return new AtomAccessor(document, kind); }
    /// <summary>
    /// Behaves like the two-argument factory but also stores the dispatch callback.
    /// </summary>
    internal static IAtomAccessor Create(Document2 document, IntList kind, NativeCallDispatcher.DispatchCallback callback) { var accessor = new AtomAccessor(document, kind); accessor.callback = callback; return accessor; }
    public int Count() { return document.RootCatalogId; }
    public IntList GetKind() { return kind; }
    public int LookupId(string name) { return document.AddObject(name); }
    public string ReadText(int id, string key) { return document.GetInfo(id, key); }
    public int ReadInt(int id, string key) { return document.GetInfoInt(id, key); }
    public long ReadLong(int id, string key) { return document.ReadLong(id, key); }
    public void WriteValue(int id, string key, string value) { document.SetInfo(id, key, value); }
    public void WriteValue(int id, string key, int value) { document.SetInfo(id, key, value); }
    /// <summary>
    /// Wraps the bytes in a new stream object in the document's store and returns that object's id.
    /// </summary>
    public int Append(byte[] data) { var stream = new StreamObject(document.IndirectObjectStore, data); stream.IsWellFormed(); return stream.ObjectId; }
    /// <summary>
    /// Returns null when the id is not a stream object. Otherwise it copies the native buffer into
    /// a managed array, and the using block releases the buffer. It throws IGException if no buffer
    /// comes back or the buffer exceeds int.MaxValue bytes.
    /// </summary>
    public byte[] ReadBytes(int id) { var stream = document.IndirectObjectStore[id] as StreamObject; if (stream == null) return null; byte[] data; using (var buffer = stream.GetData(true)) { if (buffer == null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42061280) + id.ToString() + ManifestStrings.ResolveString(-42046708)); if (buffer.Length > int.MaxValue) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42061286) + id.ToString() + ManifestStrings.ResolveString(-42061205)); data = new byte[(int)buffer.Length]; NativeInterop.CopyArray(buffer.Address, data, 0, (int)buffer.Length); } return data; }
    /// <summary>
    /// Only raises the object's minimum version, never lowers it. For example, an object at 4 asked
    /// for 5 becomes 5, and one asked for 3 stays at 4.
    /// </summary>
    public void EnsureLength(int id, int version) { var obj = document.IndirectObjectStore[id]; if (obj.MinPdfVersion < version) obj.MinPdfVersion = version; }
}
