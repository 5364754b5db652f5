// Stand-in for the Norrovia host API: icons the add-ins name for the host's admin UI.
namespace Norrovia.Core.UI.Icons
{
    public enum KnownIcon
    {
        None,
        DataBase,
        HealthScan,
        OnlineStoreCatalog
    }
}
