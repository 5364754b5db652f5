/*
 * Declares a delegate that turns a distinct list of supplier item id strings into an
 * OrganizationContainer.
 */
using Renraro.Model;
using Renraro.PTableImporterExporterCommon;

namespace Renraro.ImporterPTableBased
{
    public delegate OrganizationContainer GetOrganizationContainer( DistinctList<string> supplierItemIdList );
}
