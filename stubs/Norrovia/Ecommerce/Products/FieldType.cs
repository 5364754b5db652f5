// Stand-in for the Norrovia host API: a field type (its alias names the editor kind).

namespace Norrovia.Ecommerce.Products
{
    public class FieldType
    {
        public string NorroviaAlias { get; set; }
    
        public int Id { get; set; }

        public string Name { get; set; }

        public string Provider { get; set; }

        public string SqlPresentation { get; set; }
}
}
