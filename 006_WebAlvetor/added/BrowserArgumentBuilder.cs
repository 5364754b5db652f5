// Restored for the build: GeckoWorker.CreateError turns the engine's result kind into an exception: "default kinds
// mean success, so null is returned"; otherwise the exception's message comes from GetKindDescription(kind, detail,
// options) and its retry level from the kind (every BrowserKind member is such a failure kind: the switch names all
// seven). The class is missing from every copy:
// - IsDefaultKind: a result the engine reports that is none of the failure kinds (the success codes are not named
//   anywhere; the engine's numbers behind BrowserKind are not shown either: open);
// - GetKindDescription: the code's own text for each kind is not in the code: a placeholder naming the kind, followed
//   by the engine's detail text.
internal static class BrowserArgumentBuilder
{
	public static bool IsDefaultKind(BrowserKind kind)
	{
		return !System.Enum.IsDefined(typeof(BrowserKind), kind);
	}

	public static string GetKindDescription(BrowserKind kind, string detail, WebAlvetor.IG.Internal.Gecko.GeckoWorker.BaseOptions options)
	{
		return "[BrowserKind." + kind + "]" + (string.IsNullOrEmpty(detail) ? string.Empty : " " + detail);
	}
}
