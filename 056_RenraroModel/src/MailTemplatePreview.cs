/*
 * A plain pair of subject and body text, without an HTML flag.
 */
namespace Renraro.Model
{
	public class MailTemplatePreview
	{
		public string Subject { get; set; }
		public string Body { get; set; }
	}
}
