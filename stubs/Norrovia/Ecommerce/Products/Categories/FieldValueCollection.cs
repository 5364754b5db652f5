// Stand-in for the Norrovia host API: category field values of a product or group, by field.
using System.Collections.Generic;

namespace Norrovia.Ecommerce.Products.Categories
{
    public class FieldValueCollection : Dictionary<Field, object>
    {
    }
}
