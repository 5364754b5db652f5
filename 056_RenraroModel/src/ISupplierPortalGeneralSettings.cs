/*
 * Supplier portal configuration: primary and secondary colours, service and web client urls, an
 * XML settings document, an SMTP server id and the supplier identifier feature.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System;

namespace Renraro.Model
{
    public interface ISupplierPortalGeneralSettings
    {
        int? Id { get; }
        string PrimaryColor { get; }
        string SecondaryColor { get; }
        string ServiceUrl { get; }
        XDocument Settings { get; set; }
        Guid? SmtpServerId { get; set; }
        int? SupplierIdentifierFeatureId { get; }
        string WebClientUrl { get; }
        /// <summary>
        /// Clone returns object, as ICloneable's Clone does, while CloneSupplierPortal returns the
        /// typed interface.
        /// </summary>
        object Clone();
        ISupplierPortalGeneralSettings CloneSupplierPortal();
        bool IsSameSupplierPortal(ISupplierPortalGeneralSettings other);
        void SetId(int id);
        /// <summary>
        /// validateId defaults to true whenever a caller omits it.
        /// </summary>
        void Validate(List<int> featureIds, bool validateId = true);
        void ValidateSupplierPortalConfiguration();
    }
}
