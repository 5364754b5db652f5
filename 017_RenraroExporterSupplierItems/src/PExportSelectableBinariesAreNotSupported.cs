/*
 * Exception type that adds no state of its own and only forwards a message and feature name to its
 * base exception class.
 */
using Renraro.ExporterCommon;
using Renraro.PTableImporterExporterCommon;

namespace Renraro.ExporterSupplierItems
{
    public class PExportSelectableBinariesAreNotSupported : PExportFeatureNameBaseException
    {
        public PExportSelectableBinariesAreNotSupported(string message, string featureName) : base(message, featureName)
        {
        }
    }
}
