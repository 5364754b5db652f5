// Stand-in for the Norrovia host API (namespace flavour, see ../README.md): Norrovia.Ecommerce.Services.Products.
using System.Collections.Generic;

namespace Norrovia.Ecommerce.Services
{
    public static class Products
    {
        private static global::Norrovia.Ecommerce.Products.ProductService Service => global::Norrovia.Ecommerce.Products.ProductService.Instance;

        public static void SaveAndConfirm(IEnumerable<global::Norrovia.Ecommerce.Products.Product> products, ISet<long> autoIds) => Service.SaveAndConfirm(products, autoIds);

        public static void UpdateProductIndexes(IEnumerable<string> productIds, IEnumerable<string> languageIds, IEnumerable<string> shopIds) => Service.UpdateProductIndexes(productIds, languageIds, shopIds);

        public static void SetProductFieldValue(global::Norrovia.Ecommerce.Products.Product product, string systemName, object value) => Service.SetProductFieldValue(product, systemName, value);
    }
}
