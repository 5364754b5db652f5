using System.Linq;
using System.Net;
using Renraro.MailTemplateHandling.Model;
using Renraro.Model;

namespace Renraro.MailTemplateHandling
{
    /// <summary>Fills a mail template's tags with a model's values.</summary>
    public static class MailTemplateUtil
    {
        /// <summary>
        /// Replaces every tag of the model in subject and body. In an HTML body plain values are
        /// HTML-encoded; the subject is plain text, so HTML values (e.g. the logo) are left out of it.
        /// </summary>
        public static void RenderTemplate(MailTemplate mailTemplate, MailTemplateModelBase model, out string subject, out string body)
        {
            subject = mailTemplate?.Subject ?? "";
            body = mailTemplate?.Body ?? "";
            foreach (var (tag, value, isHtml) in model.Values)
            {
                subject = subject.Replace(tag.Tag, isHtml ? "" : value);
                string bodyValue = mailTemplate != null && mailTemplate.IsHtml && !isHtml ? WebUtility.HtmlEncode(value) : value;
                body = body.Replace(tag.Tag, bodyValue);
            }
        }
    }
}
