using System.Drawing;

namespace Renraro.MailTemplateHandling.Model.CommonModelHandling
{
    /// <summary>Images the mail models use.</summary>
    public static class Resources
    {
        /// <summary>
        /// The logo used when a company has none. The product's placeholder image is not in the
        /// repository, so a mail without a company logo shows none.
        /// </summary>
        public static Image GetNoCompanyLogo()
        {
            return null;
        }
    }
}
