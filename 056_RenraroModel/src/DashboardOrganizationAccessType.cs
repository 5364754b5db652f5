/*
 * Byte-backed supplier access rule for a dashboard, values 0 to 2.
 */
namespace Renraro.Model
{
    public enum DashboardOrganizationAccessType : byte
    {
        AllSuppliers = 0,
        AllSuppliersExceptOnList = 1,
        OnlyOnList = 2
    }
}
