// Stand-in for the Norrovia host API: the host database, here the local PostgreSQL (NORROVIA_DB connection string,
// default database "norrovia" on 127.0.0.1). SQL Server [bracket] quoting is rewritten to PostgreSQL
// identifiers; all other SQL runs as given (T-SQL that PostgreSQL rejects fails).
using System;
using System.Data;
using System.Text;

namespace Norrovia.Data
{
    public static class Database
    {
        public const string DefaultConnectionString = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=norrovia";

        public static string ConnectionString => System.Environment.GetEnvironmentVariable("NORROVIA_DB") ?? DefaultConnectionString;

        public static IDbConnection CreateConnection()
        {
    #if NETFRAMEWORK
            throw new NotSupportedException("The Norrovia stand-in has no database provider on .NET Framework.");
    #else
            var connection = new Npgsql.NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
    #endif
        }

        public static IDataReader CreateDataReader(CommandBuilder commandBuilder)
        {
            var connection = CreateConnection();
            try
            {
                var command = CreateCommand(connection, commandBuilder);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        public static object ExecuteScalar(CommandBuilder commandBuilder)
        {
            using (var connection = CreateConnection())
            using (var command = CreateCommand(connection, commandBuilder))
            {
                return ToHostScalar(command.ExecuteScalar());
            }
        }

        public static int ExecuteNonQuery(CommandBuilder commandBuilder)
        {
            using (var connection = CreateConnection())
            using (var command = CreateCommand(connection, commandBuilder))
            {
                return command.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string sql)
        {
            using (var connection = CreateConnection())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = ToPostgreSqlQuoting(sql);
                return ToHostScalar(command.ExecuteScalar());
            }
        }

        // PostgreSQL's COUNT gives bigint where the host's SQL Server gives int.
        private static object ToHostScalar(object result)
        {
            return result is long number && number >= int.MinValue && number <= int.MaxValue ? (int)number : result;
        }

        public static int ExecuteNonQuery(string sql)
        {
            using (var connection = CreateConnection())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = ToPostgreSqlQuoting(sql);
                return command.ExecuteNonQuery();
            }
        }

        private static IDbCommand CreateCommand(IDbConnection connection, CommandBuilder commandBuilder)
        {
            var command = connection.CreateCommand();
            command.CommandText = ToPostgreSqlQuoting(commandBuilder.ToString());
            foreach (var parameter in commandBuilder.Parameters)
            {
                var dbParameter = command.CreateParameter();
                dbParameter.ParameterName = parameter.Key.TrimStart('@');
                dbParameter.Value = parameter.Value ?? DBNull.Value;
                command.Parameters.Add(dbParameter);
            }

            return command;
        }

        /// <summary>
        /// [Name] becomes Name (folded like any plain identifier) when it is a plain word, else "Name".
        /// Text inside '...' literals is left alone.
        /// </summary>
        internal static string ToPostgreSqlQuoting(string sql)
        {
            var result = new StringBuilder(sql.Length);
            int position = 0;
            while (position < sql.Length)
            {
                char current = sql[position];
                if (current == '\'')
                {
                    int end = position + 1;
                    while (end < sql.Length && !(sql[end] == '\'' && (end + 1 >= sql.Length || sql[end + 1] != '\'')))
                    {
                        end += sql[end] == '\'' ? 2 : 1;
                    }

                    end = Math.Min(end + 1, sql.Length);
                    result.Append(sql, position, end - position);
                    position = end;
                }
                else if (current == '[')
                {
                    var name = new StringBuilder();
                    int end = position + 1;
                    while (end < sql.Length && !(sql[end] == ']' && (end + 1 >= sql.Length || sql[end + 1] != ']')))
                    {
                        name.Append(sql[end]);
                        end += sql[end] == ']' ? 2 : 1;
                    }

                    string identifier = name.ToString();
                    bool plain = identifier.Length > 0 && (char.IsLetter(identifier[0]) || identifier[0] == '_');
                    foreach (char c in identifier)
                    {
                        plain &= char.IsLetterOrDigit(c) || c == '_';
                    }

                    result.Append(plain ? identifier : "\"" + identifier.Replace("\"", "\"\"") + "\"");
                    position = Math.Min(end + 1, sql.Length);
                }
                else
                {
                    result.Append(current);
                    position++;
                }
            }

            return result.ToString();
        }
    }
}
