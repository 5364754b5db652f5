// Stand-in for the Norrovia host API: a product's manufacturer.

namespace Norrovia.Ecommerce.Products
{
    public class Manufacturer
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
