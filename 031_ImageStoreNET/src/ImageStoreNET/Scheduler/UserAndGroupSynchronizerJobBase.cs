using System.Collections.Generic;
using System.Linq;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.CMS.Data;
using ImageStoreNET.CMS.EPiServerInterfaces;

namespace ImageStoreNET.Scheduler
{
    /// <summary>
    /// Removes the album rights of users and groups that no longer exist in the CMS.
    /// </summary>
    public static class UserAndGroupSynchronizerJobBase
    {
        public static string Execute()
        {
            DataFactory factory = DataFactory.Instance;
            ISecurity security = factory.ISecurity;

            List<AlbumRight> rights = factory.Read(store => store.Albums.SelectMany(a => a.Rights).ToList());
            HashSet<string> removed = new HashSet<string>();
            foreach (AlbumRight right in rights)
                if (!removed.Contains(right.Name) && !security.Exists(new User(right.Name, right.IsUser)))
                    removed.Add(right.Name);

            int references = 0;
            if (removed.Count > 0)
                factory.Update(store =>
                {
                    foreach (Album album in store.Albums)
                        references += album.Rights.RemoveAll(r => removed.Contains(r.Name));
                });

            return string.Format("Removed {0} album rights of {1} removed users and groups", references, removed.Count);
        }
    }
}
