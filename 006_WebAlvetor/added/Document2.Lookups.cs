using System;

// Restored for the build: Document2 calls written from their callers (no copy declares them):
// - Catalog: ActionResolver reads `DocumentSource.Catalog.ReadString(objectNumber, key, callback)` and then keeps
//   DocumentSource alive "until the catalog read returns" (the GC.KeepAlive every call on the native document is
//   followed by): a read by (object id, key, dispatch callback) is the native document's GetStringAttribute
//   (NDoc_GetInfo), so Catalog is the native document, as FontCache is (Document2.Names.cs); ReadString is added to
//   NativeHandle5 (NativeHandle5.Names.cs style) over GetStringAttribute.
// - FindFont(name, encoding) = AddFont(name, encoding): FontObject.MergeWithExisting takes 0 as "no font of that
//   name" and, for a found id, first refreshes the catalog "so the object store can return the font found by id"
//   (the id may be of an object the call has just added, as the native AddFont does); AddFont is the one
//   (string, TextEncoding) -> int member (FindKey(name, Latin) is another caller's name for it).
// - GetKeyIndex(text) = AddObject(text): ReportWriter asks for a row twice with the same argument (EnsureRows'
//   firstRow/secondRow) and writes each with SetValue(row, key, value): a new object per call, made from the
//   dictionary text (AddName/CloneObject are other callers' names for AddObject).
// - GetObjectId(name): AtomAccessor's LookupId(name), the same (string) -> int slot beside the id-keyed reads and
//   writes as ReadOptions.DocumentAdapter's GetKeyIndex(name); judgement: AddObject as there (nothing calls
//   LookupId); alternative AddFont(name) (the adapter's FindKey).
// - HasInfo(id, key) = ReadBool(id, key): HasResource(id) ("while (HasResource(id)) { AddPage; ChainText … }", the older
//   Chainable loop) asks a yes/no of the text object; ReadBool is the document's one (int, string) -> bool reader (GetFlag
//   and GetBoolOption are other callers' names for it).
// - ImportInternal(image, b, e, g): the four callers (AddImageObject, ImageGlue8/9 Bitmap, ReadOptions, PixMap) pass a
//   ManagedImage and three flags; the declared form takes the image's engine handle plus an optional second image
//   (ImageHandle2?) that ImageGlueHelpers2.ExtractFrameIndex only uses when it has a value: this form passes
//   ManagedImage.Engine and no second image.
// - FindNext(id): judgement, the older Doc's Flatten ("Flattens and compresses the current page … Zero if successful
//   otherwise number of items that could not be flattened"): FindNext() = FindNext(-1) sits between SetInfo and Clear, where
//   the older Doc (030 ABCpdf3 Doc.cs) declares Flatten() = mDoc.Flatten(); -1 is the current page as in AddPage(-1); NDoc_Flatten
//   (doc, id) is declared and wrapped nowhere else; PageRenderer3.FinishJob calls it once per OCR page that got words (the
//   drawn text merged into the page), ImageGlue7's XExport right before saving vector output. Alternative: none shown.
partial class Document2
{
    public virtual int FindNext(int id)
    {
        int r = nativeDocument.FlattenPage(id);
        GC.KeepAlive(this);
        return r;
    }

    public bool HasInfo(int id, string key) { return ReadBool(id, key); }

    internal int ImportInternal(ManagedImage image, bool b, bool e, bool g)
    {
        int r = ImportInternal(image.Engine, b, e, g, null, false);
        GC.KeepAlive(image);
        return r;
    }

    internal NativeHandle5 Catalog { get { return nativeDocument; } }

    public int FindFont(string name, TextEncoding encoding) { return AddFont(name, encoding); }

    public int GetKeyIndex(string text) { return AddObject(text); }

    public int GetObjectId(string text) { return AddObject(text); }
}
