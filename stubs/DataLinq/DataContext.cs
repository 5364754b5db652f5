// Stand-in for System.Data.Linq.DataContext (LINQ to SQL): runs the repositories' SQL with {0}-style
// values sent as parameters, on PostgreSQL through Npgsql. The SQL Server dialect of the text is carried
// over as LINQ to SQL's own provider would for its server: [name] quoting becomes "name", and
// "exec proc @Name = {0}" becomes a CALL (commands) or a select from the function (queries).
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Npgsql;

namespace System.Data.Linq
{
    public class DataContext : IDisposable
    {
        private static readonly Regex Exec = new Regex(@"^\s*exec\s+((?:\[[^\]]+\]|[\w.])+)\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex NamedArg = new Regex(@"@(\w+)\s*=\s*(\{\d+\})");
        private static readonly Regex Bracketed = new Regex(@"\[([^\]]+)\]");
        private static readonly Regex Placeholder = new Regex(@"\{(\d+)\}");

        private readonly NpgsqlConnection _connection;

        public DataContext(string connection)
        {
            _connection = new NpgsqlConnection(connection);
        }

        public bool DeferredLoadingEnabled { get; set; }

        public int ExecuteCommand(string command, params object[] parameters)
        {
            using (var cmd = CreateCommand(command, parameters, false))
                return cmd.ExecuteNonQuery();
        }

        public IEnumerable<TResult> ExecuteQuery<TResult>(string query, params object[] parameters)
        {
            using (var cmd = CreateCommand(query, parameters, true))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = Activator.CreateInstance<TResult>();
                    for (int i = 0; i < reader.FieldCount; i++)
                        SetMember(row, reader.GetName(i), reader.IsDBNull(i) ? null : reader.GetValue(i));
                    yield return row;
                }
            }
        }

        private NpgsqlCommand CreateCommand(string text, object[] parameters, bool query)
        {
            if (_connection.State != System.Data.ConnectionState.Open)
                _connection.Open();
            var exec = Exec.Match(text);
            if (exec.Success)
            {
                var args = string.Join(", ", NamedArg.Matches(exec.Groups[2].Value).Cast<Match>().Select(m => m.Groups[1].Value + " => " + m.Groups[2].Value));
                text = (query ? "select * from " : "CALL ") + exec.Groups[1].Value + "(" + args + ")";
            }
            text = Placeholder.Replace(Bracketed.Replace(text, "\"$1\""), "@p$1");
            var cmd = new NpgsqlCommand(text, _connection);
            for (int i = 0; i < (parameters ?? new object[0]).Length; i++)
            {
                var value = parameters[i];
                if (value != null && value.GetType().IsEnum)
                    value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
                cmd.Parameters.AddWithValue("p" + i, value ?? DBNull.Value);
            }
            return cmd;
        }

        private static void SetMember(object row, string column, object value)
        {
            foreach (var property in row.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var mapped = property.GetCustomAttribute<ColumnAttribute>();
                var name = mapped != null && mapped.Name != null ? mapped.Name : property.Name;
                if (!string.Equals(name, column, StringComparison.OrdinalIgnoreCase) || !property.CanWrite)
                    continue;
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (value != null && type.IsEnum)
                    value = Enum.ToObject(type, value);
                else if (value != null && !type.IsInstanceOfType(value) && value is IConvertible)
                    value = Convert.ChangeType(value, type);
                property.SetValue(row, value);
                return;
            }
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
