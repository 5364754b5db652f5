using System.Collections.Generic;
using System;

namespace Renraro.Model
{
    /// <summary>
    /// A base feature exposed to the supplier portal, with optional related feature ids.
    /// </summary>
    public interface ISupplierPortalExposedBaseFeature
    {
        int? BaseFeatureId { get; set; }
        int? CategoryFeatureId { get; set; }
        List<SupplierPortalExposedBaseFeature_txt> DisplayNames { get; set; }
        int? FilterFeatureId { get; set; }
        int? Id { get; }
        int? KeyFeatureId { get; set; }
        Guid? SearchId { get; set; }
        int? ViewsFeatureId { get; set; }
        /// <summary>
        /// This ValidateKind is Renraro.Model.ValidateKind (Insert or Update). The
        /// ImporterExporterCommon enum of the same name is a different type.
        /// </summary>
        void Validate(IEnumerable<IFeatureBase> featureIds, IEnumerable<ISupplierPortalExposedBaseFeature> currentExposedBaseFeatureIds, ValidateKind validateKind);
        void ValidateSupplierPortalConfiguration();
    }
}
