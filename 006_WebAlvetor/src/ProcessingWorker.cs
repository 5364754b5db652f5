/*
 * Runs a pipe launch server on its own thread and hands out clients, all keyed by one static base
 * path. CreateJob lazily fills a shared serialization cache and builds a server with a fresh
 * formatter. Start runs that server on a new thread, and Stop asks it to stop, waits for the
 * thread, then disposes it. BeginSession counts each client it creates.
 */
using static ManifestStrings;
using System;
using System.Threading;

#pragma warning disable 1591
internal sealed class ProcessingWorker : IDisposable
{
	private static SerializationCache serializationCache;
	private PipeLaunchServer server;
	private Thread thread;

	public ProcessingWorker(){}

	private static string basePath = ResolveString(-42345218);

	private static int activeCount = 0;

	public static string GetBasePath(){ return basePath; }
	public static void SetBasePath( string value ){ basePath=value; }
	public static int GetActiveCount(){ return activeCount; }
	public static void SetActiveCount( int value ) { activeCount=value; }

	internal static PipeProcessClient BeginSession( BinarySerializer serializer )
	{
		// The increment is atomic, but SetActiveCount writes the field directly.
		Interlocked.Increment(ref activeCount);
		return new PipeProcessClient(basePath,serializer);
	}

	internal static PipeLaunchServer CreateJob()
	{
		// The static field is passed by ref so EnsureInitialized can assign it.
		if (serializationCache==null) SerializationCache.EnsureInitialized(ref serializationCache);
		return new PipeLaunchServer(basePath,serializationCache.CreateFormatter());
	}

	public static bool CheckBasePath()
	{
		return PipeLaunchServer.IsServerRunning(basePath);
	}

	/// <summary>
	/// Creates the server and runs it on a new thread.
	/// </summary>
	public void Start()
	{
		server = CreateJob();
		// Start must run before Stop, which uses both server and thread.
		thread = new Thread(new ThreadStart(server.ServeRequests));
		thread.Start();
	}
	/// <summary>
	/// Stops the server
	/// </summary>
	public void Stop()
	{
		server.StopServing();
		// Join blocks until ServeRequests returns.
		thread.Join();
		
		if (server!=null) 
			server.Dispose();
	}
	/// <summary>
	/// Implement IDisposable.
	/// </summary>
	public void Dispose()
	{
		if (server!=null)
			server.Dispose();
	}
#pragma warning restore 1591
}
