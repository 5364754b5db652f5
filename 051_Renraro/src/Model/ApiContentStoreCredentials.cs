namespace Renraro.Model
{
	/// <summary>
	/// Contains the Content Store credentials.
	/// </summary>
	public class ApiContentStoreCredentials
	{
		/// <summary>
		/// Public KeyVault key. It is required for OAuth authentication.
		/// </summary>
		public string ClientId { get; set; }

		/// <summary>
		/// Private KeyVault key. It is required for OAuth authentication.
		/// </summary>
		public string ClientSecret { get; set; }

		/// <summary>
		/// ConnectionString to TMT if secret authentication is used.
		/// </summary>
		public string ConnectionString { get; set; }

		/// <summary>
		/// Empty constructor. Used for deserializing
		/// </summary>
		public ApiContentStoreCredentials()
		{
		}

		/// <summary>
		/// Created ApiContentStoreCredentials from ContentStoreCredentials.
		/// </summary>
		/// <param name="connection"></param>
		public ApiContentStoreCredentials(ContentStoreCredentials connection)
		{
			// Only ClientId is copied from the model, so ClientSecret and ConnectionString are
			// always null in a DTO built this way.
			ClientId = connection.ClientId;
		}

		/// <summary>
		/// Returns ContentStoreCredentials.
		/// </summary>
		/// <returns></returns>
		public ContentStoreCredentials ToModel()
		{
			// All three values are passed to the model, including the secret and connection string
			// a client sent.
			return new ContentStoreCredentials()
			{
				ClientId = ClientId,
				ClientSecret = ClientSecret,
				ConnectionString = ConnectionString
			};
		}
	}
}
