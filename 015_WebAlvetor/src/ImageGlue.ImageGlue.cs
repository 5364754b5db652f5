using System;
using System.Threading;

#region SessionRunner
internal sealed class SessionRunner:IDisposable
{
private static SerializationCache cache;
private EventHandleFactory worker;
private Thread thread;
private static string sessionName=StringTable.adwg(1990413776);
private static int activeCount=0;
public static string GetSessionName()
{
return sessionName;
}
public static void SetSessionName(string name)
{
sessionName=name;
}
public static int GetActiveCount()
{
return activeCount;
}
public static void SetActiveCount(int count)
{
activeCount=count;
}
internal static ProcessLauncherClient CreateSession(RpcChannel channel)
{
// The counter rises for each session but is never decreased here; only SetActiveCount lowers it.
Interlocked.Increment(ref activeCount);
return new ProcessLauncherClient(sessionName,channel);
}
internal static EventHandleFactory CreateWorker()
{
// The shared cache is created lazily on first use, and every worker context comes from it.
if(cache==null)SerializationCache.EnsureInstance(ref cache);
return new EventHandleFactory(sessionName,cache.CreateContext());
}
public static bool IsRunning()
{
return EventHandleFactory.aacx(sessionName);
}
public SessionRunner()
{
}
/// <summary>
/// Start must run before Stop; Stop uses the worker and thread that Start creates.
/// </summary>
public void Start()
{
worker=CreateWorker();
thread=new Thread(new ThreadStart(worker.aadb));
thread.Start();
}
public void Stop()
{
// Signals the worker, then waits for its thread to finish before disposing it.
worker.aadc();
thread.Join();
if(worker!=null)worker.Dispose();
}
public void Dispose()
{
if(worker!=null)worker.Dispose();
}
}
#endregion
