// Stand-in for the Norrovia host API: the content pages, kept in memory by the stand-in host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Frontend
{
    public class PageService
    {
        private readonly List<Page> pages = new List<Page>();

        public Page GetPageByNavigationTag(int areaId, string navigationTag)
        {
            lock (pages)
            {
                return pages.FirstOrDefault(page => page.AreaId == areaId && string.Equals(page.NavigationTag, navigationTag, StringComparison.OrdinalIgnoreCase));
            }
        }

        public void Save(Page page)
        {
            lock (pages)
            {
                pages.Add(page);
            }
        }
    }
}
