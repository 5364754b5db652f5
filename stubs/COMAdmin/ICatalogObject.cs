// Stand-in for the COM+ Admin type library: one item of a catalog collection (application, component, role, user).
namespace COMAdmin
{
    public interface ICatalogObject
    {
        object get_Value(string bstrPropName);
        void set_Value(string bstrPropName, object val);
        object Key { get; }
        object Name { get; }
    }
}
