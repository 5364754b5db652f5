namespace Pims.Dal
{
    /// <summary>Remote (external) data sources of features.</summary>
    public interface IRemotesDB
    {
        bool RemoteIsOfSyncType(int remoteId);
    }
}
