/*
 * Declares two disposable contracts. The first is a document writer that writes streams, headers,
 * trailers, fonts, colors, shadings, patterns and annotations between page markers, and can test
 * for or remove items. The second is a graphics state that takes a transform and bounds and
 * reports its left and top. The matrix is passed as an in parameter, which means a read-only
 * reference.
 */
using System;

internal interface IDocumentWriter : IDisposable
{
    PdfReader GetReader();
    void WriteStream(DocumentStore store, System.IO.Stream stream);
    void AddEntry(EntryInfo entry);
    void AddResource(ResourceItem item);
    void Flush();
    bool ContainsItem(ItemFilter filter);
    void WriteAnnotation(AnnotationItem annotation);
    void WriteHeader(HeaderInfo header);
    void WriteTrailer(TrailerInfo trailer);
    void BeginPage();
    void EndPage();
    bool RemoveItem(ResourceKey key);
    void WriteFont(FontItem font);
    void WriteColor(ColorValue color);
    void WriteShading(ShadingItem shading);
    void WritePattern(PatternItem pattern);
}
internal interface IGraphicsState : IDisposable
{
    void SetTransform(in Geometry.TransformMatrix matrix);
    double GetLeft();
    double GetTop();
    void SetBounds(double left, double top, double right, double bottom);
}
