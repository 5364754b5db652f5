using ImageStoreNET.CMS.Data;

namespace ImageStoreNET.CMS.EPiServerInterfaces
{
    /// <summary>
    /// What the image store needs from the CMS's users: how names are prefixed, the current
    /// user's language and whether a user or group still exists.
    /// </summary>
    public interface ISecurity
    {
        string UserPrefix();

        string GetCurrentUserLanguage();

        bool Exists(User user);
    }
}
