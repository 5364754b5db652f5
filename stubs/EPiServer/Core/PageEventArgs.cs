// Stand-in for the EPiServer CMS 5 host API: arguments of the page save/create events.
using System;

namespace EPiServer.Core
{
    public class PageEventArgs : EventArgs
    {
        public PageEventArgs(PageData page)
        {
            Page = page;
            PageLink = page == null ? null : page.PageLink;
        }

        public PageData Page { get; set; }

        public PageReference PageLink { get; set; }
    }
}
