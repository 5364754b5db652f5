// Stand-in for the Norrovia host API: builds an SQL command; {n} placeholders (also when quoted as '{n}') become parameters, a CommandBuilder argument is spliced in as SQL.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Norrovia.Data
{
    public class CommandBuilder
    {
        private static readonly Regex Placeholder = new Regex(@"'\{(\d+)\}'|\{(\d+)\}");

        private readonly StringBuilder sql = new StringBuilder();

        private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        public IReadOnlyList<KeyValuePair<string, object>> Parameters => parameters;

        public static CommandBuilder Create(string sql, params object[] args)
        {
            var commandBuilder = new CommandBuilder();
            commandBuilder.Add(sql, args);
            return commandBuilder;
        }

        public CommandBuilder Add(string sql, params object[] args)
        {
            if (this.sql.Length > 0)
            {
                this.sql.Append(' ');
            }

            this.sql.Append(Placeholder.Replace(sql, match =>
            {
                object value = args[int.Parse(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value)];
                if (value is CommandBuilder inner)
                {
                    return Splice(inner);
                }

                return AddParameter(value);
            }));
            return this;
        }

        public override string ToString()
        {
            return sql.ToString();
        }

        private string AddParameter(object value)
        {
            string name = "@p" + parameters.Count;
            parameters.Add(new KeyValuePair<string, object>(name, value));
            return name;
        }

        private string Splice(CommandBuilder inner)
        {
            string text = inner.ToString();
            for (int index = inner.parameters.Count - 1; index >= 0; index--)
            {
                text = text.Replace(inner.parameters[index].Key, AddParameter(inner.parameters[index].Value));
            }

            return text;
        }
    }
}
