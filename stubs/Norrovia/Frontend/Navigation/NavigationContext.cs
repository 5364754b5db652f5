// Stand-in for the Norrovia host API: the page, area, user and device a navigation is built for.
using System.Collections.Specialized;

namespace Norrovia.Frontend.Navigation
{
    public class NavigationContext
    {
        public int AreaId { get; set; }

        public int PageId { get; set; }

        public int UserId { get; set; }

        public Norrovia.Frontend.DeviceType DeviceType { get; set; }

        public NameValueCollection QueryString { get; set; }
    }
}
