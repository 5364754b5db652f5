// Stand-in for the Norrovia host API: reads the table list and a table's column schema of the
// database (PostgreSQL here; names are matched ignoring case, as SQL Server's collation does).
using System.Data;
using System.Data.Common;

namespace Norrovia.Data
{
    public class DatabaseSchema
    {
        public DataTable GetTables()
        {
            var tables = new DataTable();
            using (var connection = Database.CreateConnection())
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT table_name AS \"TABLE_NAME\" FROM information_schema.tables WHERE table_schema = current_schema() AND table_type = 'BASE TABLE'";
                    using (var reader = command.ExecuteReader())
                    {
                        tables.Load(reader);
                    }
                }
            }

            return tables;
        }

        public DataTable GetTableColumns(IDbConnection connection, string tableName)
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }

            string actualName;
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT table_name FROM information_schema.tables WHERE table_schema = current_schema() AND lower(table_name) = lower(@name)";
                var parameter = command.CreateParameter();
                parameter.ParameterName = "name";
                parameter.Value = tableName ?? string.Empty;
                command.Parameters.Add(parameter);
                actualName = command.ExecuteScalar() as string;
            }

            if (actualName == null)
            {
                return null;
            }

            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"" + actualName.Replace("\"", "\"\"") + "\" WHERE 1 = 0";
                using (var reader = command.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo))
                {
                    return reader.GetSchemaTable();
                }
            }
        }
    }
}
