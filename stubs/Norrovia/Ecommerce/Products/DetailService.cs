// Stand-in for the Norrovia host API: product details (assets) of the stand-in host, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Ecommerce.Products
{
    public class DetailService
    {
        public static DetailService Instance { get; } = new DetailService();

        private readonly List<Detail> details = new List<Detail>();

        private int lastId;

        public IEnumerable<Detail> GetAllValues()
        {
            lock (details)
            {
                return details.ToList();
            }
        }

        public IEnumerable<Detail> GetDetails(Product product)
        {
            lock (details)
            {
                return details.Where(d => IsOf(d, product)).ToList();
            }
        }

        public Detail GetDefaultDetail(Product product)
        {
            lock (details)
            {
                return details.FirstOrDefault(d => IsOf(d, product) && d.IsDefault);
            }
        }

        public void Save(Detail detail, Product product)
        {
            lock (details)
            {
                if (string.IsNullOrEmpty(detail.Id))
                {
                    detail.Id = "DETAIL" + ++lastId;
                }

                detail.ProductId = product.Id;
                if (!details.Contains(detail))
                {
                    details.Add(detail);
                }
            }
        }

        public void UpdateDefaultDetailForProduct(Product product, string detailId)
        {
            lock (details)
            {
                foreach (Detail detail in details.Where(d => IsOf(d, product)))
                {
                    detail.IsDefault = detail.Id == detailId;
                }
            }
        }

        public void Delete(string detailId)
        {
            lock (details)
            {
                details.RemoveAll(d => d.Id == detailId);
            }
        }

        private static bool IsOf(Detail detail, Product product)
        {
            return product != null && detail.ProductId == product.Id && (detail.LanguageId ?? "") == (product.LanguageId ?? "") && (detail.VariantId ?? "") == (product.VariantId ?? "");
        }
    }
}
