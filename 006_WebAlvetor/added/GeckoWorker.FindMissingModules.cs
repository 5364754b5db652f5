namespace WebAlvetor.IG.Internal.Gecko
{
	internal sealed partial class GeckoWorker
	{
		public static string FindMissingModules(BaseOptions options, LinkFlags flags, ref string error)
		{
			return ResolveRuntimePath(options, (SearchFlags)flags, ref error);
		}
	}
}
