/*
 * Validation callback that checks a feature's import values against a base kind, returns a
 * validation state, and outputs the values as a string plus the first failing value.
 */
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterStandardItems;
using System.Collections.Generic;

namespace Renraro.ImporterCommon
{
    public delegate StateOfValidation FeatureValidationDelegate(List<ImportValue> importValues, IFeatureBase feature, BaseKind baseKind, out string valueAsString, out ImportValue firstFailingImportValue);
}
