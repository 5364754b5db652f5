/*
 * Resolves the issuer, valid audiences and signing secret for token generation. Keys in app
 * settings take precedence over constructor arguments, and for the secret over the cached client
 * API secret. The public constructor reads ConfigurationManager.AppSettings, while the internal
 * one accepts any collection.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Collections.Specialized;
using Renraro.Authentication;
using Pims.Dal;
using Renraro.Lib.Exceptions;
using Renraro.Model;

namespace Renraro.Logic.Authentication
{
    public class RenraroTokenConfiguration : IRenraroTokenConfiguration
    {
        public RenraroTokenConfiguration(string issuer, IEnumerable<string> validAudiences, ISettingsCache settingsCache)
            : this(ConfigurationManager.AppSettings, issuer, validAudiences, settingsCache)
        {
        }

        internal RenraroTokenConfiguration(NameValueCollection appSettings, string issuer, IEnumerable<string> validAudiences, ISettingsCache settingsCache)
        {
            ArgumentValidation.ThrowIfNull(settingsCache);

            Issuer = appSettings["Renraro:Issuer"];
            // A missing, empty or whitespace-only setting falls back to the issuer argument.
            if (string.IsNullOrWhiteSpace(Issuer))
            {
                Issuer = issuer;
            }

            var appSettingsAudience = appSettings["Renraro:Audience"];
            // A configured audience replaces the whole supplied list with a single entry.
            if (!string.IsNullOrWhiteSpace(appSettingsAudience))
            {
                ValidAudiences = new List<string>{appSettingsAudience};
            }
            else
            {
                ValidAudiences = validAudiences;
            }

            SecretKey = appSettings["Renraro:SecretKey"];
            // The settings cache is consulted only when the app setting is blank. With neither
            // source available, construction fails with ConfigurationErrorsException.
            if (string.IsNullOrWhiteSpace(SecretKey))
            {
                var renraroApiSecret = settingsCache.Get<ClientApiSecret>();
                if (renraroApiSecret == null)
                {
                    throw new ConfigurationErrorsException("Renraro API SecretKey has not been initialized.");
                }

                SecretKey = renraroApiSecret.Key;
            }
        }

        public string Issuer { get; }

        public string SecretKey { get; }

        public IEnumerable<string> ValidAudiences { get; }
    }
}
