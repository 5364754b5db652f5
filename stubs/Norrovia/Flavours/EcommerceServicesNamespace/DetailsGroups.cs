// Stand-in for the Norrovia host API (namespace flavour, see ../README.md): Norrovia.Ecommerce.Services.DetailsGroups.
using System.Collections.Generic;
using DetailsGroup = global::Norrovia.Ecommerce.Products.DetailsGroup;

namespace Norrovia.Ecommerce.Services
{
    public static class DetailsGroups
    {
        public static IEnumerable<DetailsGroup> GetGroups() => global::Norrovia.Ecommerce.Products.DetailsGroupService.Current.GetGroups();

        public static void Save(DetailsGroup group) => global::Norrovia.Ecommerce.Products.DetailsGroupService.Current.Save(group);
    }
}
