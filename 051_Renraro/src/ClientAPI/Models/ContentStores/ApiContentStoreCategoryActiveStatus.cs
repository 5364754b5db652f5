using System.Collections.Generic;
using Pims.Api;

namespace Renraro.ClientAPI.Models.ContentStores
{
    /// <summary>A category of a Content Store's tree, active when the organization may see it.</summary>
    public class ApiContentStoreCategoryActiveStatus
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ItemBrand Brand { get; set; }
        public bool Active { get; set; }
        public List<ApiContentStoreCategoryActiveStatus> Categories { get; set; } = new List<ApiContentStoreCategoryActiveStatus>();

        public ApiContentStoreCategoryActiveStatus()
        {
        }

        public ApiContentStoreCategoryActiveStatus(int id, string name, ItemBrand brand, bool active)
        {
            Id = id;
            Name = name;
            Brand = brand;
            Active = active;
        }
    }
}
