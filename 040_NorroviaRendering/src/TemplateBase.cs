/*
 * Supplies helpers to Razor-compiled templates: the current page view, navigation, consents,
 * translation, cached file reads and HTTP/2 push. The Template property reads the template from
 * the RazorTemplateViewBag passed at render time and keeps it for later calls. The item, item-form
 * and navigation helpers turn a settings object into a NameValueCollection through reflection. The
 * snippet and content helpers emit HTML comment markers that carry their argument. Several helpers
 * return an empty string or 0 when there is no current page view or context.
 */
using System;
using System.IO;
using Norrovia.Frontend;
using System.Collections.Specialized;
using Norrovia.Caching;
using System.Web;
using Norrovia.Security.UserManagement;
using System.Text;
using Norrovia.Extensibility.AddIns;
using Norrovia.Modules;
using System.Reflection;
using Norrovia.Frontend.Navigation;
using Norrovia.Content.Management;
using Norrovia.DataProcessing;

namespace Norrovia.Rendering
{
    /// <summary>
    /// Layout defines the base class for all razor rendered partial templates. 
    /// </summary>
    /// <typeparam name="T">Type of the model property</typeparam>
    public abstract class TemplateBase<T> : RazorEngine.Templating.TemplateBase<T>
    {
        private Template _template;

        public PageView Pageview
        {
            get
            {
                // Calls PageView.Current() on every access; nothing is stored here.
                return PageView.Current();
            }
        }

        public NavigationTemplateHelper Navigation
        {
            get
            {
                // A fresh context and helper are built on each access. Without a page view the
                // context keeps its defaults, and a page view with no user gives UserId 0.
                var navigationContext = new NavigationContext();
                if (Pageview != null)
                {
                    navigationContext.AreaId = Pageview.AreaID;
                    navigationContext.PageId = Pageview.ID;
                    navigationContext.UserId = Pageview.User?.ID ?? 0;
                    navigationContext.DeviceType = Pageview.Device;
                    navigationContext.QueryString = Context.Current.Request.QueryString;
                }
                return new NavigationTemplateHelper(navigationContext);
            }
        }

        public ConsentManager Consents => ConsentManager.Current;

        public string ReadFile(string path)
        {
            //
            // Check if we have the file in the cache already
            //
            string file;
            // The cache key is the path as given rather than the mapped path, so a virtual path
            // and its physical form are cached separately.
            if (!Cache.Current.TryGet<string>(path, out file))
            {
                //
                // Get the mapped path. If it is a physical path, don't modify it
                //
                string mappedPath = path;
                // Any path that contains a drive separator such as C:\ is used as a physical path;
                // everything else is mapped from the web root.
                if (!path.Contains(":\\"))
                {
                    mappedPath = Context.Current.Server.MapPath(path);
                }

                // A missing file yields an empty string and nothing is cached, so the next call
                // checks the disk again.
                if (!File.Exists(mappedPath))
                {
                    return string.Empty;
                }

                // The file dependency on the mapped path drops the cached text once the file
                // changes, so the next call reads the file again.
                file = File.ReadAllText(mappedPath);

                //
                // Store the file contents until the file is updated
                //
                Cache.Current.Set(path, file, new CacheItemPolicy()
                {
                    FileDependencies = new string[] { mappedPath }
                });
            }

            return file;
        }

        internal Template Template
        {
            get
            {
                // The cast expects the view bag to be a RazorTemplateViewBag, which the rendering
                // provider supplies; any other view bag type makes it throw InvalidCastException.
                if (_template == null)
                    _template = ((RazorTemplateViewBag)base.ViewBag).Template;
                return _template;
            }
        }
        /// <summary>
        /// Issues an HTTP/2 PUSH request for a specified path in a response. This method is used for better resources loading from a site frontend.
        /// </summary>
        /// <param name="path">Path to a resource of a webpage. Mandatory argument</param>
        /// <returns></returns>
        public void PushPromise(string path)
        {
            // Does nothing without push support; otherwise it sends a GET promise for the path
            // along with the current request's headers.
            if(Content.Management.Installation.IsPushPromiseSupported)
                HttpContext.Current.Response.PushPromise(path, "GET", HttpContext.Current.Request.Headers);
        }

        public string Translate(string text)
        {
            return Translate(text, null);
        }

        public string Translate(string text, string defaultValue)
        {
            return Template.TranslateText(text, defaultValue);
        }

        public string Translate(string text, string defaultValue, string cultureName)
        {
            return Template.TranslateText(text, defaultValue, cultureName);
        }

        public int GetPageIdByNavigationTag(string navigationTag)
        {
            // Returns 0 when there is no page view, or when no page in the current area carries
            // the tag.
            if (Pageview != null)
            {
                var page = Services.Pages.GetPageByNavigationTag(Pageview.AreaID, navigationTag);
                if (page != null)
                    return page.ID;
            }
            return 0;
        }

        #region Pseudo methods for Norrovia tags
        public object Title(string templateTitle)
        {
            return string.Empty;
        }
        public object Description(string templateDescription)
        {
            return string.Empty;
        }

        public object MasterPageFile(string path)
        {
            return string.Empty;
        }
        public object ContentPlaceholder()
        {
            return string.Empty;
        }

        public string IncludeFile(string file)
        {
            return string.Empty;
        }

        public string RenderNavigation(object settings)
        {
            if (Pageview == null)
            {
                return string.Empty;
            }

            // Settings come from the object's public properties, e.g. new { Depth = 2 } gives one
            // entry Depth=2.
            var settingsCollection = GetNameValueCollection(settings);
            var emptyCollection = new NameValueCollection();
            return XmlNavigation.GetNavigationHtml(settingsCollection, emptyCollection);
        }

        public object RenderItemList(object settings)
        {
            if (Context.Current == null)
            {
                return string.Empty;
            }

            var settingsCollection = GetNameValueCollection(settings);

            // Flattens the settings into key:value pairs joined by semicolons, e.g. new { Id = 5,
            // Sort = "Name" } gives "Id:5;Sort:Name" when reflection returns the properties in
            // that order.
            var sb = new StringBuilder();
            foreach (var key in settingsCollection.AllKeys)
            {
                if (sb.Length > 0)
                    sb.Append(";");
                sb.AppendFormat("{0}:{1}", key, settingsCollection[key]);
            }

            // The ItemPublisher module's GetContentBySettings function receives that single
            // string, and its result is returned as is.
            var module = ContentModuleFactory.CreateInstance("ItemPublisher");
            return AddInManager.InvokeFunction(module, "GetContentBySettings", new string[] { sb.ToString() });
        }

        public object RenderItem(object settings)
        {
            return RenderItemList(settings);
        }

        public object RenderItemCreationForm(object settings)
        {
            if (Context.Current == null)
            {
                return string.Empty;
            }

            var settingsCollection = GetNameValueCollection(settings);

            var sb = new StringBuilder();
            foreach (var key in settingsCollection.AllKeys)
            {
                if (sb.Length > 0)
                    sb.Append(";");
                sb.AppendFormat("{0}:{1}", key, settingsCollection[key]);
            }

            // Same flattening as RenderItemList, but the string goes to the ItemCreator module.
            var module = ContentModuleFactory.CreateInstance("ItemCreator");
            return AddInManager.InvokeFunction(module, "GetContentBySettings", new string[] { sb.ToString() });
        }

        public object RenderSnippet(string name)
        {
            // Writes a marker comment instead of content, e.g. the name "Footer" gives
            // "<!--@Snippet(Footer)-->".
            return "<!--@Snippet(" + name + ")-->";
        }

        public object SnippetStart(string name)
        {
            return "<!--@SnippetStart(" + name + ")-->";
        }

        public object SnippetEnd(string name)
        {
            return "<!--@SnippetEnd(" + name + ")-->";
        }

        public object RenderPageContent(int pageID)
        {
            // For pageID 12 this yields "<!--@Global:Page.Content(12)-->".
            return string.Format("<!--@Global:Page.Content({0})-->", pageID);
        }

        public object RenderParagraphContent(int paragraphID)
        {
            return string.Format("<!--@Global:Paragraph.Content({0})-->", paragraphID);
        }

        private static NameValueCollection GetNameValueCollection(object o)
        {
            var collection = new NameValueCollection();
            PropertyInfo[] properties = o.GetType().GetProperties();

            foreach (var pi in properties)
            {
                var value = pi.GetValue(o, null);

                // Each public property becomes one entry; a null value is stored as an empty
                // string, and any other value is stored through ToString().
                collection.Add(pi.Name, value == null ? "" : value.ToString());
            }

            return collection;
        }
        #endregion
    }
}
