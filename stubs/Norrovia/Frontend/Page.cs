// Stand-in for the Norrovia host API: a content page.

namespace Norrovia.Frontend
{
    public class Page
    {
        public int ID { get; set; }

        public int AreaId { get; set; }

        public string NavigationTag { get; set; }
    }
}
