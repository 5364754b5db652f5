using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Pims.Api;
using Pims.Dal.Settings;
using Renraro.Model;
using Renraro.Translation;

namespace Pims.Dal
{
    /// <summary>
    /// Item values (table ItemValues) as the translation routes use them: texts and the values of a
    /// language-dependent feature are translated with the configured translation service.
    /// </summary>
    public class Items : DalBase
    {
        public Items(string connectionString) : base(connectionString)
        {
        }

        private DeepLTranslationHandler translationHandler()
        {
            var settings = new SettingsDb(ConnectionString).Get<TranslationSettings>();
            return new DeepLTranslationHandler
            {
                TranslationService = settings.TranslationService,
                GoogleTranslateAPIKey = settings.GoogleTranslateAPIKey,
                DeepLAPIKey = settings.DeepLAPIKey,
                DeepLAccountType = settings.DeepLAccountType
            };
        }

        /// <summary>The values translated one to one, in their order.</summary>
        public List<string> TranslateValues(string[] values, string sourceLanguage, string destinationLanguage)
        {
            return translationHandler().TranslateValues(values, sourceLanguage, destinationLanguage);
        }

        /// <summary>
        /// Translates the feature's source-language values of the given items (of the base feature, in the
        /// repositories) into the destination language and stores them; returns the items whose value changed.
        /// </summary>
        public List<int> TranslateItemIDValues(int baseFeatureId, int featureId, List<int> itemIds, string sourceLanguage, string destinationLanguage, List<Repository> repository, SecurityHandling securityHandling)
        {
            using NpgsqlConnection connection = Open();
            var sources = new List<(int ItemId, int Sequence, string Value)>();
            var current = new Dictionary<(int, int), string>();
            using (var read = new NpgsqlCommand("SELECT v.ItemId, v.Sequence, v.Value, v.Language FROM ItemValues v JOIN Items i ON i.Id = v.ItemId " +
                "WHERE i.BaseFeatureId = @base AND i.Repository = ANY(@repositories) AND v.ItemId = ANY(@items) AND v.FeatureId = @feature AND v.Language IN (@source, @destination) ORDER BY v.ItemId, v.Sequence", connection))
            {
                read.Parameters.AddWithValue("base", baseFeatureId);
                read.Parameters.AddWithValue("repositories", (repository ?? new List<Repository> { Repository.StandardItems }).Select(r => (int)r).ToArray());
                read.Parameters.AddWithValue("items", itemIds.ToArray());
                read.Parameters.AddWithValue("feature", featureId);
                read.Parameters.AddWithValue("source", sourceLanguage);
                read.Parameters.AddWithValue("destination", destinationLanguage);
                using NpgsqlDataReader reader = read.ExecuteReader();
                while (reader.Read())
                {
                    string value = reader.IsDBNull(2) ? null : reader.GetString(2);
                    if (string.Equals(reader.GetString(3), sourceLanguage, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(value))
                            sources.Add((reader.GetInt32(0), reader.GetInt32(1), value));
                    }
                    else
                        current[(reader.GetInt32(0), reader.GetInt32(1))] = value;
                }
            }
            if (sources.Count == 0)
                return new List<int>();

            List<string> translated = translationHandler().TranslateValues(sources.Select(s => s.Value).ToArray(), sourceLanguage, destinationLanguage);
            var changed = new List<int>();
            using NpgsqlTransaction transaction = connection.BeginTransaction();
            for (int i = 0; i < sources.Count; i++)
            {
                (int itemId, int sequence, _) = sources[i];
                if (current.TryGetValue((itemId, sequence), out string old) && old == translated[i])
                    continue;
                using var delete = new NpgsqlCommand("DELETE FROM ItemValues WHERE ItemId = @item AND FeatureId = @feature AND Language = @language AND Sequence = @sequence", connection, transaction);
                delete.Parameters.AddWithValue("item", itemId);
                delete.Parameters.AddWithValue("feature", featureId);
                delete.Parameters.AddWithValue("language", destinationLanguage);
                delete.Parameters.AddWithValue("sequence", sequence);
                delete.ExecuteNonQuery();
                using var insert = new NpgsqlCommand("INSERT INTO ItemValues (ItemId, FeatureId, Language, Sequence, Value) VALUES (@item, @feature, @language, @sequence, @value)", connection, transaction);
                insert.Parameters.AddWithValue("item", itemId);
                insert.Parameters.AddWithValue("feature", featureId);
                insert.Parameters.AddWithValue("language", destinationLanguage);
                insert.Parameters.AddWithValue("sequence", sequence);
                insert.Parameters.AddWithValue("value", translated[i]);
                insert.ExecuteNonQuery();
                if (!changed.Contains(itemId))
                    changed.Add(itemId);
            }
            transaction.Commit();
            return changed;
        }
    }
}
