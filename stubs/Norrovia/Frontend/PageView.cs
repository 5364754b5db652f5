// Stand-in for the Norrovia host API: the page being shown in the current request (none outside a web request).
using Norrovia.Rendering;
using Norrovia.Security.UserManagement;

namespace Norrovia.Frontend
{
    public class PageView
    {
        public static PageView CurrentPageView { get; set; }

        public int AreaID { get; set; }

        public int ID { get; set; }

        public User User { get; set; }

        public DeviceType Device { get; set; }

        public TagCollection GlobalTags { get; } = new TagCollection();

        public static PageView Current()
        {
            return CurrentPageView;
        }
    }
}
