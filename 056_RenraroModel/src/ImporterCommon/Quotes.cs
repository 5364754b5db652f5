/*
 * Two quote options; No and NotUsed both equal WithoutQuotes (1).
 */
namespace Renraro.Model.ImporterCommon
{
    public enum Quotes
    {
        WithQuotes,
        WithoutQuotes,
        No = WithoutQuotes,
        NotUsed = WithoutQuotes
    }
}
