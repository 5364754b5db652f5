namespace Renraro.Model.SupplierPortal
{
    /// <summary>
    /// Dictates the status between the owner and the assigned supplier in the task.
    /// </summary>
    public enum SupplierSpecStatus
    {
        /// <summary>Task has been marked as complete and there is no action needed</summary>
        NoAction = 0,

        /// <summary>User/supplier have marked a task as solved and is waiting on a response</summary>
        AwaitsOwner = 10,

        /// <summary>Information has been asked of supplier and is awaiting a response</summary>
        AwaitsSupplier = 20
    }
}
