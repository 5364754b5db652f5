/*
 * Holds the ids of the supplier items and standard items an import inserted, and derives both
 * counts from those lists.
 */
using System.Collections.Generic;


namespace Renraro.ImporterPTableBased
{
    public class ImportResult
    {
        public readonly List<int> SupplierItemIdsInserted;
        public readonly List<int> StandardItemIdsInserted;

        public int SupplierItemsInserted
        {
            get { return SupplierItemIdsInserted.Count; }
        }
        
        public int StandardItemsInserted
        {
            get { return StandardItemIdsInserted.Count; }
        }

        public ImportResult(List<int> supplierItemIdsInserted, List<int> standardItemIdsInserted)
        {
            // Both lists are copied, so later changes to the caller's lists do not alter the
            // result; a null argument throws.
            SupplierItemIdsInserted = new List<int>(supplierItemIdsInserted);
            StandardItemIdsInserted = new List<int>(standardItemIdsInserted);
        }
    }
}
