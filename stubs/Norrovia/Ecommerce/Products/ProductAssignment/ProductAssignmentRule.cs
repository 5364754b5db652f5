// Stand-in for the Norrovia host API: a rule that assigns the products matching a field value to a group.

namespace Norrovia.Ecommerce.Products.ProductAssignment
{
    public class ProductAssignmentRule
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string GroupId { get; set; }

        /// <summary>Product property (e.g. Number, EAN) or custom field system name the rule looks at.</summary>
        public string Field { get; set; }

        /// <summary>Products whose field starts with this text match.</summary>
        public string Value { get; set; }
    }
}
