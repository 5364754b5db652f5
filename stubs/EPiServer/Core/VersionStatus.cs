// Stand-in for the EPiServer CMS 5 host API: the work status of a page version.
namespace EPiServer.Core
{
    public enum VersionStatus
    {
        NotCreated,
        CheckedOut,
        CheckedIn,
        Published,
        PreviouslyPublished,
        Rejected
    }
}
