// The worker-process host's message resources.
internal static class ValidationMessages
{
	private static string Placeholder(string key)
	{
		return "[ValidationMessages." + key + "]";
	}

	internal static string InvalidOperation => Placeholder(nameof(InvalidOperation));

	internal static string InvalidOperationHostCallCompleted => Placeholder(nameof(InvalidOperationHostCallCompleted));

	internal static string InvalidOperationHostCallNotCompleted => Placeholder(nameof(InvalidOperationHostCallNotCompleted));

	internal static string NotSerializable => Placeholder(nameof(NotSerializable));

	internal static string RemoteCallExceptionThrown => Placeholder(nameof(RemoteCallExceptionThrown));

	internal static string RemoteCallFailed => Placeholder(nameof(RemoteCallFailed));

	internal static string RemoteMethodInvalidProgress => Placeholder(nameof(RemoteMethodInvalidProgress));

	internal static string RemoteMethodProgressByRef => Placeholder(nameof(RemoteMethodProgressByRef));

	internal static string StackEnded => Placeholder(nameof(StackEnded));
}
