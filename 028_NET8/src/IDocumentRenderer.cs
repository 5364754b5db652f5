using System;
using System.IO;

/// <summary>
/// A disposable rendering target that accepts pages, paths, text, shapes and images, along with
/// clips, styles, transforms, groups, metadata and raw streams, and can be flushed. TryAddImage
/// reports with a bool whether it took the image.
/// </summary>
internal interface IDocumentRenderer : IDisposable
{
	RendererState GetState();

	void WriteStream(StreamDescriptor descriptor, Stream stream);

	void ApplyFilter(RenderFilter filter);

	void AddPage(PageInfo page);

	void Flush();

	bool TryAddImage(ImageItem image);

	void DrawPath(PathItem path);

	void DrawText(TextItem text);

	void SetClip(ClipRegion clip);

	void BeginGroup();

	void EndGroup();

	bool HasContent(ContentItem item);

	void ApplyStyle(StyleInfo style);

	void RenderShape(ShapeItem shape);

	void ApplyTransform(TransformInfo transform);

	void SetMetadata(MetadataInfo metadata);
}
