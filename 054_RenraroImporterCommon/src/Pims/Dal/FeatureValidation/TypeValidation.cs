using System;
using System.Globalization;
using Renraro.ImporterCommon;
using Renraro.Model;

namespace Pims.Dal.FeatureValidation
{
    /// <summary>
    /// Checks an import value against its feature's data type: numbers must be finite (whole for
    /// integer features), a link must be an absolute url. Values of other types pass.
    /// </summary>
    public static class TypeValidation
    {
        public static StateOfValidation GetValueStateOfValidation(ICFeatures featureCache, int featureId, object value, out string valueAsString)
        {
            valueAsString = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (value == null)
                return StateOfValidation.Ok;
            return getError(featureCache.GetByID(featureId).DataType, value) == null ? StateOfValidation.Ok : StateOfValidation.InvalidValueForFeature;
        }

        public static string ConcatenatedFullErrorMessage(string valueAsString, ICFeatures featureCache, ICommonUserInfo commonUserInfo, int featureId)
        {
            DataType dataType = featureCache.GetByID(featureId).DataType;
            object value = valueAsString;
            if ((dataType == DataType.Number || dataType == DataType.Int)
                && double.TryParse(valueAsString, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                value = number;
            return getError(dataType, value) ?? $"'{valueAsString}' is not a valid {dataType} value.";
        }

        private static string getError(DataType dataType, object value)
        {
            switch (dataType)
            {
                case DataType.Number:
                case DataType.Int:
                    if (!(value is double number) || double.IsNaN(number) || double.IsInfinity(number))
                        return $"'{value}' is not a finite number.";
                    if (dataType == DataType.Int && Math.Floor(number) != number)
                        return $"'{value}' is not a whole number.";
                    return null;
                case DataType.Link:
                    return value is string url && Uri.TryCreate(url, UriKind.Absolute, out _) ? null : $"'{value}' is not an absolute url.";
                default:
                    return null;
            }
        }
    }
}
