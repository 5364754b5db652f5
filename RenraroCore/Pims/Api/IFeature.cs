using Pims.Dal;
using Renraro.Model;

namespace Pims.Api
{
    /// <summary>A feature (column) of a query result.</summary>
    public interface IFeature
    {
        int ID { get; }
        string Name { get; }
        DataType DataType { get; }
        bool SelectValues { get; }
        bool MultiValues { get; }
        bool LocalizableValues { get; }
        ICFeature CFeature { get; }
        /// <summary>Images and files: values are binaries.</summary>
        bool IsBinary => DataType == DataType.Image || DataType == DataType.File;
    }
}
