// Restored for the build: RemoteProcessProxy.HostCall takes its serializer from RemoteProcessHost.CreateFormatter(cache);
// the cache's own CreateFormatter() makes the formatter that shares the cache, with the cross-process context
// (ProcessingWorker and CodecSessionPool call it directly): the static forwards to it.
internal partial class RemoteProcessHost
{
	internal static BinarySerializer CreateFormatter(SerializationCache cache)
	{
		return cache.CreateFormatter();
	}
}
