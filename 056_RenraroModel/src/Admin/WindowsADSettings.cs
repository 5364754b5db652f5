/*
 * Plain settings holder with no logic; every member is a public auto-property, so values are
 * stored as given without any validation.
 */
namespace Renraro.Model.Admin
{
    public class WindowsADSettings
    {
        public string Domain { get; set; }
        public string FederationUrl { get; set; }
        public string ClientID { get; set; }
        public string AdminUser { get; set; }
        public string AdminPassword { get; set; }
        public bool SimpleIntegration { get; set; }
        public string GroupPrefix { get; set; }
    }
}
