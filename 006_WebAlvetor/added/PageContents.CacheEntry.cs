internal partial class PageContents
{
	internal sealed class CacheEntry
	{
		public DeferredText Text;
		public int afrc;
	}
}
