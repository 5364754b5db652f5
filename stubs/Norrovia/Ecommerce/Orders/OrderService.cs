// Stand-in for the Norrovia host API: saved orders, kept in memory by the stand-in host.
using System.Collections.Concurrent;

namespace Norrovia.Ecommerce.Orders
{
    public class OrderService
    {
        private readonly ConcurrentDictionary<string, Order> orders = new ConcurrentDictionary<string, Order>();

        public void Save(Order order)
        {
            orders[order.Id] = order;
        }

        public Order GetById(string orderId)
        {
            return orders.TryGetValue(orderId, out var order) ? order : null;
        }
    }
}
