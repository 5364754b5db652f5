namespace WebAlvetor.IG.Internal.Gecko
{
	internal sealed partial class GeckoWorker
	{
		private partial struct NameHolder
		{
			public static NameHolder[] Entries
			{
				get { throw new System.NotSupportedException("The browser runtime's component table is not available in this build."); }
			}
		}
	}
}
