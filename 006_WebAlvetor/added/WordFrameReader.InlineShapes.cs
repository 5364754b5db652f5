static partial class WordFrameReader
{
    public static ParsedElement CreateResult(Office.WdInlineShapeType a, ComObjectWrapper b)
    {
        throw new System.NotSupportedException("Reading a Word inline shape (" + a + ") is not available in this build: its reader is missing.");
    }
}
