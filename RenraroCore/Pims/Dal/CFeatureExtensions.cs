using Renraro.Model;

namespace Pims.Dal
{
    public static class CFeatureExtensions
    {
        /// <summary>Images and files: the feature's values are binaries.</summary>
        public static bool IsBinary(this ICFeature cFeature) => cFeature.DataType.IsBinaryDataType();
    }
}
