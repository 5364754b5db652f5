// Restored for the build: ModelExporter.AddMeshSurface marks the scene for rebuild when `texture.GetResources()
// .HasTransparency` (the texture's frame). The frame's one such flag is Packed: the pixels are 4 bytes each with alpha
// (ImageGlue9's CreateInput takes it as force32BitsPerPixel: "4 bytes per pixel when packed and 3 otherwise"); it is
// what PatternBase/DeferredTag.HasPatternFlag answer when PdfImageSupport keeps an original format only for an image
// with "no shape or pattern that needs them".
internal sealed partial class PixelBuffer
{
	public bool HasTransparency { get { return Packed; } }
}
