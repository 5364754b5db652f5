using System;
using System.IO;
using Npgsql;

namespace ImageStore.Tests
{
    /// <summary>
    /// Creates the image-bank database on the local PostgreSQL from 032's schema script (once per run).
    /// </summary>
    public class ImageBankDatabase
    {
        public const string Server = "Host=localhost;Port=5432;Username=postgres;Password=postgres";

        public ImageBankDatabase()
        {
            using (var conn = new NpgsqlConnection(Server + ";Database=postgres"))
            {
                conn.Open();
                var exists = new NpgsqlCommand("select 1 from pg_database where datname = 'imagebank'", conn).ExecuteScalar();
                if (exists == null)
                    new NpgsqlCommand("create database imagebank", conn).ExecuteNonQuery();
            }
            var script = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../032_MisadexNavisionImageBank/sql/imagebank-postgres.sql"));
            Execute(script);
        }

        public void Execute(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection(Server + ";Database=imagebank"))
            {
                conn.Open();
                var cmd = new NpgsqlCommand(sql, conn);
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
