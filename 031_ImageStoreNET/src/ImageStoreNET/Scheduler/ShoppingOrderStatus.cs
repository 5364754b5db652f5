namespace ImageStoreNET.Scheduler
{
    public enum ShoppingOrderStatus
    {
        Open,
        Processed,
        Failed
    }
}
