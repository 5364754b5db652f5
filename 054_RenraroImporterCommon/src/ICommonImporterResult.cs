/*
 * Importer result that can render itself as display text.
 */
namespace Renraro.ImporterCommon
{
    public interface ICommonImporterResult
    {
        string ToDisplayString();
    }
}
