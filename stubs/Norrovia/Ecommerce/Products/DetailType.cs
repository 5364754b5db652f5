// Stand-in for the Norrovia host API: the kind of a product detail (asset).

namespace Norrovia.Ecommerce.Products
{
    public enum DetailType
    {
        Image = 0,
        Text = 1,
        Content = 2
    }
}
