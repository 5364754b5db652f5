namespace WebAlvetor.IG.Internal.Gecko
{
	internal sealed partial class GeckoWorker
	{
		[System.Flags]
		internal enum LinkFlags
		{
		}
	}
}
