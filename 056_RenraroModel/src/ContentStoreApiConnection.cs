/*
 * Parses a semicolon-separated key=value connection string into content store settings. Each
 * segment is split on '=', and its key is matched, ignoring case, against four known names;
 * unknown keys are ignored. Any setting whose key never appears keeps its default: an empty
 * string, or "openid" for Scope.
 */
using System;
using System.Linq;
using Renraro.Lib.Exceptions;

namespace Renraro.Model
{
    public class ContentStoreApiConnection
    {
        public string ContentStoreBaseUrl { get; set; } = "";
        public string ContentStoreIdpAddress { get; set; } = "";
        public string ContentStoreSyncAddress { get; set; } = "";
        public string Scope { get; set; } = "openid";
        public ContentStoreApiConnection(string connectionString)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(connectionString, "connectionString");

            // Segments are read from left to right, so a key that appears twice ends up with its
            // last value.
            var keyValues = connectionString.Split(';');
            foreach (string keyValue in keyValues)
            {
                var keyValueFields = keyValue.Split('=');
                string key = keyValueFields.FirstOrDefault().Trim();
                string value = keyValueFields.LastOrDefault().Trim();

                // Skips empty segments, such as the one after the trailing ';' in "Scope=api;",
                // and skips any pair whose key or value is blank.
                if (!String.IsNullOrWhiteSpace(key) && !String.IsNullOrWhiteSpace(value))
                {
                    if (key.Equals("ContentStoreBaseUrl", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ContentStoreBaseUrl = value;
                    }

                    if (key.Equals("ContentStoreSyncAddress", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ContentStoreSyncAddress = value;
                    }

                    if (key.Equals("ContentStoreIdpAddress", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ContentStoreIdpAddress = value;
                    }

                    if (key.Equals("Scope", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Scope = value;
                    }
                }
            }
        }
    }
}
