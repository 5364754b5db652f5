/*
 * Compare all properties (0) or only those named by the column name (1).
 */
namespace Renraro.Model.ImporterExporterCommon
{
    public enum CompareKind
    {
        AllProperties,
        OnlyPropertiesFromColumnName
    }
}
