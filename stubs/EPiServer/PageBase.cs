// Stand-in for the EPiServer CMS 5 host API: base class of the CMS's pages.
using System.Web.UI;
using EPiServer.Core;

namespace EPiServer
{
    public class PageBase : Page
    {
        public PageData CurrentPage { get; set; }
    }
}
