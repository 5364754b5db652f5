using System.Collections.Generic;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The mail templates in table SupplierPortalMailTemplates (one per kind and language).</summary>
    public class SupplierPortalMailTemplateDb : DalBase, ISupplierPortalMailTemplateDb, ISupplierPortalMailTemplatesDB
    {
        public SupplierPortalMailTemplateDb(string connectionString) : base(connectionString)
        {
        }

        public SupplierPortalMailTemplate GetMailTemplateByMailTemplateKindAndLanguage(MailTemplateKind kind, string language)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(
                "SELECT Id, Subject, Body, IsHtml, LanguageName FROM SupplierPortalMailTemplates WHERE MailTemplateKind = @kind AND Language = @language", connection);
            command.Parameters.AddWithValue("kind", (int)kind);
            command.Parameters.AddWithValue("language", language ?? "");
            using var reader = command.ExecuteReader();
            if (!reader.Read())
                return null;
            var mailTemplate = new MailTemplate(reader.IsDBNull(1) ? "" : reader.GetString(1), reader.IsDBNull(2) ? "" : reader.GetString(2), reader.GetBoolean(3));
            return SupplierPortalMailTemplate.CreateSupplierPortalMailTemplate(reader.GetInt32(0), kind, language, reader.IsDBNull(4) ? null : reader.GetString(4), mailTemplate);
        }

        public SupplierPortalMailTemplate GetMailTemplateForSupplierPortalMailTemplateKindAndLanguage(MailTemplateKind kind, string language)
        {
            return GetMailTemplateByMailTemplateKindAndLanguage(kind, language);
        }

        /// <summary>The stored templates of this kind, one per language.</summary>
        public IList<SupplierPortalMailTemplate> GetMailTemplateByMailTemplateKind(MailTemplateKind kind)
        {
            var list = new List<SupplierPortalMailTemplate>();
            using var connection = Open();
            using var command = new NpgsqlCommand(
                "SELECT Id, Language, Subject, Body, IsHtml, LanguageName FROM SupplierPortalMailTemplates WHERE MailTemplateKind = @kind ORDER BY Language", connection);
            command.Parameters.AddWithValue("kind", (int)kind);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var mailTemplate = new MailTemplate(reader.IsDBNull(2) ? "" : reader.GetString(2), reader.IsDBNull(3) ? "" : reader.GetString(3), reader.GetBoolean(4));
                list.Add(SupplierPortalMailTemplate.CreateSupplierPortalMailTemplate(reader.GetInt32(0), kind, reader.GetString(1), reader.IsDBNull(5) ? null : reader.GetString(5), mailTemplate));
            }
            return list;
        }

        /// <summary>Stores the templates: one per kind and language, replacing a stored one.</summary>
        public void Save(IEnumerable<SupplierPortalMailTemplate> mailTemplates)
        {
            using var connection = Open();
            using var transaction = connection.BeginTransaction();
            foreach (var template in mailTemplates)
            {
                using var command = new NpgsqlCommand(
                    "INSERT INTO SupplierPortalMailTemplates (MailTemplateKind, Language, LanguageName, Subject, Body, IsHtml) VALUES (@kind, @language, @languageName, @subject, @body, @isHtml) " +
                    "ON CONFLICT (MailTemplateKind, Language) DO UPDATE SET LanguageName = EXCLUDED.LanguageName, Subject = EXCLUDED.Subject, Body = EXCLUDED.Body, IsHtml = EXCLUDED.IsHtml", connection, transaction);
                command.Parameters.AddWithValue("kind", (int)template.MailTemplateKind);
                command.Parameters.AddWithValue("language", template.Language ?? "");
                command.Parameters.AddWithValue("languageName", (object)template.LanguageName ?? System.DBNull.Value);
                command.Parameters.AddWithValue("subject", (object)template.MailTemplate?.Subject ?? System.DBNull.Value);
                command.Parameters.AddWithValue("body", (object)template.MailTemplate?.Body ?? System.DBNull.Value);
                command.Parameters.AddWithValue("isHtml", template.MailTemplate?.IsHtml ?? true);
                command.ExecuteNonQuery();
            }
            transaction.Commit();
        }
    }
}
