// Stand-in for the EPiServer CMS 5 host API: the page store (kept in memory by the host); raises the save/create events around a save.
using System.Collections.Generic;
using EPiServer.Core;
using EPiServer.Security;

namespace EPiServer
{
    public class DataFactory
    {
        private static readonly DataFactory _instance = new DataFactory();
        private readonly Dictionary<int, PageData> _pages = new Dictionary<int, PageData>();
        private int _lastId;

        public static DataFactory Instance
        {
            get { return _instance; }
        }

        public event PageEventHandler SavingPage;
        public event PageEventHandler SavedPage;
        public event PageEventHandler CreatingPage;
        public event PageEventHandler CreatedPage;

        public PageData GetPage(PageReference pageLink)
        {
            return GetPage(pageLink, AccessLevel.Read);
        }

        /// <summary>Throws when the page does not exist.</summary>
        public PageData GetPage(PageReference pageLink, AccessLevel access)
        {
            PageData page;
            if (pageLink == null || !_pages.TryGetValue(pageLink.ID, out page))
                throw new PageNotFoundException(pageLink);
            return page;
        }

        /// <summary>Stores the page; a page without an id is created and given one.</summary>
        public PageReference Save(PageData page)
        {
            bool creating = page.PageLink == null || page.PageLink.ID <= 0;
            PageEventArgs e = new PageEventArgs(page);
            if (creating)
            {
                page.PageLink = new PageReference(++_lastId, 1);
                e.PageLink = page.PageLink;
                if (CreatingPage != null) CreatingPage(this, e);
            }
            else if (SavingPage != null) SavingPage(this, e);
            _pages[page.PageLink.ID] = page;
            if (creating) { if (CreatedPage != null) CreatedPage(this, e); }
            else if (SavedPage != null) SavedPage(this, e);
            return page.PageLink;
        }

        public void Delete(PageReference pageLink)
        {
            _pages.Remove(pageLink.ID);
        }
    }
}
