using System.Drawing;

namespace Renraro.MailTemplateHandling.Model.CommonModelHandling
{
    /// <summary>Images the mail models use.</summary>
    public static class Resources
    {
        /// <summary>
        /// The logo used when a company has none: there is no such image, so a mail without a company
        /// logo shows none.
        /// </summary>
        public static Image GetNoCompanyLogo()
        {
            return null;
        }
    }
}
