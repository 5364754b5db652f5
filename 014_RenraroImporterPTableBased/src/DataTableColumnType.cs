/*
 * Lists six kinds of data table column, ending with Unknown.
 */
namespace Renraro.ImporterPTableBased
{
    public enum DataTableColumnType { SupplierAbbreviation, SupplierKeyFeature, BaseFeature, Feature, Comment, Unknown}
}
