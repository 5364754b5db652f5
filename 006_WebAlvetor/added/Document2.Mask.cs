using System;

// Restored for the build: AddPolygonMask(points, isTransparent), called by AddMask with the draw rectangle's closed
// polygon (4 corners + the first repeated, 10 values). No mask entry point is declared in any NativeMethods class
// (the one double-array entry point, NDoc_AddPolyDoubleArray(points, start, count, filled), draws a polygon; its flag
// means filled, not transparency), so it refuses plainly, naming the missing entry point.
partial class Document2
{
    public virtual int AddPolygonMask(double[] points, bool isTransparent)
    {
        throw new NotSupportedException("Document2.AddPolygonMask: no native polygon-mask entry point is declared in this copy.");
    }
}
