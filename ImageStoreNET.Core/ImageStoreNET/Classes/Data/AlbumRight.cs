using System;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// A user's or group's rights on an album; Name carries the security prefix.
    /// </summary>
    [Serializable]
    public class AlbumRight
    {
        public string Name { get; set; }

        public bool IsUser { get; set; }

        public EffectiveAlbumRights Rights { get; set; }
    }
}
