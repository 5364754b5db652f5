using System;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Model.SupplierPortal;

namespace Renraro.Jobs
{
    public class JobAction_SupplierItemsImport : JobAction_Base
    {
        public JobAction_SupplierItemsImport() : base(JobActionType.SupplierItemsImport)
        {
        }

        /// <summary>The base feature of the supplier items (the name's spelling is the callers').</summary>
        public int BeseFeatureId { get; set; }
        public Guid BinaryId { get; set; }
        public string Culture { get; set; }
        public SupplierItemStatus WantedNewItemStatus { get; set; }
        public MandatoryValuesHandling MandatoryValuesHandling { get; set; }
        public LockedItemHandling LockedItemHandling { get; set; }
    }
}
