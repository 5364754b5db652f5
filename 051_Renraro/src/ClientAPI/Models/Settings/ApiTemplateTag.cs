/*
 * Copies a mail template tag's display name and tag text into an API model.
 */
using Renraro.MailTemplateHandling.Model;

namespace Renraro.ClientAPI.Models.Settings
{
	public class ApiTemplateTag
	{
		public string Name { get; set; }
		public string Tag { get; set; }

		public ApiTemplateTag(TemplateTag templateTag)
		{
			Name = templateTag.Name;
			Tag = templateTag.Tag;
		}
	}
}
