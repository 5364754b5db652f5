// The text measurements RichTextElement.MeasureInto fills and the script's text-extent call reads.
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
