/*
 * Answers image-store questions about EPiServer pages: whether a page that uses an image still
 * exists, how to describe that use, in what order to list uses, and page names, ids and URLs. Page
 * identities are strings of the form "x=pageId&y=workId", which parsePageIdentity turns into a
 * PageReference. Pages are loaded through GetPageNoAccess, which retries with AccessLevel.NoAccess
 * when the current user is denied. GetFileStatus maps a page's work status to a translated string,
 * and GetParsedUsageInfo compares that string with translated status names to pick an icon or
 * label.
 */
using System;
using System.Collections.Generic;
using System.Web.Hosting;
using EPiServer;
using EPiServer.Core;
using EPiServer.Security;
using EPiServer.Editor;
using EPiServer.Web.Hosting;
using ImageStoreNET.Classes;
using ImageStoreNET.Classes.Data;

using QuasaRo.Common;
using log4net;

namespace QuasaRo.EPiServer5
{
    public class PageImpl : ImageStoreNET.CMS.EPiServerInterfaces.IPage
    {
        /// <summary>
        /// Returns true when the identity cannot be parsed, when loading throws, or when no page
        /// comes back; a page that loads but sits in the recycle bin counts as not deleted here.
        /// </summary>
        public bool IsPageDeleted(string pageIdentity)
        {
            PageData pd = null;

            try
            {
                PageReference pr = parsePageIdentity(pageIdentity);
                pd = GetPageNoAccess(pr);
            }
            catch
            {
                return true;
            }

            return pd == null;
        }

        public string GetParsedUsageInfo(UsedImage image, bool asHtml)
        {
            string currentSitePrefix = ImageStoreNET.Classes.Data.DataFactory.Instance.SitePrefix;

            // Uses recorded under another site prefix are not loaded. An identity starting with
            // "http" is shown as is, or as a link in HTML, and anything else as the prefix, "????"
            // and the raw identity.
            if (currentSitePrefix != image.SitePrefix)
            {
                if (image.PageIdentity.ToLower().StartsWith("http"))
                {
                    if (asHtml)
                        return "<a href=\"" + image.PageIdentity + "\" target=\"_blank\" >" + image.PageIdentity + "</a>";
                    else
                        return image.PageIdentity + "\n";
                }
                else
                {
                    if (asHtml)
                        return image.SitePrefix + "???? [" + image.PageIdentity + "]";
                    else
                        return image.SitePrefix + "???? [" + image.PageIdentity + "]\n";
                }
            }

            string retval = "";

            PageReference pr = parsePageIdentity(image.PageIdentity);

            PageData pd = GetPageNoAccess(pr);

            if (asHtml)
            {
                // Builds "<a ...>Name</a> [id-workId] " with an edit link whose id is
                // pageId_workId; for example, page 12 with work 3 gives "?id=12_3" and "[12-3]".
                retval += "<a href='" + ImageStoreNET.Classes.Data.DataFactory.Instance.IConfig.EditUrl() +"/?id=" + pr.ID + "_" + pr.WorkID + "' target=\"_IS_POPUP_EDIT\">" + pd.PageName + "</a> [" + pr.ID + "-" + pr.WorkID + "] ";

                string fileStatus = GetFileStatus(image);

                if (pd.IsDeleted)
                    retval += "<img src=\"/App_Themes/Default/Images/ExplorerTree/PageTree/FullWasteBasket.gif\" alt=\"" + ImageStoreNET.Classes.TranslateClass.Translate("/pagetypes/pagetype[@name='SysRecycleBin']/name") + "\">";
                else if (fileStatus == ImageStoreNET.Classes.TranslateClass.Translate("/versionstatus/previouslypublished")
                 || fileStatus == ImageStoreNET.Classes.TranslateClass.Translate("/versionstatus/rejected"))
                {
                    retval += "<img src=\"/App_Themes/Default/Images/ExplorerTree/PageTree/Unpublished.gif\" alt=\"" + fileStatus + "\">";
                }
                else
                {
                    // A page that is neither deleted nor unpublished gets no icon. Instead its
                    // name is made bold by opening <b> at the start and closing it before the "["
                    // of the id bracket.
                    retval = "<b>" + retval.Replace("[", "</b>[");
                }
            }
            else
            {
                retval += pd.PageName;
                // The plain-text form is "Name ( Status [ id-workId ]", followed by an optional
                // recycle-bin or previously-published note, then " )\n".
                retval += " ( " + GetFileStatus(image) + " [ " + pr.ID + "-" + pr.WorkID + " ]";

                if (pd.IsDeleted)
                    retval += " " + ImageStoreNET.Classes.TranslateClass.Translate("/pagetypes/pagetype[@name='SysRecycleBin']/name");
                else if (GetFileStatus(image) == ImageStoreNET.Classes.TranslateClass.Translate("/versionstatus/previouslypublished"))
                {
                    retval += " " + ImageStoreNET.Classes.TranslateClass.Translate("/versionstatus/previouslypublished");
                }

                retval += " )\n";
            }

            return retval;
        }

        public UsedImageList SortUsedImages(UsedImageList list)
        {
            // Each of the three buckets keeps the input order. The result lists valid uses first,
            // then previously published or rejected ones, then deleted ones.
            UsedImageList sortedValid = new UsedImageList();
            UsedImageList deleted = new UsedImageList();
            UsedImageList notPublished = new UsedImageList();

            string currentSitePrefix = ImageStoreNET.Classes.Data.DataFactory.Instance.SitePrefix;

            foreach (UsedImage ui in list)
            {
                if (!string.Equals(currentSitePrefix, ui.SitePrefix, StringComparison.CurrentCultureIgnoreCase) )
                {
                    // Pages of other sites are not looked up and go straight into the valid group.
                    sortedValid.Add(ui);
                }
                else
                    try
                    {
                        PageData pageData = GetPageNoAccess(parsePageIdentity(ui.PageIdentity));

                        if (pageData.IsDeleted)
                        {
                            deleted.Add(ui);
                            continue;
                        }

                        PropertyData vs = pageData.Property["PageWorkStatus"];

                        VersionStatus versionStatus = (VersionStatus)(vs as PropertyData).Value;

                        if (versionStatus == VersionStatus.PreviouslyPublished || versionStatus == VersionStatus.Rejected)
                            notPublished.Add(ui);
                        else
                            sortedValid.Add(ui);
                    }
                    catch (Exception e)
                    {
                        Log.Error(String.Format("Error parsing used image {0} with pageIdentity {1}. Current site prefix: {2} image prefix: {3}", ui.UsedImageId, ui.PageIdentity, currentSitePrefix, ui.SitePrefix), e);
                        // A use whose page cannot be parsed or loaded is logged and kept with the
                        // valid ones rather than dropped.
                        sortedValid.Add(ui);
                    }
            }

            UsedImageList retval = new UsedImageList();

            retval.AddRange(sortedValid);
            retval.AddRange(notPublished);
            retval.AddRange(deleted);

            return retval;
        }

        public string GetPageUrl(int pageId)
        {
            PageReference pr = new PageReference(pageId);

            // This GetPage call runs with the current user's access, unlike GetPageNoAccess, so a
            // denied page throws here instead of loading.
            PageData pd = EPiServer.DataFactory.Instance.GetPage(pr);

            return pd.Property["PageLinkURL"].ToString();
        }

        public bool UnifiedFileExists(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                return false;
            }

            // Only a file the virtual path provider returns as a UnifiedFile counts; null or any
            // other file type gives false.
            UnifiedFile file = HostingEnvironment.VirtualPathProvider.GetFile(url) as UnifiedFile;

            if (file != null)
            {
                Log.Debug("UnifiedFile " + url + " exists.");
                return true;
            }
            else
            {
                Log.Debug("UnifiedFile " + url + " doesn't exist.");
                return false;
            }
        }

        public string GetPageNameFromUrl(string url)
        {
            PageReference pr = PageReference.ParseUrl(url);
            // A URL that resolves to no page or to a non-positive id yields null here and -1 in
            // GetPageIdFromUrl.
            if (pr.IsValue() && pr.ID > 0)
            {
                PageData pd = EPiServer.DataFactory.Instance.GetPage(pr);
                if (pd != null)
                {
                    return pd.PageName;
                }
            }

            return null;
        }

        public int GetPageIdFromUrl(string url)
        {
            PageReference pr = PageReference.ParseUrl(url);
            if (pr.IsValue() && pr.ID > 0)
            {
                return pr.ID;
            }

            return -1;
        }

        private PageReference parsePageIdentity(string pageIdentity)
        {
            // Only the values after "=" are used, and their order matters: "id=12&workid=3" gives
            // PageReference(12, 3). A missing pair or a non-number throws, which IsPageDeleted
            // catches and GetParsedUsageInfo lets propagate.
            string[] split = pageIdentity.Split('&');

            int pageId = int.Parse(split[0].Split('=')[1]);
            int workId = int.Parse(split[1].Split('=')[1]);

            PageReference pr = new PageReference(pageId, workId);

            return pr;
        }

        private string GetFileStatus(object that)
        {
            if (that is UsedImage)
                try
                {
                    UsedImage ui = that as UsedImage;

                    if (ui != null)
                    {
                        PageReference pr = parsePageIdentity(ui.PageIdentity);

                        PageData pageData = GetPageNoAccess(pr);

                        PropertyData vs = pageData.Property["PageWorkStatus"];

                        if (vs != null)
                        {
                            VersionStatus versionStatus = (VersionStatus)(vs as PropertyData).Value;

                            // The lower-cased enum name forms the translation key. For example,
                            // PreviouslyPublished becomes "/versionstatus/previouslypublished",
                            // the key GetParsedUsageInfo compares against.
                            return ImageStoreNET.Classes.TranslateClass.Translate("/versionstatus/" +
                                                                        versionStatus.ToString().ToLower());
                        }
                    }
                }
                catch
                {
                }
            // A non-UsedImage argument, a missing status property or any failure returns an empty
            // string.
            return "";
        }

        private PageData GetPageNoAccess(PageReference pr)
        {
            PageData pd = null;

            try
            {
                pd = EPiServer.DataFactory.Instance.GetPage(pr);
            }
            catch (AccessDeniedException)
            {
                // Retries without access checks so that pages the current user may not read can
                // still be described and sorted.
                pd = EPiServer.DataFactory.Instance.GetPage(pr, AccessLevel.NoAccess);
            }
            
            return pd;
        }

        public string GetFileManagerBrowserUrl(string pageId, string folderId, string parentId)
        {
            PageReference pRef = new PageReference(pageId);
            PageReference parentRef = new PageReference(parentId);
            // An empty folderId is passed as folder 0; a non-empty one must parse as an int.
            return HtmlEditor.GetFileManagerBrowserUrl(pRef, parentRef, string.IsNullOrEmpty(folderId) ? 0 : int.Parse(folderId));
        }

        /// <summary>
        /// Shared logger for the existence checks in UnifiedFileExists and the parse errors in
        /// SortUsedImages.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(PageImpl));
    }
}
