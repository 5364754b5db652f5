using System.Xml.Linq;

namespace Pims.Api.Queries
{
    /// <summary>A query in the XML query language (Query/Select/From/Where).</summary>
    public class PXmlQuery
    {
        public PXmlQuery(XElement query)
        {
            Query = query;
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

        public override string ToString() => Query.ToString();
    }
}
