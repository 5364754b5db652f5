using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.CMS.EPiServerInterfaces
{
    /// <summary>
    /// What the image store needs from the CMS's pages: whether a page using an image still
    /// exists, and how to show and sort image usages.
    /// </summary>
    public interface IPage
    {
        bool IsPageDeleted(string pageIdentity);

        string GetParsedUsageInfo(UsedImage image, bool asHtml);

        UsedImageList SortUsedImages(UsedImageList list);

        string GetPageUrl(int pageId);

        bool UnifiedFileExists(string url);

        string GetPageNameFromUrl(string url);

        int GetPageIdFromUrl(string url);

        string GetFileManagerBrowserUrl(string pageId, string folderId, string parentId);
    }
}
