// The serializer RemoteProcessProxy.HostCall takes.
internal partial class RemoteProcessHost
{
	internal static BinarySerializer CreateFormatter(SerializationCache cache)
	{
		return cache.CreateFormatter();
	}
}
