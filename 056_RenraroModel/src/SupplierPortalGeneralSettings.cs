/*
 * Holds the supplier portal's general settings: client and service URLs, an SMTP server id, the
 * feature id that identifies suppliers, two colours and an XML settings document. Every filled
 * instance is built through init, which turns null URLs into empty strings and copies the XML
 * document. As a result, a Clone does not share the document with its source. The static factories
 * all go through Create, which leaves WebClientUrl empty and SmtpServerId null. Validate checks
 * the id and the supplier identifier feature, and ValidateSupplierPortalConfiguration requires
 * that feature to be set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Renraro.Lib;
using Renraro.Utils;
using Renraro.Localization;
using LOC = Renraro.Localization.LOC;

namespace Renraro.Model
{
    public class SupplierPortalGeneralSettings : ISupplierPortalGeneralSettings
    {

        #region Properties
        public Int32? Id { get; set; } = null;
        public String WebClientUrl { get; set; } = null;
        public Guid? SmtpServerId { get; set; } = null;
        public String ServiceUrl { get; set; } = null;
        public Int32? SupplierIdentifierFeatureId { get; set; } = null;
        public String PrimaryColor { get; set; } = null;
        public String SecondaryColor { get; set; } = null;
        public XDocument Settings { get; set; } = null;
        #endregion

        #region Constructor
        public SupplierPortalGeneralSettings(System.Nullable<int> id, string webClientUrl, System.Nullable<System.Guid> smtpServerId, string sp_ServiceUrl, System.Nullable<int> sp_SupplierIdentifierFeatureId, string sp_PrimaryColor, string sp_SecondaryColor, System.Xml.Linq.XDocument settings)
        {
            this.init(id, webClientUrl, smtpServerId, sp_ServiceUrl, sp_SupplierIdentifierFeatureId, sp_PrimaryColor, sp_SecondaryColor, settings);
        }
        public SupplierPortalGeneralSettings()
        { }
        /// <summary>
        /// This constructor only sets WebClientUrl to an empty string; every other property keeps
        /// its null default.
        /// </summary>
        public SupplierPortalGeneralSettings(String name)
        {
            this.WebClientUrl = "";
        }

        private void init(Int32? id, String webClientUrl, Guid? smtpServerId, string sp_ServiceUrl, Int32? sp_SupplierIdentifierFeatureId, string sp_PrimaryColor, string sp_SecondaryColor, XDocument settings)
        {
            this.Id = id;
            this.WebClientUrl = webClientUrl ?? ""; ;
            this.SmtpServerId = smtpServerId;
            this.ServiceUrl = sp_ServiceUrl ?? "";
            this.SupplierIdentifierFeatureId = sp_SupplierIdentifierFeatureId;
            this.PrimaryColor = sp_PrimaryColor;
            this.SecondaryColor = sp_SecondaryColor;
            // new XDocument(settings) makes a deep copy, so later edits to either document do not
            // affect the other.
            this.Settings = settings != null ? new XDocument(settings) : null;
        }

        public static ISupplierPortalGeneralSettings CreateWithDefaults()
        {
            // The argument order is id, service URL, supplier identifier feature id, primary
            // colour, secondary colour, settings. Only the primary colour is filled, and init
            // turns both URLs into empty strings.
            return Create(null, null, null, SupplierPortalHelper.DefaultPrimaryColor, null, null);
        }
        public static ISupplierPortalGeneralSettings CreateSupplierPortalForTestSendEmail(Int32? id, String name, Image logo)
        {
            return Create(id, null, null, SupplierPortalHelper.DefaultPrimaryColor, null, null);
        }
        public static ISupplierPortalGeneralSettings Create(System.Nullable<int> id, string sp_serviceUrl, System.Nullable<int> sp_SupplierIdentifierFeatureId, string sp_PrimaryColor, string sp_SecondaryColor, XDocument settings)
        {
            var instance = new SupplierPortalGeneralSettings();
            instance.init(id, null, null, sp_serviceUrl, sp_SupplierIdentifierFeatureId, sp_PrimaryColor, sp_SecondaryColor, settings);
            return instance;
        }

        #endregion Constructor




        /// <summary>
        /// Unlike IsSameSupplierPortalMailTemplate, which passes IgnoreId, this comparison passes
        /// IncludeId.
        /// </summary>
        public bool IsSameSupplierPortal(ISupplierPortalGeneralSettings other)
        {
            var comparer = new SupplierPortalEqualityComparer(CompareKind.IncludeId);
            return comparer.Equals(this, other);
        }


        public Object Clone()
        {
            var newObj = new SupplierPortalGeneralSettings();
            // Passing every field back through init keeps the null-to-empty URL rule and copies
            // the XML document.
            newObj.init(this.Id, this.WebClientUrl, this.SmtpServerId, this.ServiceUrl, this.SupplierIdentifierFeatureId, this.PrimaryColor, this.SecondaryColor, this.Settings);
            return newObj;
        }

        public ISupplierPortalGeneralSettings CloneSupplierPortal()
        {
            return this.Clone() as SupplierPortalGeneralSettings;
        }

        public void SetId(int id)
        {
            this.Id = id;
        }

        public void Validate(List<int> featureIds, bool validateId = true)
        {
            // With validateId true the Id must be positive; passing false lets an unsaved object
            // with a null Id through.
            if (validateId) 
            { 
                if (this.Id == null || this.Id <= 0)
                    throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_WrongUpdateId));
            }
            // A null SupplierIdentifierFeatureId passes here, because both parts of the condition
            // are false for null. A set value must be positive and, when featureIds is given,
            // listed in it. For example, 0 fails, 5 with featureIds [3, 5] passes, and 5 with
            // featureIds null passes.
            if (this.SupplierIdentifierFeatureId <= 0 || (this.SupplierIdentifierFeatureId != null && featureIds != null && !featureIds.Contains(this.SupplierIdentifierFeatureId.Value)))
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_WrongFeatureId, new object[] { this.SupplierIdentifierFeatureId, "SP_SupplierIdentifierFeatureId" }));
        }

        /// <summary>
        /// Rejects the null case that Validate lets through.
        /// </summary>
        public void ValidateSupplierPortalConfiguration()
        {
            if (this.SupplierIdentifierFeatureId == null)
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_NotDefined,new object[] { LOC.TEXT(LOC.ID.SP_GENERALSETTINGS_SUPPLIERIDENTIFIERFEATUREID) }));
        }
    }
}
