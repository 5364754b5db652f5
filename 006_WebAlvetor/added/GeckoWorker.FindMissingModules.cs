// Restored for the build: GeckoRuntime.CheckLinkError asks GeckoWorker.FindMissingModules(options, link flags,
// ref text) for the runtime's missing modules and reads the result exactly as ResolveRuntimePath(options, search
// flags, ref error) documents its own: null = every check passed, empty = the runtime file was not found (no folder
// named), else the path where a check stopped (its folder named), with the error text appended after the message.
// The link flags are the setting's bits masked with 35326, which leaves out bit 0 (SearchFlags.UseCache: a link check
// is never cached); they are the search flags of the components to check: the same method.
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
