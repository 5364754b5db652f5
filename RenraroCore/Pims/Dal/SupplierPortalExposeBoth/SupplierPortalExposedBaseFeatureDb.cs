using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal.SupplierPortalExposeBoth
{
    /// <summary>
    /// The base features exposed to the supplier portal (table SupplierPortalExposedBaseFeatures)
    /// with their display names (SupplierPortalExposedBaseFeatureNames).
    /// </summary>
    public class SupplierPortalExposedBaseFeatureDb : DalBase
    {
        private const string columns = "Id, BaseFeatureId, CategoryFeatureId, KeyFeatureId, SearchId, ViewsFeatureId, FilterFeatureId";

        public SupplierPortalExposedBaseFeatureDb(string connectionString) : base(connectionString)
        {
        }

        public List<ISupplierPortalExposedBaseFeature> GetAll() => read(null);

        public List<ISupplierPortalExposedBaseFeature> GetAllByIds(IEnumerable<int> ids) => read(ids.ToArray());

        public ISupplierPortalExposedBaseFeature Get(int id) => read(new[] { id }).FirstOrDefault();

        /// <summary>Validates the entry against the features and the stored entries, stores it and returns its id.</summary>
        public int Insert(ICFeatures features, ISupplierPortalExposedBaseFeature exposedBaseFeature)
        {
            exposedBaseFeature.Validate(features.Cast<IFeatureBase>(), GetAll(), ValidateKind.Insert);
            using NpgsqlConnection connection = Open();
            using NpgsqlTransaction transaction = connection.BeginTransaction();
            using var insert = new NpgsqlCommand("INSERT INTO SupplierPortalExposedBaseFeatures (BaseFeatureId, CategoryFeatureId, KeyFeatureId, SearchId, ViewsFeatureId, FilterFeatureId) " +
                "VALUES (@base, @category, @key, @search, @views, @filter) RETURNING Id", connection, transaction);
            addValues(insert, exposedBaseFeature);
            int id = (int)insert.ExecuteScalar();
            writeNames(connection, transaction, id, exposedBaseFeature.DisplayNames);
            transaction.Commit();
            return id;
        }

        public void Update(ICFeatures features, ISupplierPortalExposedBaseFeature exposedBaseFeature)
        {
            exposedBaseFeature.Validate(features.Cast<IFeatureBase>(), GetAll(), ValidateKind.Update);
            using NpgsqlConnection connection = Open();
            using NpgsqlTransaction transaction = connection.BeginTransaction();
            using var update = new NpgsqlCommand("UPDATE SupplierPortalExposedBaseFeatures SET BaseFeatureId = @base, CategoryFeatureId = @category, KeyFeatureId = @key, SearchId = @search, " +
                "ViewsFeatureId = @views, FilterFeatureId = @filter WHERE Id = @id", connection, transaction);
            addValues(update, exposedBaseFeature);
            update.Parameters.AddWithValue("id", exposedBaseFeature.Id.Value);
            update.ExecuteNonQuery();
            using var clear = new NpgsqlCommand("DELETE FROM SupplierPortalExposedBaseFeatureNames WHERE ExposedBaseFeatureId = @id", connection, transaction);
            clear.Parameters.AddWithValue("id", exposedBaseFeature.Id.Value);
            clear.ExecuteNonQuery();
            writeNames(connection, transaction, exposedBaseFeature.Id.Value, exposedBaseFeature.DisplayNames);
            transaction.Commit();
        }

        public void DeleteById(int id)
        {
            using NpgsqlConnection connection = Open();
            using var delete = new NpgsqlCommand("DELETE FROM SupplierPortalExposedBaseFeatures WHERE Id = @id", connection);
            delete.Parameters.AddWithValue("id", id);
            delete.ExecuteNonQuery();
        }

        private static void addValues(NpgsqlCommand command, ISupplierPortalExposedBaseFeature e)
        {
            command.Parameters.AddWithValue("base", (object)e.BaseFeatureId ?? DBNull.Value);
            command.Parameters.AddWithValue("category", (object)e.CategoryFeatureId ?? DBNull.Value);
            command.Parameters.AddWithValue("key", (object)e.KeyFeatureId ?? DBNull.Value);
            command.Parameters.AddWithValue("search", (object)e.SearchId ?? DBNull.Value);
            command.Parameters.AddWithValue("views", (object)e.ViewsFeatureId ?? DBNull.Value);
            command.Parameters.AddWithValue("filter", (object)e.FilterFeatureId ?? DBNull.Value);
        }

        private static void writeNames(NpgsqlConnection connection, NpgsqlTransaction transaction, int id, IEnumerable<SupplierPortalExposedBaseFeature_txt> names)
        {
            foreach (SupplierPortalExposedBaseFeature_txt name in names ?? Enumerable.Empty<SupplierPortalExposedBaseFeature_txt>())
            {
                using var insert = new NpgsqlCommand("INSERT INTO SupplierPortalExposedBaseFeatureNames (ExposedBaseFeatureId, Language, Name) VALUES (@id, @language, @name)", connection, transaction);
                insert.Parameters.AddWithValue("id", id);
                insert.Parameters.AddWithValue("language", name.Language ?? "");
                insert.Parameters.AddWithValue("name", name.Name ?? "");
                insert.ExecuteNonQuery();
            }
        }

        private List<ISupplierPortalExposedBaseFeature> read(int[] ids)
        {
            using NpgsqlConnection connection = Open();
            var names = new Dictionary<int, List<SupplierPortalExposedBaseFeature_txt>>();
            using (var select = new NpgsqlCommand("SELECT ExposedBaseFeatureId, Language, Name FROM SupplierPortalExposedBaseFeatureNames ORDER BY Language", connection))
            using (NpgsqlDataReader reader = select.ExecuteReader())
                while (reader.Read())
                {
                    if (!names.TryGetValue(reader.GetInt32(0), out var list))
                        names[reader.GetInt32(0)] = list = new List<SupplierPortalExposedBaseFeature_txt>();
                    list.Add(new SupplierPortalExposedBaseFeature_txt(reader.GetString(2), reader.GetString(1)));
                }
            var result = new List<ISupplierPortalExposedBaseFeature>();
            using var command = new NpgsqlCommand($"SELECT {columns} FROM SupplierPortalExposedBaseFeatures" + (ids == null ? "" : " WHERE Id = ANY(@ids)") + " ORDER BY Id", connection);
            if (ids != null)
                command.Parameters.AddWithValue("ids", ids);
            using (NpgsqlDataReader reader = command.ExecuteReader())
                while (reader.Read())
                {
                    int id = reader.GetInt32(0);
                    result.Add(SupplierPortalExposedBaseFeature.Create(id, reader.GetInt32(1), nullableInt(reader, 2), nullableInt(reader, 3),
                        reader.IsDBNull(4) ? null : reader.GetGuid(4), nullableInt(reader, 5), nullableInt(reader, 6),
                        names.TryGetValue(id, out var list) ? list : new List<SupplierPortalExposedBaseFeature_txt>()));
                }
            return result;
        }

        private static int? nullableInt(NpgsqlDataReader reader, int i) => reader.IsDBNull(i) ? null : reader.GetInt32(i);
    }
}
