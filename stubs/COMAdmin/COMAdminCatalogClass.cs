// Stand-in for the COM+ Admin type library: the creatable catalog class.
namespace COMAdmin
{
    public class COMAdminCatalogClass : COMAdminCatalog
    {
    }
}
