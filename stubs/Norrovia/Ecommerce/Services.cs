// Stand-in for the Norrovia host API: the e-commerce services the add-ins reach through Services.X.
using Norrovia.Ecommerce.International;
using Norrovia.Ecommerce.Products;

namespace Norrovia.Ecommerce
{
    public static class Services
    {
        public static LanguageService Languages { get; } = new LanguageService();

        public static DetailsGroupService DetailsGroups { get; } = new DetailsGroupService();

        public static ProductGroupService ProductGroups { get; } = new ProductGroupService();
    
        public static ProductService Products => ProductService.Instance;

        public static DetailService Details => DetailService.Instance;

        public static FieldTypeService FieldType => FieldTypeService.Instance;

        public static Norrovia.Ecommerce.Orders.OrderService Orders { get; } = new Norrovia.Ecommerce.Orders.OrderService();

        public static Norrovia.Ecommerce.Orders.OrderLineService OrderLines { get; } = new Norrovia.Ecommerce.Orders.OrderLineService();
}
}
