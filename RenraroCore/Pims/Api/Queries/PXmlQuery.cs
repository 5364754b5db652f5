using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pims.Dal;
using Pims.Sql;

namespace Pims.Api.Queries
{
    /// <summary>A query in the XML query language (Query/Select/From/Where).</summary>
    public class PXmlQuery
    {
        public PXmlQuery(XElement query)
        {
            Query = query;
            QueryForm = Enum.TryParse((string)query.Attribute("form"), true, out QueryForm form) ? form : QueryForm.Simple;
        }

        /// <summary>An empty query of the form, to be filled through Select, Where and Having.</summary>
        public PXmlQuery(QueryForm queryForm) : this(new XElement("Query"))
        {
            QueryForm = queryForm;
        }

        public PXmlQuery(XDocument query) : this(query.Root)
        {
        }

        /// <summary>A query given as text in the input format.</summary>
        public PXmlQuery(string query, InputType inputType) : this(parse(query, inputType))
        {
        }

        private static XElement parse(string query, InputType inputType)
        {
            if (inputType != InputType.Xml)
                throw new System.NotSupportedException($"Query input type {inputType} is not supported.");
            return XElement.Parse(query);
        }

        public XElement Query { get; }

        /// <summary>The From as resolved when the query ran (null before).</summary>
        public PXmlQueryFrom From { get; set; }

        public QueryForm QueryForm { get; }

        private List<PXmlSelectFeature> select;
        private List<PClause> where;
        private List<PClause> having;

        /// <summary>The selected features (Select/Feature).</summary>
        public List<PXmlSelectFeature> Select => select ??= (Query.Element("Select")?.Elements("Feature") ?? Enumerable.Empty<XElement>())
            .Select(f => new PXmlSelectFeature((string)f.Attribute("id"))).ToList();

        /// <summary>The clauses the items must meet (Where/Clause).</summary>
        public List<PClause> Where => where ??= clausesOf("Where");

        /// <summary>The clauses the groups must meet (Having/Clause).</summary>
        public List<PClause> Having => having ??= clausesOf("Having");

        private List<PClause> clausesOf(string name) => (Query.Element(name)?.Elements("Clause") ?? Enumerable.Empty<XElement>()).Select(PClause.FromXml).ToList();

        /// <summary>
        /// Resolves the features the select and the clauses name (by name or id) against the
        /// cache; a feature the database does not know is refused.
        /// </summary>
        public void UpdateFeatures(Renraro.Api.ICache cache, Renraro.Model.ICommonUserInfo userInfo, PClauseFeatureFormatter formatter)
        {
            foreach (PXmlSelectFeature feature in Select.Where(f => !f.IsWildCard))
                feature.Feature = resolve(cache, feature.Id);
            foreach (PClause clause in Where.Concat(Having))
                clause.Feature = resolve(cache, clause.Id);
        }

        private static ICFeature resolve(Renraro.Api.ICache cache, string id)
            => cache.Features.GetCFeatureByNameOrId(id) ?? throw new ArgumentException($"The query names an unknown feature '{id}'.");

        /// <summary>The query as text: its select, from, where and having, features written by the formatter.</summary>
        public string ToXml(PClauseFeatureFormatter formatter)
        {
            XElement selectElement = Query.Element("Select");
            return new XElement("Query",
                new XAttribute("form", QueryForm),
                new XElement("Select", selectElement?.Attributes(),
                    Select.Select(f => new XElement("Feature", new XAttribute("id", f.Feature == null ? f.Id : formatter.Format(f.Feature))))),
                Query.Element("From"),
                Where.Count == 0 ? null : new XElement("Where", Where.Select(c => c.ToXml(formatter))),
                Having.Count == 0 ? null : new XElement("Having", Having.Select(c => c.ToXml(formatter)))).ToString();
        }

        public override string ToString() => Query.ToString();
    }
}
