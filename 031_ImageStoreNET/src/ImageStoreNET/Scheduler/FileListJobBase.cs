using System.Collections.Generic;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.CMS.EPiServerInterfaces;

namespace ImageStoreNET.Scheduler
{
    /// <summary>
    /// Rebuilds this site's list of used images from the pages' image lists: each image of a list
    /// on a page that still exists is recorded as used on that page version. Usages recorded by
    /// other sites are kept.
    /// </summary>
    public static class FileListJobBase
    {
        public static string Execute()
        {
            DataFactory factory = DataFactory.Instance;
            string sitePrefix = factory.SitePrefix;
            IPage page = factory.IPage;

            List<ImageList> lists = factory.Read(store => new List<ImageList>(store.ImageLists));
            UsedImageList used = new UsedImageList();
            int deletedPages = 0;
            foreach (ImageList list in lists)
            {
                if (list.PageId <= 0)
                    continue;
                string pageIdentity = "id=" + list.PageId + "&workid=" + list.WorkPageId;
                if (page.IsPageDeleted(pageIdentity))
                {
                    deletedPages++;
                    continue;
                }
                foreach (int imageId in list.ImageIds)
                    used.Add(new UsedImage { ImageId = imageId, PageIdentity = pageIdentity, SitePrefix = sitePrefix });
            }

            factory.Update(store =>
            {
                store.UsedImages.RemoveAll(u => u.SitePrefix == sitePrefix);
                foreach (UsedImage usage in used)
                {
                    usage.UsedImageId = store.NextId();
                    store.UsedImages.Add(usage);
                }
            });

            return string.Format("Registered {0} image usages; skipped {1} image lists on deleted pages", used.Count, deletedPages);
        }
    }
}
