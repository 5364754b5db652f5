// Stand-in for the Norrovia host API: product-to-group assignment rules and the relations they
// make, kept in memory by the stand-in host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Ecommerce.Products.ProductAssignment
{
    public class ProductAssignmentService
    {
        private static readonly List<ProductAssignmentRule> Rules = new List<ProductAssignmentRule>();

        /// <summary>Product id and group id of each assignment.</summary>
        public static HashSet<(string ProductId, string GroupId)> Relations { get; } = new HashSet<(string, string)>();

        public static void SaveRule(ProductAssignmentRule rule)
        {
            lock (Rules)
            {
                Rules.RemoveAll(r => r.Id == rule.Id);
                Rules.Add(rule);
            }
        }

        public IEnumerable<ProductAssignmentRule> GetRules()
        {
            lock (Rules)
            {
                return Rules.ToList();
            }
        }

        /// <summary>
        /// Assigns the products matching each rule to the rule's group; unless detaching is turned off,
        /// products of that group that no longer match are detached.
        /// </summary>
        public void AssignProductsToGroups(IEnumerable<string> ruleIds, bool doNotDetachProducts)
        {
            foreach (string ruleId in ruleIds)
            {
                ProductAssignmentRule rule = GetRules().FirstOrDefault(r => r.Id.ToString() == ruleId.Trim());
                if (rule == null)
                {
                    continue;
                }

                var matching = new HashSet<string>(ProductService.Instance.GetAll().Where(p => Matches(p, rule)).Select(p => p.Id));
                lock (Relations)
                {
                    foreach (string productId in matching)
                    {
                        Relations.Add((productId, rule.GroupId));
                    }

                    if (!doNotDetachProducts)
                    {
                        Relations.RemoveWhere(r => r.GroupId == rule.GroupId && !matching.Contains(r.ProductId));
                    }
                }
            }
        }

        private static bool Matches(Product product, ProductAssignmentRule rule)
        {
            object value = typeof(Product).GetProperty(rule.Field)?.GetValue(product)
                ?? product.ProductFieldValues?.GetProductFieldValue(rule.Field)?.Value;
            return value != null && Convert.ToString(value).StartsWith(rule.Value ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }
    }
}
