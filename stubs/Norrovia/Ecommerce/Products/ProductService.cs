// Stand-in for the Norrovia host API: products of the stand-in host, kept in memory. Each save
// keeps a version (a copy of the product's field values); cleanup keeps only the newest one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Ecommerce.Products
{
    public class ProductService
    {
        public static ProductService Instance { get; } = new ProductService();

        private readonly List<Product> products = new List<Product>();

        private readonly Dictionary<string, List<Dictionary<string, object>>> versions = new Dictionary<string, List<Dictionary<string, object>>>();

        private long lastAutoId;

        public List<string> IndexedProductIds { get; } = new List<string>();

        public IList<Product> GetAll()
        {
            lock (products)
            {
                return products.ToList();
            }
        }

        public Product GetProductById(string productId, string variantId, bool useDefaultLanguage)
        {
            string languageId = useDefaultLanguage ? Services.Languages.GetDefaultLanguageId() : null;
            lock (products)
            {
                return products.FirstOrDefault(p => p.Id == productId && (p.VariantId ?? "") == (variantId ?? "") && (languageId == null || p.LanguageId == languageId));
            }
        }

        public void Save(Product product)
        {
            lock (products)
            {
                if (product.AutoId == 0)
                {
                    product.AutoId = ++lastAutoId;
                }

                if (!products.Contains(product))
                {
                    products.Add(product);
                }

                string key = product.Id + "|" + product.LanguageId + "|" + product.VariantId;
                if (!versions.TryGetValue(key, out var list))
                {
                    versions[key] = list = new List<Dictionary<string, object>>();
                }

                list.Add((product.ProductFieldValues ?? new ProductFieldValueCollection()).ToDictionary(v => v.ProductField.SystemName, v => v.Value));
            }
        }

        public void SaveAndConfirm(IEnumerable<Product> productsToSave, ISet<long> autoIds)
        {
            foreach (Product product in productsToSave)
            {
                Save(product);
            }
        }

        public void UpdateProductIndexes(IEnumerable<string> productIds, IEnumerable<string> languageIds, IEnumerable<string> shopIds)
        {
            lock (IndexedProductIds)
            {
                IndexedProductIds.AddRange(productIds);
            }
        }

        public void SetProductFieldValue(Product product, string systemName, object value)
        {
            lock (product)
            {
                product.ProductFieldValues = product.ProductFieldValues ?? new ProductFieldValueCollection();
                ProductFieldValue fieldValue = product.ProductFieldValues.GetProductFieldValue(systemName);
                if (fieldValue == null)
                {
                    ProductField field = ProductField.GetAllEditableProductFields().TryGetValue(systemName, out var known) ? known : new ProductField(systemName, null);
                    product.ProductFieldValues.Add(fieldValue = new ProductFieldValue { ProductField = field });
                }

                fieldValue.Value = value;
            }
        }

        public int GetVersionCount(Product product)
        {
            lock (products)
            {
                return versions.TryGetValue(product.Id + "|" + product.LanguageId + "|" + product.VariantId, out var list) ? list.Count : 0;
            }
        }

        public void CleanUpProductVersions()
        {
            lock (products)
            {
                foreach (List<Dictionary<string, object>> list in versions.Values)
                {
                    if (list.Count > 1)
                    {
                        list.RemoveRange(0, list.Count - 1);
                    }
                }
            }
        }
    }
}
