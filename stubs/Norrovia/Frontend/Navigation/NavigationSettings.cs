// Stand-in for the Norrovia host API: settings of a navigation view model.

namespace Norrovia.Frontend.Navigation
{
    public class NavigationSettings
    {
        public int StartLevel { get; set; }

        public int StopLevel { get; set; }
    }
}
