/*
 * Merge (0) or Replace (1); Overwrite is an alias of Replace.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum MultiValueHandling
    {
        Merge,
        Replace,
        Overwrite = Replace
    }
}
