/// <summary>
/// A page dimension source that also reports closure, a segment, a length and flatness.
/// </summary>
internal interface IPageMetricSource : IDimensionSource, IPageDimensions, IMetric
{
	bool IsClosed();

	Segment GetSegment();

	double GetLength();

	bool IsFlat();
}
