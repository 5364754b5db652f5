// Restored for the build: GeckoWorker.LinkFlags, the set of runtime modules to check, missing from every copy.
// GeckoRuntime.CheckLinkError only casts an integer setting to it and masks it numerically (1 = check nothing, mask
// 35326 = all modules) before handing it to FindMissingModules; no member is named, so none is declared.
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
