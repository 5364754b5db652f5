// Restored for the build: the text measurements RichTextElement.MeasureInto fills (in output units) and the
// script's text-extent call reads; missing from every copy. A struct: the caller takes default(FontMetrics),
// whose figures stay zero when nothing is measured.
internal sealed partial class RichTextElement
{
	internal struct FontMetrics
	{
		public double Ascent;
		public double Descent;
		public double Width;
		public double Height;
	}
}
