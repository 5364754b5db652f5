/// <summary>
/// A single bool query for whether something is enabled.
/// </summary>
internal interface IEnabledState
{
	bool IsEnabled();
}
