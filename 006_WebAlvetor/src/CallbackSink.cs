/// <summary>
/// Contract with a single parameterless Refresh method for implementers to act on.
/// </summary>
internal interface CallbackSink
{
	void Refresh();
}
