using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Pims.Dal;

namespace Pims.Sql
{
    /// <summary>A clause of a query's Where or Having: a feature (name or id), an operator and the values compared.</summary>
    public class PClause
    {
        public PClause(string id, ClauseOperator op, List<object> values)
        {
            Id = id;
            Operator = op ?? throw new ArgumentException($"The clause on '{id}' has no operator.");
            Values = values ?? new List<object>();
        }

        public PClauseElementType ElementType => PClauseElementType.Clause;

        /// <summary>The feature's name or id as written in the query.</summary>
        public string Id { get; }

        /// <summary>The feature the id names, once the query's features are resolved (UpdateFeatures).</summary>
        public ICFeature Feature { get; internal set; }

        public ClauseOperator Operator { get; }

        public List<object> Values { get; }

        /// <summary>Clause id=... operator=... with one Value element per value.</summary>
        public XElement ToXml(PClauseFeatureFormatter formatter)
        {
            return new XElement("Clause",
                new XAttribute("id", Feature == null ? Id : formatter.Format(Feature)),
                new XAttribute("operator", Operator),
                Values.Select(v => new XElement("Value", Convert.ToString(v, CultureInfo.InvariantCulture))));
        }

        /// <summary>A clause as written in a query (value attribute or Value elements).</summary>
        public static PClause FromXml(XElement clause)
        {
            List<object> values = clause.Attribute("value") != null
                ? new List<object> { (string)clause.Attribute("value") }
                : clause.Elements("Value").Select(v => (object)v.Value).ToList();
            return new PClause((string)clause.Attribute("id"), ClauseOperator.Parse((string)clause.Attribute("operator") ?? "Equal"), values);
        }
    }
}
