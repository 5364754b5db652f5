/*
 * Names four spec operations: insert, update, delete and binary upload.
 */
namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public enum SpecOperation { Insert, Update, Delete, BinaryUpload }
}
