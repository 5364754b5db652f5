using System;

namespace Renraro.Model
{
	public class NotificationSettings : ISettings
	{
		public Guid? SmtpServerId { get; set; }

		public void Validate()
		{
			//We do not need to validate this, simply because we have no restrictions on it, at the time of writing this code
			return;
		}

		public void PatchValues(ISettings existingValues)
		{
			NotificationSettings existing = existingValues as NotificationSettings;
			// A null server id keeps the stored one.
			this.SmtpServerId = this.SmtpServerId ?? existing?.SmtpServerId;
		}
	}
}
