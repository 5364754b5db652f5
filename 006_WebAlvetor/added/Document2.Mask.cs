using System;

// AddPolygonMask, called by AddMask with the draw rectangle's closed polygon.
partial class Document2
{
    public virtual int AddPolygonMask(double[] points, bool isTransparent)
    {
        throw new NotSupportedException("Document2.AddPolygonMask: no native polygon-mask entry point is declared in this copy.");
    }
}
