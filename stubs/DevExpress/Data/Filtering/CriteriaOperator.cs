// Stand-in for DevExpress.Data.Filtering: the application server (029 ZendeNia.cs) names
// this namespace in a using and calls nothing from it; the filter criteria base class stands for it.
namespace DevExpress.Data.Filtering
{
    /// <summary>Base of filter criteria.</summary>
    public abstract class CriteriaOperator
    {
    }
}
