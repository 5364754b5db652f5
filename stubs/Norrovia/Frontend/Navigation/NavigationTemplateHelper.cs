// Stand-in for the Norrovia host API: builds navigation view models for a navigation context.
using System.Collections.Generic;

namespace Norrovia.Frontend.Navigation
{
    public class NavigationTemplateHelper
    {
        private readonly NavigationContext context;

        public NavigationTemplateHelper(NavigationContext context)
        {
            this.context = context;
        }

        public NavigationTreeViewModel GetNavigationViewModel(NavigationSettings settings)
        {
            return new NavigationTreeViewModel { AreaId = context.AreaId, PageId = context.PageId, Nodes = new List<object>() };
        }
    }
}
