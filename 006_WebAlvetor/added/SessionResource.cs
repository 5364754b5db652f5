using System;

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
