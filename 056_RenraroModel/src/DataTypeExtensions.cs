namespace Renraro.Model
{
    public static class DataTypeExtensions
    {
        /// <summary>Images and files: their values are binaries.</summary>
        public static bool IsBinaryDataType(this DataType dataType) => dataType == DataType.Image || dataType == DataType.File;
    }
}
