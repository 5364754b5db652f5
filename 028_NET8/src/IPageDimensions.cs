/// <summary>
/// Adds page width, height, resolution, page number and a landscape flag to a metric.
/// </summary>
internal interface IPageDimensions : IMetric
{
	double GetPageWidth();

	double GetPageHeight();

	double GetDpi();

	int GetPageNumber();

	bool IsLandscape();
}
