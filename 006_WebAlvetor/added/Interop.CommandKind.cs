// The kind of command the native engine sends CommandDispatcher.Dispatch.
internal static partial class Interop
{
	private enum CommandKind
	{
		SetResult,
		Initialize,
		QueryFlag,
	}
}
