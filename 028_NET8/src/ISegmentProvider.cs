/// <summary>
/// A scale source and glyph lookup that also yields a single segment.
/// </summary>
internal interface ISegmentProvider : IScaleSource, IGlyphLookup
{
	Segment GetSegment();
}
