using System;
using System.Linq;
using System.Xml.Linq;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The supplier portal's general settings: one row in table SupplierPortal.</summary>
    public class SupplierPortalDb : DalBase
    {
        public SupplierPortalDb(string connectionString) : base(connectionString)
        {
        }

        /// <summary>The stored settings; when none are stored, the defaults are stored and returned.</summary>
        public ISupplierPortalGeneralSettings GetOrCreate(ICFeatures features)
        {
            using var connection = Open();
            using (var select = new NpgsqlCommand("SELECT Id, WebClientUrl, SmtpServerId, ServiceUrl, SupplierIdentifierFeatureId, PrimaryColor, SecondaryColor, Settings FROM SupplierPortal ORDER BY Id LIMIT 1", connection))
            using (var reader = select.ExecuteReader())
            {
                if (reader.Read())
                    return new SupplierPortalGeneralSettings(reader.GetInt32(0), reader.IsDBNull(1) ? null : reader.GetString(1),
                        reader.IsDBNull(2) ? null : reader.GetGuid(2), reader.IsDBNull(3) ? null : reader.GetString(3),
                        reader.IsDBNull(4) ? null : reader.GetInt32(4), reader.IsDBNull(5) ? null : reader.GetString(5),
                        reader.IsDBNull(6) ? null : reader.GetString(6), reader.IsDBNull(7) ? null : XDocument.Parse(reader.GetString(7)));
            }

            ISupplierPortalGeneralSettings defaults = SupplierPortalGeneralSettings.CreateWithDefaults();
            using var insert = new NpgsqlCommand("INSERT INTO SupplierPortal (WebClientUrl, SmtpServerId, ServiceUrl, SupplierIdentifierFeatureId, PrimaryColor, SecondaryColor) " +
                "VALUES (@web, @smtp, @service, @feature, @primary, @secondary) RETURNING Id", connection);
            insert.Parameters.AddWithValue("web", (object)defaults.WebClientUrl ?? DBNull.Value);
            insert.Parameters.AddWithValue("smtp", (object)defaults.SmtpServerId ?? DBNull.Value);
            insert.Parameters.AddWithValue("service", (object)defaults.ServiceUrl ?? DBNull.Value);
            insert.Parameters.AddWithValue("feature", (object)defaults.SupplierIdentifierFeatureId ?? DBNull.Value);
            insert.Parameters.AddWithValue("primary", (object)defaults.PrimaryColor ?? DBNull.Value);
            insert.Parameters.AddWithValue("secondary", (object)defaults.SecondaryColor ?? DBNull.Value);
            defaults.SetId((int)insert.ExecuteScalar());
            return defaults;
        }

        /// <summary>The stored settings with the id, or null.</summary>
        public ISupplierPortalGeneralSettings GetById(ICFeatures features, int id)
        {
            using var connection = Open();
            using var select = new NpgsqlCommand("SELECT Id, WebClientUrl, SmtpServerId, ServiceUrl, SupplierIdentifierFeatureId, PrimaryColor, SecondaryColor, Settings FROM SupplierPortal WHERE Id = @id", connection);
            select.Parameters.AddWithValue("id", id);
            using var reader = select.ExecuteReader();
            if (!reader.Read())
                return null;
            return new SupplierPortalGeneralSettings(reader.GetInt32(0), reader.IsDBNull(1) ? null : reader.GetString(1),
                reader.IsDBNull(2) ? null : reader.GetGuid(2), reader.IsDBNull(3) ? null : reader.GetString(3),
                reader.IsDBNull(4) ? null : reader.GetInt32(4), reader.IsDBNull(5) ? null : reader.GetString(5),
                reader.IsDBNull(6) ? null : reader.GetString(6), reader.IsDBNull(7) ? null : XDocument.Parse(reader.GetString(7)));
        }

        /// <summary>Validates the settings against the features and stores them in the row of their id.</summary>
        public void UpdateSupplierPortal(ICFeatures features, ISupplierPortalGeneralSettings settings)
        {
            settings.Validate(features.Select(f => f.ID).ToList());
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE SupplierPortal SET WebClientUrl = @web, SmtpServerId = @smtp, ServiceUrl = @service, SupplierIdentifierFeatureId = @feature, " +
                "PrimaryColor = @primary, SecondaryColor = @secondary, Settings = @settings WHERE Id = @id", connection);
            command.Parameters.AddWithValue("web", (object)settings.WebClientUrl ?? DBNull.Value);
            command.Parameters.AddWithValue("smtp", settings.SmtpServerId.HasValue ? settings.SmtpServerId.Value : DBNull.Value);
            command.Parameters.AddWithValue("service", (object)settings.ServiceUrl ?? DBNull.Value);
            command.Parameters.AddWithValue("feature", (object)settings.SupplierIdentifierFeatureId ?? DBNull.Value);
            command.Parameters.AddWithValue("primary", (object)settings.PrimaryColor ?? DBNull.Value);
            command.Parameters.AddWithValue("secondary", (object)settings.SecondaryColor ?? DBNull.Value);
            command.Parameters.AddWithValue("settings", (object)settings.Settings?.ToString() ?? DBNull.Value);
            command.Parameters.AddWithValue("id", settings.Id.Value);
            command.ExecuteNonQuery();
        }

        /// <summary>Sets the portal's web address and the SMTP connection its mails go through.</summary>
        public void UpdateMailSettings(int supplierPortalId, string webClientUrl, Guid? smtpServerId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE SupplierPortal SET WebClientUrl = @web, SmtpServerId = @smtp WHERE Id = @id", connection);
            command.Parameters.AddWithValue("web", (object)webClientUrl ?? DBNull.Value);
            command.Parameters.AddWithValue("smtp", smtpServerId.HasValue ? smtpServerId.Value : DBNull.Value);
            command.Parameters.AddWithValue("id", supplierPortalId);
            command.ExecuteNonQuery();
        }
    }
}
