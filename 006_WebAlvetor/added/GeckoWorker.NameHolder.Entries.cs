// Restored for the build: GeckoWorker's runtime search reads NameHolder.Entries, the table of the runtime's files
// (entry 0 the runtime file itself, then its components, each with its check mode, expected version or product
// text and the search kind that includes it). The table is missing from every copy and its file names and versions
// are not shown: reading it fails plainly (reached only once a runtime file has been found).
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
