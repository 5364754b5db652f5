/*
 * Extends the metric and content sources with queries for fixed pitch, bounding box, italic angle
 * and vertical metrics.
 */
#pragma warning disable 1591
#region Using directives


#endregion

internal interface IExtendedMetrics : IIndexedSource, IMetricsProvider, IContentSource
{
	bool IsFixedPitch();

	ArgbColor GetBoundingBox();

	double GetItalicAngle();

	bool HasVerticalMetrics();
}
