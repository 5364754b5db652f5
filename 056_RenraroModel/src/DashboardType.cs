/*
 * Byte-backed dashboard kind: Renraro is 0, Supplier is 1.
 */
namespace Renraro.Model
{
    public enum DashboardType : byte
    {
        Renraro = 0,
        Supplier = 1
    }
}
