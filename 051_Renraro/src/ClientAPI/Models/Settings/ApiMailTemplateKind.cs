using Renraro.Lib.Utils;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Settings
{
	/// <summary>
	/// Class representing mail template kind REST API models
	/// </summary>
	public class ApiMailTemplateKind
	{
		/// <summary>
		/// The template kind together with its display name, for selection lists.
		/// </summary>
		public MailTemplateKind MailTemplateKind { get; set; }
		public string Name { get; set; }

		public ApiMailTemplateKind(MailTemplateKind mailTemplateKind, string name)
		{
			MailTemplateKind = mailTemplateKind;
			Name = name;
		}
	}
}
