using System;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// One use of an image on a page of a site: PageIdentity is "id=5&amp;workid=2" for pages of
    /// this store's sites, or the page URL for others.
    /// </summary>
    [Serializable]
    public class UsedImage
    {
        public int UsedImageId { get; set; }

        public int ImageId { get; set; }

        public string PageIdentity { get; set; }

        public string SitePrefix { get; set; }
    }
}
