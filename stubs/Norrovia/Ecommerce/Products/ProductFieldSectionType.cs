// Stand-in for the Norrovia host API: the section of the product editor a custom field is shown in.

namespace Norrovia.Ecommerce.Products
{
    public enum ProductFieldSectionType
    {
        Default = 0,
        Advanced = 1,
        DataIntegration = 2
    }
}
