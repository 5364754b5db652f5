using System;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// Rights a user needs on an album; None reads the album without a rights check.
    /// </summary>
    [Flags]
    public enum EffectiveAlbumRights
    {
        None = 0,
        Read = 1,
        Edit = 2,
        Admin = 4
    }
}
