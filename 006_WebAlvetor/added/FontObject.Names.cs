// Restored for the build: TemplateSearcher hands `font.MeasureContext` / `template.MeasureContext` to
// ImageGlueHelpers.MeasureTextWidth, whose first parameter is the font's NativeThingHandle (`NativeThingHandle font`):
// the font object's one native handle.
internal sealed partial class FontObject
{
	internal NativeThingHandle MeasureContext { get { return Handle; } }
}
