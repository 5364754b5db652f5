using System.Collections.Generic;

// Restored for the build: missing from every copy; its members follow from the callers.
// The base of the SWF font characters (GeometryNode: DefineFont; ScannerBase: DefineFont2/3): RecordParser gives
// them their character id (font.Index, IndexedObjectBase's), stores them as the record's ElementHolder and takes
// them back from the id resolver (an IndexedObjectBase) `as GeometryNode / LayerBase / ScannerBase`. The subclasses
// override ElementHolder.Holder (GeometryNode: ElementKind2.Geometry). ChildLists, the glyph outline table, is set
// by the readers of both kinds (ReadFont on a GeometryNode, ReadFontBody on a ScannerBase) and read through
// LayerBase by ShapeRenderer.RenderText, which also asks the font's kind as Kind() (the element kind: Holder).
internal abstract partial class LayerBase : IndexedObjectBase
{
    public List<PathBuilder2>[] ChildLists;

    public ElementKind2 Kind()
    {
        return Holder();
    }
}
