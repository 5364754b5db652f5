// Restored for the build: the Word host collects the document's inline shapes that are embedded OLE objects, OLE
// controls or horizontal lines and hands each to WordFrameReader.CreateResult(shape type, shape); the reader has
// only the form-field overload (check box, drop-down, text input by WdFieldType). The inline-shape overload is
// missing from every copy and what it reads from each kind is not shown: it fails plainly.
static partial class WordFrameReader
{
    public static ParsedElement CreateResult(Office.WdInlineShapeType a, ComObjectWrapper b)
    {
        throw new System.NotSupportedException("Reading a Word inline shape (" + a + ") is not available in this build: its reader is missing.");
    }
}
