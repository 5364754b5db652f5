// Stand-in for the Norrovia host API: the lines of an order.
using System.Collections.Generic;

namespace Norrovia.Ecommerce.Orders
{
    public class OrderLineCollection : List<OrderLine>
    {
        public void Add(OrderLine orderLine, bool updateOrder)
        {
            Add(orderLine);
        }
    }
}
