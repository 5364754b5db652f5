// Stand-in for the Norrovia host API: a group of product assets with a name per language.
using System.Collections.Generic;

namespace Norrovia.Ecommerce.Products
{
    public class DetailsGroup
    {
        public int Id { get; set; }

        public Dictionary<string, string> Names { get; } = new Dictionary<string, string>();

        public string GetLocalizedName(string languageId)
        {
            return languageId != null && Names.TryGetValue(languageId, out var name) ? name : string.Empty;
        }
    
        public string SystemName { get; set; }

        public void SetLocalizedName(string languageId, string name)
        {
            Names[languageId] = name;
        }
}
}
