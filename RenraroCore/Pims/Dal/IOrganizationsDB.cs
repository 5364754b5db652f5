using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>Supplier organizations.</summary>
    public interface IOrganizationsDB
    {
        Organization GetOrganizationById(int id);
    }
}
