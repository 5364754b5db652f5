// Stand-in for the Norrovia host API: debugging notes on orders, kept in memory by the stand-in host.
using System;
using System.Collections.Generic;

namespace Norrovia.Ecommerce.Orders
{
    public static class OrderDebuggingInfo
    {
        private static readonly List<Tuple<string, string, string>> entries = new List<Tuple<string, string, string>>();

        public static IReadOnlyList<Tuple<string, string, string>> Entries
        {
            get
            {
                lock (entries)
                {
                    return entries.ToArray();
                }
            }
        }

        public static void Save(Order order, string message, string source)
        {
            lock (entries)
            {
                entries.Add(Tuple.Create(order.Id, message, source));
            }
        }
    }
}
