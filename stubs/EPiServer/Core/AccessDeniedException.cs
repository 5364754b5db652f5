// Stand-in for the EPiServer CMS 5 host API: thrown when the reader lacks rights to a page.
using System;

namespace EPiServer.Core
{
    public class AccessDeniedException : Exception
    {
        public AccessDeniedException() : base("Access denied") { }
    }
}
