/*
 * Holds the subject and body of a mail template preview.
 */
namespace Renraro.ClientAPI.Models.Settings
{
	public class ApiMailTemplatePreview
	{
		public string Subject { get; set; }
		public string Body { get; set; }
	}
}
