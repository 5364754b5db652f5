// Stand-in for the COM+ Admin type library: a collection of the catalog (Applications, Components, Roles, ...).
using System.Collections;

namespace COMAdmin
{
    public interface ICatalogCollection : IEnumerable
    {
        object this[int lIndex] { get; }
        int Count { get; }
        void Remove(int lIndex);
        object Add();
        void Populate();
        int SaveChanges();
        object GetCollection(string bstrCollName, object varObjectKey);
    }
}
