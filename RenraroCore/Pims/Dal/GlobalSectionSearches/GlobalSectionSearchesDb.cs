using System;
using System.Collections.Generic;
using Npgsql;

namespace Pims.Dal.GlobalSectionSearches
{
    /// <summary>The GlobalSectionSearches table.</summary>
    public class GlobalSectionSearchesDb : DalBase
    {
        const string selectColumns = "SELECT Id, Name, SectionId, Query, ModifiedBy, ModifiedDate FROM GlobalSectionSearches";

        public GlobalSectionSearchesDb(string connectionString) : base(connectionString)
        {
        }

        public List<GlobalSectionSearch> GetAllSearches()
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(selectColumns + " ORDER BY Name, Id", connection);
            return read(command);
        }

        /// <summary>The search with this id; null when there is none.</summary>
        public GlobalSectionSearch GetSearch(int id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(selectColumns + " WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            var list = read(command);
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>Inserts the search and returns its new id.</summary>
        public int Insert(GlobalSectionSearch search)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO GlobalSectionSearches (Name, SectionId, Query, ModifiedBy, ModifiedDate) " +
                "VALUES (@name, @sectionId, @query, @modifiedBy, now()) RETURNING Id", connection);
            addValues(command, search);
            return (int)command.ExecuteScalar();
        }

        public void Update(GlobalSectionSearch search)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE GlobalSectionSearches SET Name = @name, SectionId = @sectionId, Query = @query, " +
                "ModifiedBy = @modifiedBy, ModifiedDate = now() WHERE Id = @id", connection);
            addValues(command, search);
            command.Parameters.AddWithValue("id", search.Id.Value);
            command.ExecuteNonQuery();
        }

        public void Delete(GlobalSectionSearch search)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM GlobalSectionSearches WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", search.Id.Value);
            command.ExecuteNonQuery();
        }

        static void addValues(NpgsqlCommand command, GlobalSectionSearch search)
        {
            command.Parameters.AddWithValue("name", (object)search.Name ?? DBNull.Value);
            command.Parameters.AddWithValue("sectionId", search.SectionId.HasValue ? search.SectionId.Value : DBNull.Value);
            command.Parameters.AddWithValue("query", (object)search.Query ?? DBNull.Value);
            command.Parameters.AddWithValue("modifiedBy", (object)search.ModifiedBy ?? DBNull.Value);
        }

        static List<GlobalSectionSearch> read(NpgsqlCommand command)
        {
            var list = new List<GlobalSectionSearch>();
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(new GlobalSectionSearch
                {
                    Id = reader.GetInt32(0),
                    Name = reader.IsDBNull(1) ? null : reader.GetString(1),
                    SectionId = reader.IsDBNull(2) ? null : reader.GetInt32(2),
                    Query = reader.IsDBNull(3) ? null : reader.GetString(3),
                    ModifiedBy = reader.IsDBNull(4) ? null : reader.GetString(4),
                    ModifiedDate = reader.IsDBNull(5) ? null : reader.GetDateTime(5)
                });
            }
            return list;
        }
    }
}
