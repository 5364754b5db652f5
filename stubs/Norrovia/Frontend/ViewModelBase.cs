// Stand-in for the Norrovia host API: base of the view models handed to view-model templates.

namespace Norrovia.Frontend
{
    public abstract class ViewModelBase
    {
    }
}
