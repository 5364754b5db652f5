namespace Pims.Api.Queries
{
    /// <summary>The form a query is written in (attribute "form" of Query; Simple when absent).</summary>
    public enum QueryForm
    {
        Simple,
        Group
    }
}
