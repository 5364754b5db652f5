// Stand-in for the Norrovia host API: base of the data-portability ("export my data") providers.
using System.Collections.Generic;
using Norrovia.Security.UserManagement;

namespace Norrovia.DataPortability
{
    public abstract class DataProvider
    {
        public abstract IEnumerable<DataItem> GetDataByUser(User user);
    }
}
