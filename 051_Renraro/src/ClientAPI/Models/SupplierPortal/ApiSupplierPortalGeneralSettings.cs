using System;
using System.Xml.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.SupplierPortal
{
    /// <summary>The supplier portal's general settings.</summary>
    public class ApiSupplierPortalGeneralSettings
    {
        public int? Id { get; set; }
        public string WebClientUrl { get; set; }
        public Guid? SmtpServerId { get; set; }
        public string ServiceUrl { get; set; }
        public int? SupplierIdentifierFeatureId { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string Settings { get; set; }

        public ApiSupplierPortalGeneralSettings()
        {
        }

        public ApiSupplierPortalGeneralSettings(ISupplierPortalGeneralSettings settings)
        {
            Id = settings.Id;
            WebClientUrl = settings.WebClientUrl;
            SmtpServerId = settings.SmtpServerId;
            ServiceUrl = settings.ServiceUrl;
            SupplierIdentifierFeatureId = settings.SupplierIdentifierFeatureId;
            PrimaryColor = settings.PrimaryColor;
            SecondaryColor = settings.SecondaryColor;
            Settings = settings.Settings?.ToString();
        }

        public ISupplierPortalGeneralSettings ToModel()
        {
            return new SupplierPortalGeneralSettings(Id, WebClientUrl, SmtpServerId, ServiceUrl, SupplierIdentifierFeatureId, PrimaryColor, SecondaryColor,
                string.IsNullOrWhiteSpace(Settings) ? null : XDocument.Parse(Settings));
        }
    }
}
