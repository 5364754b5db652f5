using System;
using System.Collections.Generic;

namespace ImageStoreNET.Scheduler
{
    /// <summary>
    /// An order from the shopping part, kept as {id}.xml in the shopping order folder: the
    /// ordered files, each in a conversion format (0 = original).
    /// </summary>
    [Serializable]
    public class ShoppingOrder
    {
        public int Id { get; set; }

        public string UserName { get; set; }

        public string Email { get; set; }

        public DateTime Ordered { get; set; }

        public ShoppingOrderStatus Status { get; set; }

        public string Message { get; set; }

        public List<ShoppingOrderItem> Items { get; set; } = new List<ShoppingOrderItem>();
    }
}
