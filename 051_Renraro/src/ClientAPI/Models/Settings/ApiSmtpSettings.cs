/*
 * Converts between a stored remote connection holding an SMTP connection string and a flat API
 * model. TryParseApiModel builds the model only when the connection's ConnectionInfo parses;
 * ToCreateModel and ToUpdateModel serialize the properties back into one connection string and
 * wrap it in a CRemoteConnection, differing only in which environments receive a
 * RemoteConnectionInfo.
 */
using System;
using System.Collections.Generic;
using Duende.IdentityModel.Client;
using Renraro.Lib.Utils;
using Renraro.Model;
using Pims;

namespace Renraro.ClientAPI.Models.Settings
{
	/// <summary>
	/// Class representing SMTP settings REST API models
	/// </summary>
	public class ApiSmtpSettings
	{
		public Guid? Id { get; set; }

		public string Name { get; set; }

		public string Host { get; set; }

		/// <summary>
		/// Defaults apply only to models built by the parameterless constructor; the parsing
		/// constructor overwrites them all from the connection string.
		/// </summary>
		public int Port { get; set; } = 587;

		public bool UseSSL { get; set; }

		public string Username { get; set; }

		public string Password { get; set; }

		public string FromAddress { get; set; } = string.Empty;

		public string FromName { get; set; } = string.Empty;

		public string ClientId { get; set; }

		public string ClientSecret { get; set; }

		public string AuthUrl { get; set; }

		public string Scope { get; set; }

		public ClientCredentialStyle ClientCredentialStyle { get; set; } = ClientCredentialStyle.PostBody;

		public ApiSmtpSettings()
		{
		}

		private ApiSmtpSettings(ICRemoteConnection remoteConnection, SmtpConnectionString smtpConnection)
		{
			Id = remoteConnection.ID;
			Name = remoteConnection.Name;
			Host = smtpConnection.Host;
			Port = smtpConnection.Port;
			UseSSL = smtpConnection.UseSSL;
			Username = smtpConnection.Username;
			Password = smtpConnection.Password;
			FromAddress = smtpConnection.FromAddress;
			FromName = smtpConnection.FromName;
			ClientId = smtpConnection.ClientId;
			ClientSecret = smtpConnection.ClientSecret;
			AuthUrl = smtpConnection.AuthUrl;
			Scope = smtpConnection.Scope;
			ClientCredentialStyle = smtpConnection.ClientCredentialStyle;
		}

		public static bool TryParseApiModel(ICRemoteConnection remoteConnection, out ApiSmtpSettings apiModel)
		{
			// remoteConnection is read with ?. here, so a null connection hands null to the parser
			// instead of throwing on this line.
			if (SmtpConnectionStringParser.TryParse(remoteConnection?.ConnectionInfo, out var smtpConnectionString))
			{
				apiModel = new ApiSmtpSettings(remoteConnection, smtpConnectionString);
				return true;
			}

			// On failure the out value is null, so callers must check the return value first.
			apiModel = null;
			return false;
		}

		public CRemoteConnection ToCreateModel(ISesInfo sesInfo) =>
			toModel(sesInfo.Cache.Environments, sesInfo.CommonUserInfo.UserId);

		/// <summary>
		/// Updates target just the active environment, whereas creates cover every environment from
		/// the session cache.
		/// </summary>
		public CRemoteConnection ToUpdateModel(ISesInfo sesInfo) =>
			toModel(new List<IEnvironmentDefinition> { sesInfo.Cache.Environments.ActiveEnvironment }, sesInfo.CommonUserInfo.UserId);

		private CRemoteConnection toModel(IEnumerable<IEnvironmentDefinition> environmentDefinitions, string userId)
		{
			string connectionString = SmtpConnectionStringParser.ToConnectionString(new SmtpConnectionString
			{
				Host = Host,
				Port = Port,
				UseSSL = UseSSL,
				Username = Username,
				Password = Password,
				FromAddress = FromAddress,
				FromName = FromName,
				ClientId = ClientId,
				ClientSecret = ClientSecret,
				AuthUrl = AuthUrl,
				Scope = Scope,
				ClientCredentialStyle = ClientCredentialStyle
			});

			var riList = new List<RemoteConnectionInfo>();

			// Every entry shares this model's Id and the same connection string; an empty
			// environment list gives an empty list.
			foreach (var environmentDefinition in environmentDefinitions)
			{
				var ri = new RemoteConnectionInfo
				{
					RemoteConnectionId = Id,
					EnvironmentId = environmentDefinition.Id,
					ConnectionInfo = connectionString
				};

				riList.Add(ri);
			}

			// Guid.NewGuid() yields a different value on every call, so two conversions of the
			// same model differ in that argument.
			return new CRemoteConnection(
				Id,
				Guid.NewGuid(),
				RemoteOrigin.Local,
				Name,
				connectionString,
				riList,
				userId,
				null,
				userId,
				null
			);
		}
	}
}
