// Turns the browser engine's result kind into an error: whether it is a success, and its message.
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
