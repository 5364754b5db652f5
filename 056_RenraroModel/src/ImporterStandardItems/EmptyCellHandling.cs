/*
 * Keep or delete values for empty cells; Ignore and Delete are aliases.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum EmptyCellHandling
    {
        KeepValues,
        DeleteValues,
        Ignore = KeepValues,
        Delete = DeleteValues
    }
}
