namespace Pims.Api.Queries
{
    /// <summary>The text format a query is given in.</summary>
    public enum InputType
    {
        Xml
    }
}
