/*
 * Holds client credentials and a connection string for a content store. Any field may be null,
 * because PatchValues then takes it from the stored credentials, but a value that is present must
 * not be blank. Validate throws a DataAnnotations ValidationException on the first rule that
 * fails.
 */
using System.ComponentModel.DataAnnotations;

namespace Renraro.Model
{
	public class ContentStoreCredentials : ISettings
	{
		public string ClientId { get; set; }
		public string ClientSecret { get; set; }
		public string ConnectionString { get; set; }

		public void Validate()
		{
			// The null check lets an omitted field pass; only an empty or whitespace value such as
			// "  " fails.
			if (ClientId != null && string.IsNullOrWhiteSpace(ClientId))
			{
				throw new ValidationException("The ClientId can not be empty or only white space");
			}

			if (ClientSecret != null && string.IsNullOrWhiteSpace(ClientSecret))
			{
				throw new ValidationException("The ClientSecret can not be empty or only white space");
			}

			if (ConnectionString != null && string.IsNullOrWhiteSpace(ConnectionString))
			{
				throw new ValidationException("The ConnectionString can not be empty or only white space");
			}

			// The blank checks run first, so a length check only sees non-blank text; the
			// connection string has no length limit here.
			if (ClientId?.Length > 100)
			{
				throw new ValidationException("The ClientId may be a maximum of 100 characters long");
			}

			if (ClientSecret?.Length > 100)
			{
				throw new ValidationException("The ClientSecret may be a maximum of 100 characters long");
			}
		}

		/// <summary>
		/// Null incoming values are taken from the existing settings.
		/// </summary>
		public void PatchValues(ISettings existingValues)
		{
			ContentStoreCredentials existing = existingValues as ContentStoreCredentials;
			this.ClientId = this.ClientId ?? existing?.ClientId;
			this.ClientSecret = this.ClientSecret ?? existing?.ClientSecret;
			this.ConnectionString = this.ConnectionString ?? existing?.ConnectionString;
		}
	}
}
