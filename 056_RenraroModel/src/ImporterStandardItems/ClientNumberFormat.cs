/*
 * Number format choice: None, or one of two decimal and group separator pairings.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum ClientNumberFormat
    {
        None,
        CommaAsDecSepDotAsGroupSep,
        DotAsDecSepCommaAsGroupSep,
    }
}
