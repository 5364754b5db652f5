internal sealed partial class ChainTracker
{
	public string Name;
}
