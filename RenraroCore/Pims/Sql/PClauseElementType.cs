namespace Pims.Sql
{
    /// <summary>What an element of a query's Where or Having is: a clause, or a group of clauses.</summary>
    public enum PClauseElementType
    {
        Clause,
        Clauses
    }
}
