// Stand-in for the EPiServer CMS 5 host API: thrown when a page does not exist.
using System;

namespace EPiServer.Core
{
    public class PageNotFoundException : Exception
    {
        public PageNotFoundException(PageReference pageLink) : base("Page " + pageLink + " was not found") { }
    }
}
