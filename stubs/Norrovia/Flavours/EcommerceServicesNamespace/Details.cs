// Stand-in for the Norrovia host API (namespace flavour, see ../README.md): Norrovia.Ecommerce.Services.Details.
using System.Collections.Generic;
using Detail = global::Norrovia.Ecommerce.Products.Detail;
using Product = global::Norrovia.Ecommerce.Products.Product;

namespace Norrovia.Ecommerce.Services
{
    public static class Details
    {
        private static global::Norrovia.Ecommerce.Products.DetailService Service => global::Norrovia.Ecommerce.Products.DetailService.Instance;

        public static IEnumerable<Detail> GetAllValues() => Service.GetAllValues();

        public static void Delete(string detailId) => Service.Delete(detailId);

        public static IEnumerable<Detail> GetDetails(Product product) => Service.GetDetails(product);

        public static Detail GetDefaultDetail(Product product) => Service.GetDefaultDetail(product);

        public static void Save(Detail detail, Product product) => Service.Save(detail, product);

        public static void UpdateDefaultDetailForProduct(Product product, string detailId) => Service.UpdateDefaultDetailForProduct(product, detailId);
    }
}
