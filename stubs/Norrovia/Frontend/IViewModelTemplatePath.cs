// Stand-in for the Norrovia host API: a view model that names the template rendering it.

namespace Norrovia.Frontend
{
    public interface IViewModelTemplatePath
    {
        string TemplatePath { get; }
    }
}
