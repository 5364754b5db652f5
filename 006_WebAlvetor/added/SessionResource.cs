using System;

// Restored for the build: missing from every copy; its members follow from the callers.
// The resource CacheManager's session list keeps beside each automation session: disposed when a session is removed
// by force or its shutdown thread has not finished within the time limit ("the entry's resource is disposed anyway,
// and the shutdown thread keeps running"). Each session records its application's process id as its handle
// (OptionsHandle.SetHandle, from the application window's process) and offers ReleaseHandle, which ends that
// process and which nothing else calls: disposing the resource releases the session's process.
internal partial class SessionResource : IDisposable
{
    private ISettingsStore session;

    public SessionResource(ISettingsStore session)
    {
        this.session = session;
    }

    public void Dispose()
    {
        session.ReleaseHandle();
    }
}
