/*
 * Plain data holder for one clause: an element type, an operator, a string id and a mutable list
 * of values, with no behaviour of its own.
 */
using Renraro.Model;
using Renraro.Queries;
using Renraro.Queries.Xml;
using Pims.Sql;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Renraro.ClientAPI.Models
{
    public class APIClause
    {
        public PClauseElementType ElementType { get; set; }
        public ClauseOperator Operator { get; set; }
        public string Id { get; set; }
        public List<object> Values;
    }
}
