// Restored for the build: the kind of command the native engine sends CommandDispatcher.Dispatch (first int of the
// block); missing in every copy (the 030 copy's twin dispatcher reads its MessageKind, declared nowhere either).
// The engine's numbers are not shown anywhere: native value not shown: distinct placeholder value (lead decision; the
// engine is a stand-in of this project); the members follow the order in which both copies' dispatchers test them.
internal static partial class Interop
{
	private enum CommandKind
	{
		SetResult,
		Initialize,
		QueryFlag,
	}
}
