using System.Text;

namespace Renraro.Data
{
    /// <summary>An SQL text built line by line.</summary>
    public class SqlBuilder
    {
        private readonly StringBuilder text = new StringBuilder();

        public SqlBuilder AppendLine(string line)
        {
            text.AppendLine(line);
            return this;
        }

        public override string ToString() => text.ToString();
    }
}
