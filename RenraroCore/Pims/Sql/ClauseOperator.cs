using System;
using Renraro.Model;

namespace Pims.Sql
{
    /// <summary>The operator of a query clause (written by name in a query, "=" read as Equal).</summary>
    public class ClauseOperator
    {
        public ClauseOperator()
        {
        }

        public ClauseOperator(Operator enumId)
        {
            EnumId = enumId;
        }

        public Operator EnumId { get; set; }

        public static ClauseOperator Parse(string text)
        {
            if (text == "=")
                return new ClauseOperator(Operator.Equal);
            if (Enum.TryParse(text, true, out Operator op) && !int.TryParse(text, out _))
                return new ClauseOperator(op);
            throw new ArgumentException($"Unknown clause operator '{text}'.");
        }

        public override string ToString() => EnumId.ToString();
    }
}
