/*
 * Callback that receives a value string, a feature, a cell and a key when a feature value fails
 * validation.
 */
using Renraro.Model;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    public delegate void ThrowFeatureValidationExceptionDelegate(string valueAsString, IFeatureBase featureBase, Cell cell, CommonImportKey key);
}
