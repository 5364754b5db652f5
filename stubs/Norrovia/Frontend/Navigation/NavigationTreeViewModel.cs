// Stand-in for the Norrovia host API: a navigation tree (the stand-in host has no page tree, so it has no nodes).
using System.Collections.Generic;

namespace Norrovia.Frontend.Navigation
{
    public class NavigationTreeViewModel
    {
        public int AreaId { get; set; }

        public int PageId { get; set; }

        public List<object> Nodes { get; set; }
    }
}
